// Part of the stand-in for the DevExpress WinForms suite: text, memo and image combo box editors.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace DevExpress.XtraEditors {
    /// <summary>
    /// Settings of a text editor. Changes made between BeginInit and EndInit reach the editor at
    /// EndInit.
    /// </summary>
    public class TextEditProperties : ISupportInitialize {
        private int _initCount;
        private string _nullValuePrompt = "";
        private bool _nullValuePromptShowForEmptyValue;

        public TextEditProperties() {
            this.Appearance = new AppearanceObject();
            this.Appearance.Changed += delegate { this.OnChanged(); };
            this.Mask = new MaskProperties();
        }

        internal event EventHandler Changed;

        public AppearanceObject Appearance { get; private set; }

        public MaskProperties Mask { get; private set; }

        /// <summary>Grey text shown in the editor while it is empty (see <see cref="TextEdit"/>).</summary>
        public string NullValuePrompt {
            get { return _nullValuePrompt; }
            set { _nullValuePrompt = value ?? ""; this.OnChanged(); }
        }

        /// <summary>Show the prompt for an empty string too, not only for a null value.</summary>
        public bool NullValuePromptShowForEmptyValue {
            get { return _nullValuePromptShowForEmptyValue; }
            set { _nullValuePromptShowForEmptyValue = value; this.OnChanged(); }
        }

        public void BeginInit() {
            _initCount++;
        }

        public void EndInit() {
            if (_initCount > 0)
                _initCount--;
            this.OnChanged();
        }

        internal void OnChanged() {
            var handler = this.Changed;
            if (_initCount == 0 && handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>Settings of a memo editor.</summary>
    public class MemoEditProperties : TextEditProperties {
        private ScrollBars _scrollBars = ScrollBars.Vertical;

        public ScrollBars ScrollBars {
            get { return _scrollBars; }
            set { _scrollBars = value; this.OnChanged(); }
        }
    }

    /// <summary>
    /// A single-line text box with Properties. EditValue is the text, or null until a value is set
    /// or typed. Properties.NullValuePrompt is shown greyed while the editor is empty and does not
    /// have the focus (so it never hides the caret). With a RegEx mask, a value set in code that does
    /// not match the whole expression is refused (the old text stays), and text typed by the user is
    /// checked when the editor is left (Validating): if it does not match, the last accepted text
    /// comes back. An empty text is always accepted.
    /// </summary>
    public class TextEdit : TextBox {
        private readonly Label _prompt;
        private string _acceptedText = "";
        private bool _isNull = true;
        private AppearanceApplier.Applied _applied;

        public TextEdit() {
            this.Properties = this.CreateProperties();
            this.Properties.Changed += delegate { this.ApplyProperties(); };
            this.Properties.Mask.Changed += delegate { this.OnMaskChanged(); };
            _prompt = new Label {
                Dock = DockStyle.Fill,
                ForeColor = SystemColors.GrayText,
                Cursor = Cursors.IBeam,
                UseMnemonic = false,
                Visible = false
            };
            _prompt.MouseDown += delegate { this.Focus(); };
            this.Controls.Add(_prompt);
            this.ApplyProperties();
        }

        public TextEditProperties Properties { get; private set; }

        internal virtual TextEditProperties CreateProperties() {
            return new TextEditProperties();
        }

        public object EditValue {
            get { return _isNull && this.TextLength == 0 ? null : base.Text; }
            set { this.Text = value == null ? null : value.ToString(); }
        }

        /// <summary>A value the mask refuses is ignored; null makes the editor's value null.</summary>
        public override string Text {
            get { return base.Text; }
            set {
                // The base constructor may set Text before Properties exists.
                if (this.Properties != null && !this.Properties.Mask.Accepts(value))
                    return;
                _acceptedText = value ?? "";
                base.Text = value ?? "";
                _isNull = value == null;
                this.UpdatePrompt();
            }
        }

        protected override void OnTextChanged(EventArgs e) {
            if (this.TextLength > 0)
                _isNull = false;
            base.OnTextChanged(e);
            this.UpdatePrompt();
        }

        protected override void OnValidating(CancelEventArgs e) {
            if (this.Properties.Mask.Accepts(base.Text))
                _acceptedText = base.Text;
            else
                base.Text = _acceptedText;
            base.OnValidating(e);
        }

        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            this.UpdatePrompt();
        }

        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
            this.UpdatePrompt();
        }

        private void OnMaskChanged() {
            if (this.Properties.Mask.Accepts(base.Text))
                _acceptedText = base.Text;
            else
                base.Text = _acceptedText = "";
        }

        internal virtual void ApplyProperties() {
            AppearanceApplier.ApplyColorsAndFont(this, this.Properties.Appearance, ref _applied);
            _prompt.Text = this.Properties.NullValuePrompt;
            this.UpdatePrompt();
        }

        private void UpdatePrompt() {
            if (_prompt == null)
                return;
            _prompt.Visible = this.Properties.NullValuePrompt.Length > 0
                && this.TextLength == 0
                && !this.Focused
                && (_isNull || this.Properties.NullValuePromptShowForEmptyValue);
        }
    }

    /// <summary>A multi-line <see cref="TextEdit"/> that accepts Enter and wraps words.</summary>
    public class MemoEdit : TextEdit {
        public MemoEdit() {
            this.Multiline = true;
            this.AcceptsReturn = true;
            this.WordWrap = true;
        }

        public new MemoEditProperties Properties {
            get { return (MemoEditProperties)base.Properties; }
        }

        internal override TextEditProperties CreateProperties() {
            return new MemoEditProperties();
        }

        internal override void ApplyProperties() {
            base.ApplyProperties();
            this.ScrollBars = this.Properties.ScrollBars;
        }
    }

    /// <summary>
    /// Settings of an image combo box. Item images are not drawn (no image list is set anywhere);
    /// the combo box's own arrow stands for the Combo button in Buttons.
    /// </summary>
    public class ImageComboBoxEditProperties : ISupportInitialize {
        private readonly ImageComboBoxEdit _owner;

        internal ImageComboBoxEditProperties(ImageComboBoxEdit owner) {
            _owner = owner;
            this.Items = new ImageComboBoxItemCollection();
            this.Buttons = new EditorButtonCollection();
        }

        public ImageComboBoxItemCollection Items { get; private set; }

        public EditorButtonCollection Buttons { get; private set; }

        /// <summary>Redrawing of the list is held back until EndInit.</summary>
        public void BeginInit() {
            _owner.BeginUpdate();
        }

        public void EndInit() {
            _owner.EndUpdate();
        }
    }

    /// <summary>
    /// A drop-down list of <see cref="ImageComboBoxItem"/>s showing their descriptions. EditValue is
    /// the selected item's Value; setting it selects the first item whose Value equals it (none if no
    /// item does, and the value is kept so that items added later can match it). Picking an item or
    /// setting SelectedIndex changes EditValue, and SelectedIndexChanged is raised whenever the
    /// selection changes.
    /// </summary>
    public class ImageComboBoxEdit : ComboBox {
        private object _editValue;
        private bool _syncing;

        public ImageComboBoxEdit() {
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Properties = new ImageComboBoxEditProperties(this);
            this.Properties.Items.Changed += delegate { this.SyncItems(); };
        }

        public ImageComboBoxEditProperties Properties { get; private set; }

        public object EditValue {
            get { return _editValue; }
            set {
                _editValue = value;
                this.SelectItemOfValue();
            }
        }

        private void SyncItems() {
            _syncing = true;
            try {
                this.BeginUpdate();
                base.Items.Clear();
                foreach (var item in this.Properties.Items)
                    base.Items.Add(item);
                this.EndUpdate();
            } finally {
                _syncing = false;
            }
            this.SelectItemOfValue();
        }

        private void SelectItemOfValue() {
            int index = -1;
            for (int i = 0; i < this.Properties.Items.Count; i++) {
                if (object.Equals(this.Properties.Items[i].Value, _editValue)) {
                    index = i;
                    break;
                }
            }
            if (this.SelectedIndex == index)
                return;
            _syncing = true;
            try {
                this.SelectedIndex = index;
            } finally {
                _syncing = false;
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e) {
            if (!_syncing) {
                var item = this.SelectedIndex >= 0 ? base.Items[this.SelectedIndex] as ImageComboBoxItem : null;
                _editValue = item == null ? null : item.Value;
            }
            base.OnSelectedIndexChanged(e);
        }
    }
}
