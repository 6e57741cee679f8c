// Part of the stand-in for the DevExpress WinForms suite: forms, labels, buttons, panels, splitter, message box.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace DevExpress.XtraEditors {
    /// <summary>A plain Windows Forms form.</summary>
    public class XtraForm : Form {
    }

    /// <summary>A plain Windows Forms user control.</summary>
    public class XtraUserControl : UserControl {
    }

    /// <summary>How a label sizes itself. Default fits the text; None keeps the size that was set.</summary>
    public enum LabelAutoSizeMode {
        Default,
        None
    }

    /// <summary>Where a label's line runs. Both values put a horizontal line at mid-height.</summary>
    public enum LineLocation {
        Default,
        Center
    }

    /// <summary>Direction of a label's line. Both values draw it horizontally.</summary>
    public enum LabelLineOrientation {
        Default,
        Horizontal
    }

    /// <summary>
    /// A Label that fits its text unless AutoSizeMode is None, takes alignment, colours and font
    /// from Appearance, can draw an etched horizontal line beside its text (LineVisible), and shows
    /// ToolTip when hovered.
    /// </summary>
    public class LabelControl : Label {
        private LabelAutoSizeMode _autoSizeMode;
        private LineLocation _lineLocation;
        private LabelLineOrientation _lineOrientation;
        private bool _lineVisible;
        private string _toolTip;
        private ToolTip _toolTipComponent;
        private AppearanceApplier.Applied _applied;

        public LabelControl() {
            this.Appearance = new AppearanceObject();
            this.Appearance.Changed += delegate { this.ApplyAppearance(); };
            this.AutoSize = true;
        }

        public AppearanceObject Appearance { get; private set; }

        public LabelAutoSizeMode AutoSizeMode {
            get { return _autoSizeMode; }
            set { _autoSizeMode = value; this.AutoSize = value != LabelAutoSizeMode.None; }
        }

        public LineLocation LineLocation {
            get { return _lineLocation; }
            set { _lineLocation = value; this.Invalidate(); }
        }

        public LabelLineOrientation LineOrientation {
            get { return _lineOrientation; }
            set { _lineOrientation = value; this.Invalidate(); }
        }

        public bool LineVisible {
            get { return _lineVisible; }
            set { _lineVisible = value; this.Invalidate(); }
        }

        public string ToolTip {
            get { return _toolTip; }
            set {
                _toolTip = value;
                if (_toolTipComponent == null && !string.IsNullOrEmpty(value))
                    _toolTipComponent = new ToolTip();
                if (_toolTipComponent != null)
                    _toolTipComponent.SetToolTip(this, value);
            }
        }

        private void ApplyAppearance() {
            AppearanceApplier.ApplyColorsAndFont(this, this.Appearance, ref _applied);
            switch (this.Appearance.TextOptions.HAlignment) {
                case HorzAlignment.Far: this.TextAlign = ContentAlignment.TopRight; break;
                case HorzAlignment.Center: this.TextAlign = ContentAlignment.TopCenter; break;
                default: this.TextAlign = ContentAlignment.TopLeft; break;
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            if (!_lineVisible)
                return;
            // The line fills the width the text leaves free, on the side away from the text.
            int textWidth = string.IsNullOrWhiteSpace(this.Text) ? 0
                : TextRenderer.MeasureText(e.Graphics, this.Text, this.Font).Width + 2;
            int y = this.ClientSize.Height / 2;
            int left = 0, right = this.ClientSize.Width - 1;
            if (this.TextAlign == ContentAlignment.TopRight)
                right -= textWidth;
            else
                left += textWidth;
            if (right <= left)
                return;
            e.Graphics.DrawLine(SystemPens.ControlDark, left, y, right, y);
            e.Graphics.DrawLine(SystemPens.ControlLightLight, left, y + 1, right, y + 1);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && _toolTipComponent != null) {
                _toolTipComponent.Dispose();
                _toolTipComponent = null;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>A plain push button.</summary>
    public class SimpleButton : Button {
    }

    /// <summary>Whether a drop-down button draws its arrow. Default draws it, Hide does not.</summary>
    public enum DropDownArrowStyle {
        Default,
        Hide
    }

    /// <summary>A button that opens its DropDownControl menu under itself when clicked.</summary>
    public class DropDownButton : Button {
        private DropDownArrowStyle _dropDownArrowStyle;

        public DropDownButton() {
            this.Padding = new Padding(0, 0, 10, 0);
        }

        public PopupMenu DropDownControl { get; set; }

        public DropDownArrowStyle DropDownArrowStyle {
            get { return _dropDownArrowStyle; }
            set {
                _dropDownArrowStyle = value;
                this.Padding = value == DropDownArrowStyle.Hide ? Padding.Empty : new Padding(0, 0, 10, 0);
                this.Invalidate();
            }
        }

        protected override void OnClick(EventArgs e) {
            base.OnClick(e);
            if (this.DropDownControl != null)
                this.DropDownControl.ShowPopup(this.PointToScreen(new Point(0, this.Height)));
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            if (_dropDownArrowStyle == DropDownArrowStyle.Hide)
                return;
            int x = this.ClientSize.Width - 12, y = this.ClientSize.Height / 2 - 1;
            using (var brush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
                e.Graphics.FillPolygon(brush, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
        }
    }

    /// <summary>A panel with a thin frame.</summary>
    public class PanelControl : Panel, ISupportInitialize {
        public PanelControl() {
            this.BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>Layout is held back between BeginInit and EndInit.</summary>
        public void BeginInit() {
            this.SuspendLayout();
        }

        public void EndInit() {
            this.ResumeLayout(true);
        }
    }

    /// <summary>Which panel of a split container keeps its size when the container is resized.</summary>
    public enum SplitFixedPanel {
        None = 0,
        Panel1 = 1,
        Panel2 = 2
    }

    /// <summary>
    /// A SplitContainer with Panel1 on the left. SplitterPosition is Panel1's width; a position that
    /// does not fit yet (the control is still small) is kept and applied as soon as it fits.
    /// </summary>
    public class SplitContainerControl : SplitContainer {
        private int _position = -1;
        private bool _pending;

        public SplitContainerControl() {
            // A splitter dragged by the user replaces a position still waiting to fit.
            this.SplitterMoving += delegate(object sender, SplitterCancelEventArgs e) {
                if (!e.Cancel)
                    _pending = false;
            };
        }

        public int SplitterPosition {
            get { return _pending ? _position : this.SplitterDistance; }
            set {
                if (value < 0)
                    throw new ArgumentOutOfRangeException("value");
                _position = value;
                _pending = true;
                this.ApplyPosition();
            }
        }

        public new SplitFixedPanel FixedPanel {
            get { return (SplitFixedPanel)base.FixedPanel; }
            set { base.FixedPanel = (FixedPanel)value; }
        }

        private void ApplyPosition() {
            if (!_pending)
                return;
            int max = this.Width - this.Panel2MinSize - this.SplitterWidth;
            if (max < this.Panel1MinSize)
                return;
            int distance = Math.Max(this.Panel1MinSize, Math.Min(_position, max));
            this.SplitterDistance = distance;
            _pending = distance != _position;
        }

        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);
            this.ApplyPosition();
        }

    }

    /// <summary>Applies an appearance's flagged colours and font to a control; a flag turned off
    /// again resets the value it had applied.</summary>
    internal static class AppearanceApplier {
        [Flags]
        internal enum Applied { None = 0, BackColor = 1, ForeColor = 2, Font = 4 }

        internal static void ApplyColorsAndFont(Control control, AppearanceObject appearance, ref Applied applied) {
            var options = appearance.Options;
            if (options.UseBackColor) {
                control.BackColor = appearance.BackColor;
                applied |= Applied.BackColor;
            } else if ((applied & Applied.BackColor) != 0) {
                control.ResetBackColor();
                applied &= ~Applied.BackColor;
            }
            if (options.UseForeColor) {
                control.ForeColor = appearance.ForeColor;
                applied |= Applied.ForeColor;
            } else if ((applied & Applied.ForeColor) != 0) {
                control.ResetForeColor();
                applied &= ~Applied.ForeColor;
            }
            if (options.UseFont && appearance.Font != null) {
                control.Font = appearance.Font;
                applied |= Applied.Font;
            } else if ((applied & Applied.Font) != 0) {
                control.ResetFont();
                applied &= ~Applied.Font;
            }
        }
    }

    /// <summary>Message boxes, shown as standard Windows Forms message boxes.</summary>
    public static class XtraMessageBox {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }
}
