/*
 * Dialog that edits a Database's name, region flag and birthday-mailing fields in place. The
 * constructor copies the fields into controls, and Save writes every field back from the controls
 * when OK is clicked, so Cancel leaves the object as it was. The static Edit shows the dialog
 * modally and reports whether OK closed it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.Dal;

namespace SolsaNex.App.Forms
{
    /// <summary>
    /// A database's fields: its name, the region check and the birthday mailing (message, sender,
    /// time and day); they are written back to the database only on OK.
    /// </summary>
    public class DatabaseForm : Form
    {
        private readonly TextBox _nameEdit = new TextBox();
        private readonly CheckBox _regionCheck = new CheckBox { Text = "Проверять регион и оператора номеров", AutoSize = true };
        private readonly CheckBox _birthdayCheck = new CheckBox { Text = "Поздравлять с днём рождения", AutoSize = true };
        private readonly TextBox _messageEdit = new TextBox { Multiline = true, Height = 60 };
        private readonly TextBox _originatorEdit = new TextBox();
        private readonly DateTimePicker _timeEdit = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "HH:mm", ShowUpDown = true };
        private readonly ComboBox _dayEdit = new ComboBox();

        public DatabaseForm(Database database)
        {
            Database = database;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // The day is a weekday or a number of days before the birthday.
            _dayEdit.Items.AddRange(new object[] { "Пн", "Вт", "Ср", "Чт", "Пт", "Сб", "Вс" });
            // After the seven weekday names come the numbers "1" to "90", so the list has 97
            // entries.
            _dayEdit.Items.AddRange(Enumerable.Range(1, 90).Select(i => (object)i.ToString()).ToArray());

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            // Save runs in the Click handler, before the button's DialogResult closes the form.
            ok.Click += (s, e) => Save();
            AcceptButton = ok;
            CancelButton = cancel;
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            // With right-to-left flow, cancel, added first, ends up on the right and OK sits to
            // its left.
            buttons.Controls.AddRange(new Control[] { cancel, ok });

            var layout = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(8) };
            AddRow(layout, "Название:", _nameEdit);
            AddRow(layout, "", _regionCheck);
            AddRow(layout, "", _birthdayCheck);
            AddRow(layout, "Текст поздравления:", _messageEdit);
            AddRow(layout, "Отправитель:", _originatorEdit);
            AddRow(layout, "Время рассылки:", _timeEdit);
            AddRow(layout, "День рассылки:", _dayEdit);
            AddRow(layout, "", buttons);
            Controls.Add(layout);

            _nameEdit.Text = database.Name;
            _regionCheck.Checked = database.Region;
            _birthdayCheck.Checked = database.Birthday;
            _messageEdit.Text = database.BirthdayMessage;
            _originatorEdit.Text = database.BirthdayOriginator;
            TimeSpan time;
            // If the stored time is missing or cannot be parsed, TryParse leaves zero and the
            // picker shows 00:00; a stored "09:30" gives 09:30 today.
            TimeSpan.TryParse(database.BirthdayTime, out time);
            _timeEdit.Value = DateTime.Today + time;
            // The combo box accepts free text, so a stored day that is not in the list is still
            // shown as it is.
            _dayEdit.Text = database.BirthdayDay;
        }

        private Database Database { get; set; }

        /// <summary>
        /// Shows the form for the database; true when it was closed with OK.
        /// </summary>
        public static bool Edit(IWin32Window owner, Database database, string title)
        {
            // The using block disposes the form once the modal dialog returns.
            using (var form = new DatabaseForm(database) { Text = title })
                return form.ShowDialog(owner) == DialogResult.OK;
        }

        private void Save()
        {
            // Every field is written, including the birthday ones when the birthday check is off.
            Database.Name = _nameEdit.Text;
            Database.Region = _regionCheck.Checked;
            Database.Birthday = _birthdayCheck.Checked;
            Database.BirthdayMessage = _messageEdit.Text;
            Database.BirthdayOriginator = _originatorEdit.Text;
            // TimeOfDay.ToString gives "hh:mm:ss", so 09:30 becomes "09:30:00"; seconds carried in
            // from the stored time are kept.
            Database.BirthdayTime = _timeEdit.Value.TimeOfDay.ToString();
            Database.BirthdayDay = _dayEdit.Text;
        }

        private static void AddRow(TableLayoutPanel layout, string label, Control control)
        {
            // The label goes in column 0 and the control in column 1 of the next row; RowCount is
            // raised only after both are placed, so each call adds one row.
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, layout.RowCount);
            // Every control gets width 300, the buttons panel included.
            control.Width = 300;
            layout.Controls.Add(control, 1, layout.RowCount++);
        }
    }
}
