/*
 * Builds the form for a new mailing. The left half holds caption, sender, kind, template, the
 * macro menu and one editor panel per kind; the right half stacks the send time, the receivers and
 * the conditions. Public properties map one-to-one onto the editors, and Sms builds a message
 * object from, or fills, the editors of the current kind. Adding a condition and applying a
 * template do not change this control directly: they hand the data to ICreateProjectService from
 * Provider. Receivers and Operations keep the lists shown in the two list boxes, and setting
 * either one refills its box. Initialize sets the starting kind and dates and loads the field list
 * from the database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.App.Services.Data;
using SolsaNex.App.Services.Main;
using SolsaNex.App.Utils;
using SolsaNex.Dal;
using IServiceProvider = SolsaNex.Core.IServiceProvider;

namespace SolsaNex.App.Pages.Main.Gui
{
    /// <summary>
    /// The new mailing: the message of one of the four kinds, its sender, caption and time, the
    /// receivers and the conditions on their fields. CreateProjectService reads and writes it.
    /// </summary>
    public class MainUserControl : UserControl
    {
        // In SmsType order.
        private static readonly string[] Kinds = { "SMS", "Flash SMS", "Ссылка (WAP-push)", "Визитная карточка" };

        /// <summary>
        /// Pairs of menu label and the text that is inserted into the message; the "Имя" item
        /// inserts "#name#".
        /// </summary>
        private static readonly string[][] Macros =
        {
            new[] { "Номер телефона", "#phone#" }, new[] { "Фамилия", "#last name#" }, new[] { "Имя", "#name#" },
            new[] { "Отчество", "#middle name#" }, new[] { "Дата рождения", "#birthday#" }, new[] { "Пол", "#sex#" }
        };

        // The business card's properties with their labels, as in SMSTemplateForm.
        private static readonly string[][] CardFields =
        {
            new[] { "Name", "Имя:" }, new[] { "MobilePhone", "Тел. мобил:" }, new[] { "WorkPhone", "Тел. рабоч:" },
            new[] { "Fax", "Факс:" }, new[] { "EMail", "E-Mail:" }, new[] { "Site", "Веб-сайт:" },
            new[] { "Organization", "Организация:" }, new[] { "Position", "Должность:" }, new[] { "Country", "Страна:" },
            new[] { "State", "Область:" }, new[] { "City", "Город:" }, new[] { "Index", "Индекс:" },
            new[] { "Address", "Улица, дом:" }, new[] { "Description", "Примечание:" }
        };

        private readonly TextBox _captionEdit = new TextBox { Dock = DockStyle.Fill };
        private readonly ComboBox _senderEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _typeEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _templateEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
        private readonly TextBox _smsMessageEdit = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly TextBox _wapMessageEdit = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly TextBox _wapLinkEdit = new TextBox { Dock = DockStyle.Bottom };
        private readonly Button _macroButton = new Button { Text = "Вставить макрос", AutoSize = true };
        private readonly Label _countLabel = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private readonly Panel _smsPanel = new Panel { Dock = DockStyle.Fill };
        private readonly Panel _wapPanel = new Panel { Dock = DockStyle.Fill };
        private readonly TableLayoutPanel _vCardPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        /// <summary>
        /// Keyed by VCard property name from CardFields; the Sms getter and setter reach the card's
        /// properties by reflection through these keys.
        /// </summary>
        private readonly Dictionary<string, TextBox> _vCardEdits = new Dictionary<string, TextBox>();
        private readonly RadioButton _nowEdit = new RadioButton { Text = "Отправить сразу", AutoSize = true, Checked = true };
        private readonly RadioButton _laterEdit = new RadioButton { Text = "Отправить в:", AutoSize = true };
        private readonly DateTimePicker _startDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm", Width = 150 };
        private readonly CheckBox _prolongEdit = new CheckBox { Text = "Действительна до:", AutoSize = true };
        private readonly DateTimePicker _endDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm", Width = 150 };
        private readonly ListBox _receiversList = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Description", IntegralHeight = false };
        private readonly RadioButton _allConditionsEdit = new RadioButton { Text = "Все условия", AutoSize = true, Checked = true };
        private readonly RadioButton _anyConditionEdit = new RadioButton { Text = "Любое из условий", AutoSize = true };
        private readonly ComboBox _fieldEdit = new ComboBox { Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _operationEdit = new ComboBox { Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _valueEdit = new TextBox { Width = 110 };
        private readonly ListBox _conditionsList = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Description", IntegralHeight = false };

        /// <summary>
        /// Backing lists for the receivers and conditions boxes, which show each item's
        /// Description.
        /// </summary>
        private List<ReceiversView> receivers = new List<ReceiversView>();
        private List<OperationView> operations = new List<OperationView>();

        public MainUserControl(IServiceProvider provider)
        {
            Provider = provider;

            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            layout.Controls.Add(CreateMessageGroup(), 0, 0);
            var right = new Panel { Dock = DockStyle.Fill };
            right.Controls.Add(CreateConditionsGroup());
            right.Controls.Add(CreateReceiversGroup());
            // Docking places the controls added last first, so from top to bottom the panel shows
            // the send time, then the receivers, and the conditions group fills the space that
            // remains.
            right.Controls.Add(CreateTimeGroup());
            layout.Controls.Add(right, 1, 0);
            Controls.Add(layout);
        }

        private IServiceProvider Provider { get; set; }

        private GroupBox CreateMessageGroup()
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Название:", _captionEdit);
            AddRow(table, "Отправитель:", _senderEdit);
            AddRow(table, "Тип:", _typeEdit);
            AddRow(table, "Шаблон:", _templateEdit);

            var macros = new ContextMenuStrip();
            foreach (var macro in Macros)
            {
                var text = macro[1];
                // The local copy gives each menu item its own macro text.
                macros.Items.Add(macro[0], null, (s, e) => InsertMacro(text));
            }
            // The menu opens just below the button.
            _macroButton.Click += (s, e) => macros.Show(_macroButton, new Point(0, _macroButton.Height));
            AddRow(table, "", _macroButton);

            _typeEdit.Items.AddRange(Kinds);
            // Turns the chosen index into an SmsType in Kinds order; the Type setter then switches
            // the visible editor and the character count.
            _typeEdit.SelectedIndexChanged += (s, e) => Type = (SmsType)_typeEdit.SelectedIndex;
            // SelectionChangeCommitted is raised only for a user's choice, so reloading the
            // template list does not apply a template.
            _templateEdit.SelectionChangeCommitted += (s, e) => UseTemplate((SmsTemplate)_templateEdit.SelectedItem);
            _smsMessageEdit.TextChanged += (s, e) => UpdateCount();
            _wapMessageEdit.TextChanged += (s, e) => UpdateCount();

            _smsPanel.Controls.Add(_smsMessageEdit);
            _wapPanel.Controls.Add(_wapMessageEdit);
            _wapPanel.Controls.Add(new Label { Text = "WAP-ссылка:", Dock = DockStyle.Bottom, Height = 18 });
            // The link box, added last, docks at the very bottom, and its label sits above it.
            _wapPanel.Controls.Add(_wapLinkEdit);
            _vCardPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _vCardPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            foreach (var field in CardFields)
            {
                _vCardEdits[field[0]] = new TextBox { Dock = DockStyle.Fill };
                AddRow(_vCardPanel, field[1], _vCardEdits[field[0]]);
            }

            var editors = new Panel { Dock = DockStyle.Fill };
            editors.Controls.Add(_smsPanel);
            editors.Controls.Add(_wapPanel);
            editors.Controls.Add(_vCardPanel);
            // The count label docks at the bottom, and the three filling panels overlap above it;
            // the Type setter keeps only one of them visible.
            editors.Controls.Add(_countLabel);
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            // The editors go into the row after all label rows, span both columns and take the
            // remaining height through the 100-percent row style.
            table.Controls.Add(editors, 0, table.RowCount);
            table.SetColumnSpan(editors, 2);

            var group = new GroupBox { Text = "Сообщение", Dock = DockStyle.Fill };
            group.Controls.Add(table);
            return group;
        }

        private GroupBox CreateTimeGroup()
        {
            // One panel for both choices, so that they exclude each other.
            var flow = new FlowLayoutPanel { Dock = DockStyle.Fill };
            flow.Controls.AddRange(new Control[] { _nowEdit, _laterEdit, _startDateEdit, _prolongEdit, _endDateEdit });
            // The flow breaks give three lines: send now; send at plus the start date; valid until
            // plus the end date.
            flow.SetFlowBreak(_nowEdit, true);
            flow.SetFlowBreak(_startDateEdit, true);

            var group = new GroupBox { Text = "Время отправки", Dock = DockStyle.Top, Height = 120 };
            group.Controls.Add(flow);
            return group;
        }

        private GroupBox CreateReceiversGroup()
        {
            var group = new GroupBox { Text = "Получатели", Dock = DockStyle.Top, Height = 150 };
            group.Controls.Add(_receiversList);
            return group;
        }

        private GroupBox CreateConditionsGroup()
        {
            var mode = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            mode.Controls.AddRange(new Control[] { _allConditionsEdit, _anyConditionEdit });

            var add = new Button { Text = "Добавить", AutoSize = true };
            add.Click += (s, e) =>
            {
                // Nothing is added until a field is chosen; an operation is always chosen, because
                // index 0 is selected on creation.
                if (_fieldEdit.SelectedItem == null)
                    return;
                // The new condition goes to the service and is not added to operations here.
                Provider.Get<ICreateProjectService>().Add(new Condition
                {
                    Field = (string)_fieldEdit.SelectedItem,
                    Operation = Condition.FromString((string)_operationEdit.SelectedItem),
                    Value = _valueEdit.Text
                });
            };
            var remove = new Button { Text = "Удалить", AutoSize = true };
            remove.Click += (s, e) =>
            {
                if (_conditionsList.SelectedIndex == -1)
                    return;
                // Removal is by position, which works because Fill adds the list's items to the
                // box in the same order; the setter then redraws the box.
                operations.RemoveAt(_conditionsList.SelectedIndex);
                Operations = operations;
            };
            var row = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            row.Controls.AddRange(new Control[] { _fieldEdit, _operationEdit, _valueEdit, add, remove });

            // The operation box follows the enum's order, and Condition.FromString turns the
            // chosen text back into an Operation.
            foreach (Operation operation in Enum.GetValues(typeof(Operation)))
                _operationEdit.Items.Add(Condition.ToString(operation));
            _operationEdit.SelectedIndex = 0;
            // The field list is reloaded each time the drop-down opens, so extra fields added
            // since the last load appear.
            _fieldEdit.DropDown += (s, e) => ReloadFields();

            var group = new GroupBox { Text = "Условия", Dock = DockStyle.Fill };
            group.Controls.Add(_conditionsList);
            group.Controls.Add(row);
            group.Controls.Add(mode);
            return group;
        }

        private static void AddRow(TableLayoutPanel table, string text, Control control)
        {
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount);
            // RowCount is raised only after both cells are placed, so the label and its control
            // share one row.
            table.RowCount++;
        }

        public string Sender
        {
            get { return _senderEdit.Text; }
            set
            {
                // An editable box keeps any typed name as text; a list-only box can show only an
                // item of its list.
                if (AnyOriginator)
                    _senderEdit.Text = value;
                else
                    _senderEdit.SelectedItem = value;
            }
        }

        public string Caption
        {
            get { return _captionEdit.Text; }
            set { _captionEdit.Text = value; }
        }

        public SmsType Type
        {
            get { return (SmsType)_typeEdit.SelectedIndex; }
            set
            {
                _typeEdit.SelectedIndex = (int)value;
                // Plain and flash messages share the SMS panel.
                _smsPanel.Visible = value == SmsType.Sms || value == SmsType.FlashSms;
                _wapPanel.Visible = value == SmsType.WapSms;
                _vCardPanel.Visible = value == SmsType.VCard;
                // A business card takes no macros.
                _macroButton.Visible = _countLabel.Visible = value != SmsType.VCard;
                UpdateCount();
            }
        }

        /// <summary>
        /// Built from the editors of the current kind, with the mailing's caption and sender. The
        /// setter fills the editors of the given kind only; plain and flash messages share one.
        /// </summary>
        public Sms Sms
        {
            get
            {
                // Any kind other than these three falls through to the business card.
                switch (Type)
                {
                    case SmsType.Sms: return new PlainSms { Caption = Caption, Sender = Sender, Content = _smsMessageEdit.Text };
                    case SmsType.FlashSms: return new FlashSms { Caption = Caption, Sender = Sender, Content = _smsMessageEdit.Text };
                    case SmsType.WapSms: return new WapSms { Caption = Caption, Sender = Sender, Content = _wapMessageEdit.Text, Link = _wapLinkEdit.Text };
                }
                var card = new VCard { Caption = Caption, Sender = Sender };
                foreach (var edit in _vCardEdits)
                    typeof(VCard).GetProperty(edit.Key).SetValue(card, edit.Value.Text);
                return card;
            }
            set
            {
                if (value is PlainSms)
                    _smsMessageEdit.Text = ((PlainSms)value).Content;
                else if (value is FlashSms)
                    _smsMessageEdit.Text = ((FlashSms)value).Content;
                else if (value is WapSms)
                {
                    _wapMessageEdit.Text = ((WapSms)value).Content;
                    _wapLinkEdit.Text = ((WapSms)value).Link;
                }
                else
                {
                    foreach (var edit in _vCardEdits)
                        edit.Value.Text = (string)typeof(VCard).GetProperty(edit.Key).GetValue(value);
                }
            }
        }

        public bool SendImideatly
        {
            get { return _nowEdit.Checked; }
            set
            {
                _nowEdit.Checked = value;
                // Setting Checked to false on one radio button does not check the other, so both
                // are set explicitly; FilterAllConditions does the same.
                _laterEdit.Checked = !value;
            }
        }

        public DateTime StartDate
        {
            get { return _startDateEdit.Value; }
            set { _startDateEdit.Value = value; }
        }

        public bool SendProlong
        {
            get { return _prolongEdit.Checked; }
            set { _prolongEdit.Checked = value; }
        }

        public DateTime EndDate
        {
            get { return _endDateEdit.Value; }
            set { _endDateEdit.Value = value; }
        }

        public bool FilterAllConditions
        {
            get { return _allConditionsEdit.Checked; }
            set
            {
                _allConditionsEdit.Checked = value;
                _anyConditionEdit.Checked = !value;
            }
        }

        public List<ReceiversView> Receivers
        {
            get { return receivers; }
            set
            {
                receivers = value;
                // The list itself is kept, not copied, so later changes to it show only when the
                // setter runs again.
                Fill(_receiversList, value);
            }
        }

        public List<OperationView> Operations
        {
            get { return operations; }
            set
            {
                operations = value;
                Fill(_conditionsList, value);
            }
        }

        /// <summary>
        /// With any sender allowed the sender list is editable, so a name not in it can be typed.
        /// </summary>
        public bool AnyOriginator
        {
            get { return _senderEdit.DropDownStyle == ComboBoxStyle.DropDown; }
            set
            {
                // Changing DropDownStyle can drop the shown text, so the sender is saved first and
                // restored afterwards.
                var sender = Sender;
                _senderEdit.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
                Sender = sender;
            }
        }

        public string[] Originators
        {
            get { return _senderEdit.Items.Cast<string>().ToArray(); }
            set
            {
                var sender = Sender;
                _senderEdit.Items.Clear();
                _senderEdit.Items.AddRange(value);
                // A sender that is still in the new list stays chosen; a list-only box with no
                // match falls back to the first item, so sender "A" with the new list {"B", "C"}
                // becomes "B".
                Sender = sender;
                if (_senderEdit.SelectedIndex == -1 && !AnyOriginator && value.Length > 0)
                    _senderEdit.SelectedIndex = 0;
            }
        }

        public void ReloadTemplates(SmsTemplate[] templates)
        {
            _templateEdit.Items.Clear();
            // Templates show by their Name; the current selection goes with the cleared items.
            _templateEdit.Items.AddRange(templates);
        }

        public void Initialize()
        {
            Type = SmsType.Sms;
            // Both pickers start at the current time.
            StartDate = EndDate = DateTime.Now;
            ReloadFields();
        }

        /// <summary>
        /// The chosen template's message replaces the current one, with its kind.
        /// </summary>
        private void UseTemplate(SmsTemplate template)
        {
            Provider.Get<ICreateProjectService>().Sms = Provider.Get<ISmsTemplatesService>().GetSms(template);
        }

        private void InsertMacro(string macro)
        {
            // A business card hides the macro button, so a macro goes either into the WAP editor
            // or into the shared SMS editor.
            var edit = Type == SmsType.WapSms ? _wapMessageEdit : _smsMessageEdit;
            edit.Focus();
            // Replaces the selected text, or inserts at the caret when nothing is selected.
            edit.SelectedText = macro;
        }

        private void UpdateCount()
        {
            var text = Type == SmsType.WapSms ? _wapMessageEdit.Text : _smsMessageEdit.Text;
            // Counts the characters of the current kind's editor, with the part count from
            // SmsUtils; for a business card the label is hidden.
            _countLabel.Text = string.Format("Символов: {0}, СМС: {1}", text.Length, SmsUtils.GetSmsPartsCount(text));
        }

        /// <summary>
        /// The contact's own fields, then the extra fields of every database.
        /// </summary>
        private void ReloadFields()
        {
            // The chosen field is kept across the reload and selected again afterwards.
            var field = _fieldEdit.SelectedItem;
            _fieldEdit.Items.Clear();
            _fieldEdit.Items.AddRange(CreateProjectService.ContactFields);
            // The data accessor lives only for the query and is disposed afterwards.
            using (DataAccessor dal = Provider.Get<IDalService>().Create())
                _fieldEdit.Items.AddRange(dal.GetDatabaseFields().Select(f => f.Name).Distinct().Except(CreateProjectService.ContactFields).ToArray());
            _fieldEdit.SelectedItem = field;
        }

        private static void Fill<T>(ListBox list, List<T> items)
        {
            // BeginUpdate and EndUpdate hold off repainting while the items are replaced.
            list.BeginUpdate();
            list.Items.Clear();
            foreach (var item in items)
                list.Items.Add(item);
            list.EndUpdate();
        }
    }
}
