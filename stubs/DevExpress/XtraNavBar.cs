// Part of the stand-in for the DevExpress WinForms suite: the navigation bar with collapsible groups.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar {
    /// <summary>What a group shows below its header. ControlContainer: its ControlContainer.
    /// Default: nothing (item links are not part of the stand-in).</summary>
    public enum NavBarGroupStyle {
        /// <summary>
        /// DevExpress's NavBarGroupStyle also has icon-list styles such as SmallIconsText and
        /// LargeIconsList, while this stub defines only Default and ControlContainer.
        /// </summary>
        Default,
        ControlContainer
    }

    /// <summary>A group of a <see cref="NavBarControl"/>: a header with SmallImage and Caption, and
    /// below it, while Expanded, its ControlContainer, GroupClientHeight pixels high (or the
    /// container's own height when that is 0).</summary>
    public class NavBarGroup : Component {
        private string _caption = "";
        private NavBarGroupControlContainer _controlContainer;
        private bool _expanded;
        private int _groupClientHeight;
        private NavBarGroupStyle _groupStyle;
        private Image _smallImage;

        public string Caption {
            get { return _caption; }
            set { _caption = value ?? ""; this.OnChanged(); }
        }

        public NavBarGroupControlContainer ControlContainer {
            get { return _controlContainer; }
            set { _controlContainer = value; this.OnChanged(); }
        }

        public bool Expanded {
            get { return _expanded; }
            set { _expanded = value; this.OnChanged(); }
        }

        public int GroupClientHeight {
            get { return _groupClientHeight; }
            set { _groupClientHeight = value; this.OnChanged(); }
        }

        public NavBarGroupStyle GroupStyle {
            get { return _groupStyle; }
            set { _groupStyle = value; this.OnChanged(); }
        }

        public Image SmallImage {
            get { return _smallImage; }
            set { _smallImage = value; this.OnChanged(); }
        }

        public string Name { get; set; }

        /// <summary>The control that shows this group.</summary>
        internal NavBarControl NavBar { get; set; }

        private void OnChanged() {
            if (this.NavBar != null)
                this.NavBar.OnGroupsChanged();
        }
    }

    /// <summary>The groups of a nav bar, shown top to bottom in this order.</summary>
    public class NavBarGroupCollection : Collection<NavBarGroup> {
        private readonly NavBarControl _owner;

        internal NavBarGroupCollection(NavBarControl owner) {
            _owner = owner;
        }

        public void AddRange(NavBarGroup[] groups) {
            foreach (var group in groups)
                this.Add(group);
        }

        protected override void InsertItem(int index, NavBarGroup item) {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertItem(index, item);
            item.NavBar = _owner;
            _owner.OnGroupsChanged();
        }

        protected override void SetItem(int index, NavBarGroup item) {
            if (item == null)
                throw new ArgumentNullException("item");
            this[index].NavBar = null;
            base.SetItem(index, item);
            item.NavBar = _owner;
            _owner.OnGroupsChanged();
        }

        protected override void RemoveItem(int index) {
            this[index].NavBar = null;
            base.RemoveItem(index);
            _owner.OnGroupsChanged();
        }

        protected override void ClearItems() {
            foreach (var group in this)
                group.NavBar = null;
            base.ClearItems();
            _owner.OnGroupsChanged();
        }
    }

    /// <summary>The panel holding a ControlContainer group's controls; add it to the nav bar's Controls.</summary>
    public class NavBarGroupControlContainer : Panel {
    }

    /// <summary>Options of the navigation-pane view. Kept only: the stand-in always shows groups
    /// stacked, so ExpandedWidth is not used.</summary>
    public class NavPaneOptions {
        public int ExpandedWidth { get; set; }
    }

    /// <summary>
    /// Shows its groups stacked from the top: each a header (image, caption and an arrow) and, while
    /// expanded, its control container below it. Clicking a header expands or collapses the group.
    /// Containers of collapsed groups, or of no group, are hidden. ActiveGroup is kept only: with
    /// every group stacked, none is singled out.
    /// </summary>
    public class NavBarControl : Control, ISupportInitialize {
        private int _initCount;

        public NavBarControl() {
            this.Groups = new NavBarGroupCollection(this);
            this.OptionsNavPane = new NavPaneOptions();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.BackColor = SystemColors.ControlDark;
        }

        public NavBarGroupCollection Groups { get; private set; }

        public NavBarGroup ActiveGroup { get; set; }

        public NavPaneOptions OptionsNavPane { get; private set; }

        private int HeaderHeight {
            get { return Math.Max(22, this.Font.Height + 10); }
        }

        public void BeginInit() {
            _initCount++;
        }

        public void EndInit() {
            if (_initCount > 0)
                _initCount--;
            this.OnGroupsChanged();
        }

        internal void OnGroupsChanged() {
            if (_initCount > 0)
                return;
            this.PerformLayout();
            this.Invalidate();
        }

        private static bool ShowsContainer(NavBarGroup group) {
            return group.Expanded && group.GroupStyle == NavBarGroupStyle.ControlContainer && group.ControlContainer != null;
        }

        private static int ClientHeightOf(NavBarGroup group) {
            return group.GroupClientHeight > 0 ? group.GroupClientHeight : group.ControlContainer.Height;
        }

        /// <summary>Header rectangle of each group, top to bottom.</summary>
        private Rectangle[] HeaderBounds() {
            var result = new Rectangle[this.Groups.Count];
            int y = 0;
            for (int i = 0; i < this.Groups.Count; i++) {
                var group = this.Groups[i];
                result[i] = new Rectangle(0, y, this.ClientSize.Width, this.HeaderHeight);
                y += this.HeaderHeight;
                if (ShowsContainer(group))
                    y += ClientHeightOf(group) + 2;
            }
            return result;
        }

        protected override void OnLayout(LayoutEventArgs e) {
            base.OnLayout(e);
            var headers = this.HeaderBounds();
            foreach (Control control in this.Controls) {
                var container = control as NavBarGroupControlContainer;
                if (container == null)
                    continue;
                int index = -1;
                for (int i = 0; i < this.Groups.Count; i++) {
                    if (this.Groups[i].ControlContainer == container && ShowsContainer(this.Groups[i])) {
                        index = i;
                        break;
                    }
                }
                if (index < 0) {
                    container.Visible = false;
                    continue;
                }
                var header = headers[index];
                container.Bounds = new Rectangle(1, header.Bottom + 1, Math.Max(0, this.ClientSize.Width - 2), ClientHeightOf(this.Groups[index]));
                container.Visible = true;
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            var headers = this.HeaderBounds();
            using (var captionFont = new Font(this.Font, FontStyle.Bold)) {
                for (int i = 0; i < headers.Length; i++) {
                    var group = this.Groups[i];
                    var r = headers[i];
                    if (r.Width <= 0)
                        continue;
                    using (var brush = new LinearGradientBrush(r, SystemColors.ControlLightLight, SystemColors.Control, LinearGradientMode.Vertical))
                        e.Graphics.FillRectangle(brush, r);
                    e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, r.X, r.Y, r.Width - 1, r.Height - 1);
                    int x = r.X + 4;
                    if (group.SmallImage != null) {
                        var size = group.SmallImage.Size;
                        e.Graphics.DrawImage(group.SmallImage, x, r.Y + (r.Height - size.Height) / 2, size.Width, size.Height);
                        x += size.Width + 4;
                    }
                    var textBounds = new Rectangle(x, r.Y, Math.Max(0, r.Right - x - 20), r.Height);
                    TextRenderer.DrawText(e.Graphics, group.Caption, captionFont, textBounds, SystemColors.ControlText,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                    int ax = r.Right - 14, ay = r.Y + r.Height / 2;
                    var arrow = group.Expanded
                        ? new[] { new Point(ax, ay + 2), new Point(ax + 8, ay + 2), new Point(ax + 4, ay - 2) }
                        : new[] { new Point(ax, ay - 2), new Point(ax + 8, ay - 2), new Point(ax + 4, ay + 2) };
                    e.Graphics.FillPolygon(SystemBrushes.ControlText, arrow);
                }
            }
        }

        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            var headers = this.HeaderBounds();
            for (int i = 0; i < headers.Length; i++) {
                if (headers[i].Contains(e.Location)) {
                    this.Groups[i].Expanded = !this.Groups[i].Expanded;
                    break;
                }
            }
        }
    }
}
