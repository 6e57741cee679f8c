/*
 * Settings dialog built from the Sections table, where each row is a section caption followed by
 * pairs of a SettingsData property name and its label. The constructor makes one hidden page per
 * section, with a check box for each bool property and a label plus text box for any other
 * property, and records each editor under its property name. The list on the left shows the page
 * at the selected index. Data reads and writes SettingsData by reflection over those editors, so
 * every listed name must be a SettingsData property of type bool or string.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolsaNex.App.Forms;
using SolsaNex.App.Services.ApplicationSettings;

namespace SolsaNex.App.Pages.Settings.Gui
{
    /// <summary>
    /// Every field of SettingsData, in sections picked on the left.
    /// </summary>
    public class SettingsForm : XtraForm
    {
        /// <summary>
        /// Each row is a caption at index 0, then name and label pairs, so its length is odd; the
        /// first row has seven entries, a caption and three pairs. A name that is not a
        /// SettingsData property makes GetProperty return null, and the constructor throws.
        /// </summary>
        private static readonly object[][] Sections =
        {
            new object[] { "Учётная запись", "Login", "Логин", "Password", "Пароль", "RememberPassword", "Запоминать пароль" },
            new object[] { "Общие", "ConfirmProgramExit", "Подтверждать выход из программы", "ConfirmDeleteRecords", "Подтверждать удаление записей",
                "LiveInTray", "Сворачивать в трей", "NotifyIfSomethingHappens", "Уведомлять о событиях" },
            new object[] { "Базы", "SyncDatabasesUponStartup", "Синхронизировать базы при запуске", "SyncShowDetailedInfo", "Подробно показывать синхронизацию",
                "DefaultDbTypeIsLocal", "Новая база по умолчанию локальная" },
            new object[] { "Рассылки", "DefaultSendingName", "Название рассылки по умолчанию", "ShowPreviewOnlyIfProblems", "Показывать просмотр только при ошибках",
                "ShowErrorIfMacroFailed", "Сообщать об ошибке в макросе", "ShowScheduledTaskThatAlreadySendedToday", "Показывать разосланные сегодня рассылки" }
        };

        /// <summary>
        /// Maps a property name to its editor. If a name is listed twice, only the last editor is
        /// kept here, although both appear on their pages.
        /// </summary>
        private readonly Dictionary<string, Control> editors = new Dictionary<string, Control>();

        public SettingsForm()
        {
            Text = "Настройки";
            ClientSize = new Size(560, 260);
            StartPosition = FormStartPosition.CenterParent;
            var list = new ListBox { Dock = DockStyle.Left, Width = 150, DisplayMember = "Name" };
            var pages = new Panel { Dock = DockStyle.Fill };
            foreach (var section in Sections)
            {
                var page = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8), Visible = false };
                // The index steps over the pairs: for the first row i takes 1, 3 and 5, reading
                // Login, Password and RememberPassword, each with the label after it.
                for (int i = 1; i < section.Length; i += 2)
                {
                    var name = (string)section[i];
                    var label = (string)section[i + 1];
                    Control editor;
                    // A bool carries its label as the check box text, so it needs no separate
                    // label; any other type gets a label above a text box.
                    if (typeof(SettingsData).GetProperty(name).PropertyType == typeof(bool))
                        editor = new CheckBox { Text = label, AutoSize = true };
                    else
                    {
                        page.Controls.Add(new Label { Text = label, AutoSize = true });
                        // Only the Password field masks what is typed.
                        editor = new TextBox { Width = 300, UseSystemPasswordChar = name == "Password" };
                    }
                    editors[name] = editor;
                    page.Controls.Add(editor);
                }
                pages.Controls.Add(page);
                // Pages and list items are added in the same order, so a list index matches the
                // page at that index in pages.Controls, which the selection handler relies on.
                list.Items.Add(new SettingsNode { Name = (string)section[0] });
            }
            list.SelectedIndexChanged += (s, e) =>
            {
                // Shows only the page at the selected index; with no selection, at index -1, every
                // page is hidden.
                for (int i = 0; i < pages.Controls.Count; i++)
                    pages.Controls[i].Visible = i == list.SelectedIndex;
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            var cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            // WinForms docks from the last-added control backwards, so the buttons take the bottom
            // first, the list then takes the left of what remains, and the pages fill the rest.
            Controls.Add(pages);
            Controls.Add(list);
            Controls.Add(buttons);
            // Every page starts hidden, so selecting the first section here runs the handler and
            // shows its page.
            list.SelectedIndex = 0;
        }

        public SettingsData Data
        {
            get
            {
                // Builds a fresh SettingsData each time; properties that have no editor keep the
                // values a new SettingsData starts with.
                var data = new SettingsData();
                foreach (var editor in editors)
                {
                    var property = typeof(SettingsData).GetProperty(editor.Key);
                    // A check box supplies a boxed bool and any other editor its Text as a string,
                    // matching the property types the constructor chose from.
                    property.SetValue(data, editor.Value is CheckBox ? (object)((CheckBox)editor.Value).Checked : editor.Value.Text);
                }
                return data;
            }
            set
            {
                foreach (var editor in editors)
                {
                    // The given value must not be null, and each property read here must hold a
                    // bool for a check box or a string for a text box, or the casts below throw.
                    var current = typeof(SettingsData).GetProperty(editor.Key).GetValue(value);
                    if (editor.Value is CheckBox)
                        ((CheckBox)editor.Value).Checked = (bool)current;
                    else
                        editor.Value.Text = (string)current;
                }
            }
        }
    }
}
