/*
 * Dialog with one date-and-time picker for a start and one for an end; StartDate and EndDate read
 * and write the pickers' values directly. The end picker and its label are shown only while
 * SendProlong is true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SolsaNex.App.Forms
{
    /// <summary>
    /// Asks for the time a mailing starts, and when SendProlong is set also the time it ends.
    /// </summary>
    public class ChangeTimeForm : Form
    {
        public ChangeTimeForm()
        {
            Text = "Время рассылки";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 110);

            // The start picker sits at y 12 and the end picker at y 42, level with their labels at
            // y 16 and y 46.
            _startEdit = NewTimeEdit(12);
            _endEdit = NewTimeEdit(42);
            _endLabel = new Label { Text = "Окончание рассылки:", Location = new Point(12, 46), AutoSize = true };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(152, 76), Size = new Size(75, 24) };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(233, 76), Size = new Size(75, 24) };
            Controls.AddRange(new Control[] { new Label { Text = "Начало рассылки:", Location = new Point(12, 16), AutoSize = true }, _startEdit, _endLabel, _endEdit, ok, cancel });
            // OK and Cancel close the dialog through their DialogResult; Enter and Esc press them.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private readonly DateTimePicker _startEdit;
        private readonly DateTimePicker _endEdit;
        private readonly Label _endLabel;
        /// <summary>
        /// Starts as true to match the end controls, which are visible when created.
        /// </summary>
        private bool _sendProlong = true;

        public bool SendProlong
        {
            get { return _sendProlong; }
            // One chained assignment sets both controls' visibility and the flag. A hidden end
            // picker still keeps and returns its value.
            set { _sendProlong = _endLabel.Visible = _endEdit.Visible = value; }
        }

        public DateTime StartDate
        {
            get { return _startEdit.Value; }
            set { _startEdit.Value = value; }
        }

        public DateTime EndDate
        {
            get { return _endEdit.Value; }
            set { _endEdit.Value = value; }
        }

        private static DateTimePicker NewTimeEdit(int top)
        {
            // The custom format shows minutes only, but Value keeps whatever seconds it was given.
            return new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm", Location = new Point(150, top), Width = 158 };
        }
    }
}
