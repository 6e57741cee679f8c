// Part of the stand-in for the DevExpress WinForms suite: appearance settings shared by the editors.
using System;
using System.Collections.ObjectModel;
using System.Drawing;

namespace DevExpress.Utils {
    /// <summary>Horizontal text alignment. Default keeps the control's own alignment (near).</summary>
    public enum HorzAlignment {
        Default,
        Near,
        Center,
        Far
    }

    /// <summary>
    /// Colours, font and text options of an editor or label. Setting a colour or the font also turns
    /// its Use flag on; owners apply only the values whose flag is on, and re-apply on Changed.
    /// </summary>
    public class AppearanceObject {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Font _font;

        public AppearanceObject() {
            this.Options = new AppearanceOptions(this);
            this.TextOptions = new TextOptions(this);
        }

        internal event EventHandler Changed;

        public AppearanceOptions Options { get; private set; }

        public TextOptions TextOptions { get; private set; }

        public Color BackColor {
            get { return _backColor; }
            set { _backColor = value; this.Options.UseBackColor = !value.IsEmpty; this.OnChanged(); }
        }

        public Color ForeColor {
            get { return _foreColor; }
            set { _foreColor = value; this.Options.UseForeColor = !value.IsEmpty; this.OnChanged(); }
        }

        public Font Font {
            get { return _font; }
            set { _font = value; this.Options.UseFont = value != null; this.OnChanged(); }
        }

        internal void OnChanged() {
            var handler = this.Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>Which values of an <see cref="AppearanceObject"/> are applied.</summary>
    public class AppearanceOptions {
        private readonly AppearanceObject _owner;
        private bool _useBackColor, _useForeColor, _useFont;

        internal AppearanceOptions(AppearanceObject owner) {
            _owner = owner;
        }

        public bool UseBackColor {
            get { return _useBackColor; }
            set { if (_useBackColor != value) { _useBackColor = value; _owner.OnChanged(); } }
        }

        public bool UseForeColor {
            get { return _useForeColor; }
            set { if (_useForeColor != value) { _useForeColor = value; _owner.OnChanged(); } }
        }

        public bool UseFont {
            get { return _useFont; }
            set { if (_useFont != value) { _useFont = value; _owner.OnChanged(); } }
        }
    }

    /// <summary>Text layout options of an <see cref="AppearanceObject"/>.</summary>
    public class TextOptions {
        private readonly AppearanceObject _owner;
        private HorzAlignment _hAlignment;

        internal TextOptions(AppearanceObject owner) {
            _owner = owner;
        }

        public HorzAlignment HAlignment {
            get { return _hAlignment; }
            set { if (_hAlignment != value) { _hAlignment = value; _owner.OnChanged(); } }
        }
    }

    /// <summary>A collection that reports every change through Changed, once for a whole AddRange.</summary>
    public class ChangedCollection<T> : Collection<T> where T : class {
        private int _updating;

        internal event EventHandler Changed;

        public void AddRange(T[] items) {
            _updating++;
            try {
                foreach (var item in items)
                    this.Add(item);
            } finally {
                _updating--;
            }
            this.OnChanged();
        }

        protected override void InsertItem(int index, T item) {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertItem(index, item);
            this.OnChanged();
        }

        protected override void SetItem(int index, T item) {
            if (item == null)
                throw new ArgumentNullException("item");
            base.SetItem(index, item);
            this.OnChanged();
        }

        protected override void RemoveItem(int index) {
            base.RemoveItem(index);
            this.OnChanged();
        }

        protected override void ClearItems() {
            base.ClearItems();
            this.OnChanged();
        }

        private void OnChanged() {
            var handler = this.Changed;
            if (_updating == 0 && handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
