// Part of the stand-in for the DevExpress WinForms suite: bar manager, bars, bar items and popup menus.
using System;
using DevExpress.Utils;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars {
    /// <summary>Where a bar is shown. Standalone: in its StandaloneBarDockControl. None: not shown.</summary>
    public enum BarDockStyle {
        None,
        Standalone
    }

    /// <summary>How an item looks on a bar. Standard: its glyph, or its caption when it has no glyph.
    /// CaptionGlyph: glyph and caption. In menus items always show both.</summary>
    public enum BarItemPaintStyle {
        Standard,
        CaptionGlyph
    }

    /// <summary>Side of the bar an item sits on. Right: pushed to the bar's right end.</summary>
    public enum BarItemLinkAlignment {
        Default,
        Right
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs {
        public ItemClickEventArgs(BarItem item) {
            this.Item = item;
        }

        /// <summary>The item that was clicked.</summary>
        public BarItem Item { get; private set; }
    }

    /// <summary>A link that places an item on a bar, in a sub-menu or in a popup menu.</summary>
    public class LinkPersistInfo {
        public LinkPersistInfo(BarItem item) {
            if (item == null)
                throw new ArgumentNullException("item");
            this.Item = item;
        }

        public BarItem Item { get; private set; }
    }

    /// <summary>The links of a bar or menu; every change is reported through Changed.</summary>
    public class LinkPersistInfoCollection : ChangedCollection<LinkPersistInfo> {

        /// <summary>Tool strip items for the links, in order.</summary>
        internal ToolStripItem[] CreateViews(bool inMenu, BarManager context) {
            return this.Select(link => link.Item.CreateView(inMenu, context)).ToArray();
        }
    }

    /// <summary>
    /// A command shown on bars and in menus. Every place it is shown is a tool strip item made from
    /// it; changing Caption, Glyph, PaintStyle or Alignment later updates all of them. A click raises
    /// the item's ItemClick and then its manager's ItemClick.
    /// </summary>
    public abstract class BarItem : Component {
        private readonly Dictionary<ToolStripItem, bool> _views = new Dictionary<ToolStripItem, bool>();
        private string _caption = "";
        private Image _glyph;
        private BarItemPaintStyle _paintStyle;
        private BarItemLinkAlignment _alignment;

        public event ItemClickEventHandler ItemClick;

        public string Caption {
            get { return _caption; }
            set { _caption = value ?? ""; this.UpdateViews(); }
        }

        public Image Glyph {
            get { return _glyph; }
            set { _glyph = value; this.UpdateViews(); }
        }

        public BarItemPaintStyle PaintStyle {
            get { return _paintStyle; }
            set { _paintStyle = value; this.UpdateViews(); }
        }

        public BarItemLinkAlignment Alignment {
            get { return _alignment; }
            set { _alignment = value; this.UpdateViews(); }
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public object Tag { get; set; }

        /// <summary>The manager whose Items hold this item.</summary>
        internal BarManager Manager { get; set; }

        internal ToolStripItem CreateView(bool inMenu, BarManager context) {
            var view = this.CreateViewCore(inMenu, context);
            _views.Add(view, inMenu);
            view.Disposed += delegate { _views.Remove(view); };
            this.UpdateView(view, inMenu);
            return view;
        }

        /// <summary>Makes the tool strip item that shows this item on a bar or in a menu.</summary>
        internal abstract ToolStripItem CreateViewCore(bool inMenu, BarManager context);

        internal virtual void UpdateView(ToolStripItem view, bool inMenu) {
            view.Text = _caption;
            view.Image = _glyph;
            if (inMenu || _paintStyle == BarItemPaintStyle.CaptionGlyph)
                view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            else
                view.DisplayStyle = _glyph != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
            view.Alignment = _alignment == BarItemLinkAlignment.Right ? ToolStripItemAlignment.Right : ToolStripItemAlignment.Left;
        }

        internal void UpdateViews() {
            foreach (var pair in _views.ToArray())
                this.UpdateView(pair.Key, pair.Value);
        }

        /// <summary>The places this item is shown, each with whether it is in a menu.</summary>
        internal IEnumerable<KeyValuePair<ToolStripItem, bool>> Views {
            get { return _views.ToArray(); }
        }

        /// <summary>Raises ItemClick on the item, then on its manager (or the bar's or menu's).</summary>
        internal void RaiseItemClick(BarManager context) {
            var args = new ItemClickEventArgs(this);
            var handler = this.ItemClick;
            if (handler != null)
                handler(this, args);
            var manager = this.Manager ?? context;
            if (manager != null)
                manager.RaiseItemClick(args);
        }
    }

    /// <summary>A command button: a tool strip button on a bar, a menu item in a menu.</summary>
    public class BarButtonItem : BarItem {
        internal override ToolStripItem CreateViewCore(bool inMenu, BarManager context) {
            ToolStripItem view = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            view.Click += delegate { this.RaiseItemClick(context); };
            return view;
        }
    }

    /// <summary>An item that opens a sub-menu of its own links: a drop-down button on a bar, a
    /// menu item with children in a menu. It opens on click and raises no ItemClick itself.</summary>
    public class BarSubItem : BarItem {
        public BarSubItem() {
            this.LinksPersistInfo = new LinkPersistInfoCollection();
            this.LinksPersistInfo.Changed += delegate { this.RebuildSubMenus(); };
        }

        public LinkPersistInfoCollection LinksPersistInfo { get; private set; }

        internal override ToolStripItem CreateViewCore(bool inMenu, BarManager context) {
            ToolStripDropDownItem view = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            view.Tag = context;
            this.FillSubMenu(view, context);
            return view;
        }

        private void FillSubMenu(ToolStripDropDownItem view, BarManager context) {
            foreach (var old in view.DropDownItems.Cast<ToolStripItem>().ToArray())
                old.Dispose();
            view.DropDownItems.AddRange(this.LinksPersistInfo.CreateViews(true, context));
        }

        private void RebuildSubMenus() {
            foreach (var pair in this.Views) {
                var view = (ToolStripDropDownItem)pair.Key;
                this.FillSubMenu(view, view.Tag as BarManager);
            }
        }
    }

    /// <summary>A text label. Border Default draws a thin frame around it, NoBorder none;
    /// TextAlignment places the text inside the label.</summary>
    public class BarStaticItem : BarItem {
        private BorderStyles _border;
        private StringAlignment _textAlignment;

        public BorderStyles Border {
            get { return _border; }
            set { _border = value; this.UpdateViews(); }
        }

        public StringAlignment TextAlignment {
            get { return _textAlignment; }
            set { _textAlignment = value; this.UpdateViews(); }
        }

        internal override ToolStripItem CreateViewCore(bool inMenu, BarManager context) {
            var view = new StaticLabel();
            view.Click += delegate { this.RaiseItemClick(context); };
            return view;
        }

        internal override void UpdateView(ToolStripItem view, bool inMenu) {
            base.UpdateView(view, inMenu);
            view.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            view.TextAlign = _textAlignment == StringAlignment.Far ? ContentAlignment.MiddleRight
                : _textAlignment == StringAlignment.Center ? ContentAlignment.MiddleCenter
                : ContentAlignment.MiddleLeft;
            ((StaticLabel)view).Framed = _border != BorderStyles.NoBorder;
            view.Invalidate();
        }

        private sealed class StaticLabel : ToolStripLabel {
            public bool Framed;

            protected override void OnPaint(PaintEventArgs e) {
                base.OnPaint(e);
                if (this.Framed)
                    ControlPaint.DrawBorder(e.Graphics, new Rectangle(Point.Empty, this.Size), SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }
        }
    }

    /// <summary>Settings of a bar. DrawDragBorder shows the grip at the bar's start; UseWholeRow
    /// stretches the bar over its whole row. AllowQuickCustomization, AllowRename and DrawSizeGrip are
    /// kept only: the stand-in offers no bar customisation and no size grip.</summary>
    public class BarOptions {
        private readonly Bar _owner;
        private bool _drawDragBorder = true;
        private bool _useWholeRow;

        internal BarOptions(Bar owner) {
            _owner = owner;
        }

        public bool AllowQuickCustomization { get; set; }

        public bool AllowRename { get; set; }

        public bool DrawSizeGrip { get; set; }

        public bool DrawDragBorder {
            get { return _drawDragBorder; }
            set { _drawDragBorder = value; _owner.Refresh(); }
        }

        public bool UseWholeRow {
            get { return _useWholeRow; }
            set { _useWholeRow = value; _owner.Refresh(); }
        }
    }

    /// <summary>
    /// A row of item links. With DockStyle Standalone and a StandaloneBarDockControl it is shown
    /// there as a tool strip; DockRow and DockCol order the bars inside that control.
    /// </summary>
    public class Bar {
        private BarDockStyle _dockStyle;
        private StandaloneBarDockControl _standaloneBarDockControl;
        private int _dockRow, _dockCol;
        private string _text = "";
        private ToolStrip _strip;

        public Bar() {
            this.LinksPersistInfo = new LinkPersistInfoCollection();
            this.LinksPersistInfo.Changed += delegate { this.Refresh(); };
            this.OptionsBar = new BarOptions(this);
        }

        public string BarName { get; set; }

        public string Text {
            get { return _text; }
            set { _text = value ?? ""; this.Refresh(); }
        }

        public int DockRow {
            get { return _dockRow; }
            set { _dockRow = value; this.Refresh(); }
        }

        public int DockCol {
            get { return _dockCol; }
            set { _dockCol = value; this.Refresh(); }
        }

        public BarDockStyle DockStyle {
            get { return _dockStyle; }
            set { _dockStyle = value; this.Refresh(); }
        }

        public StandaloneBarDockControl StandaloneBarDockControl {
            get { return _standaloneBarDockControl; }
            set {
                if (_standaloneBarDockControl == value)
                    return;
                if (_standaloneBarDockControl != null)
                    _standaloneBarDockControl.RemoveBar(this);
                _standaloneBarDockControl = value;
                this.Refresh();
            }
        }

        public LinkPersistInfoCollection LinksPersistInfo { get; private set; }

        public BarOptions OptionsBar { get; private set; }

        internal BarManager Manager { get; set; }

        /// <summary>The tool strip that shows this bar, once it is shown.</summary>
        internal ToolStrip Strip {
            get { return _strip; }
        }

        /// <summary>Shows the bar as it is now set up; held back while its manager initialises.</summary>
        internal void Refresh() {
            if (this.Manager != null && this.Manager.IsInitializing)
                return;
            var dock = _standaloneBarDockControl;
            if (dock == null || _dockStyle != BarDockStyle.Standalone) {
                if (dock != null)
                    dock.RemoveBar(this);
                return;
            }
            if (_strip == null || _strip.IsDisposed)
                _strip = new ToolStrip { CanOverflow = true };
            _strip.SuspendLayout();
            foreach (var old in _strip.Items.Cast<ToolStripItem>().ToArray())
                old.Dispose();
            _strip.Items.AddRange(this.LinksPersistInfo.CreateViews(false, this.Manager));
            _strip.Text = _text;
            _strip.GripStyle = this.OptionsBar.DrawDragBorder ? ToolStripGripStyle.Visible : ToolStripGripStyle.Hidden;
            _strip.AutoSize = !this.OptionsBar.UseWholeRow;
            _strip.ResumeLayout(true);
            dock.ShowBar(this);
        }
    }

    /// <summary>The bars of a manager; adding a bar attaches it to the manager.</summary>
    public class BarCollection : Collection<Bar> {
        private readonly BarManager _owner;

        internal BarCollection(BarManager owner) {
            _owner = owner;
        }

        public void AddRange(Bar[] bars) {
            foreach (var bar in bars)
                this.Add(bar);
        }

        protected override void InsertItem(int index, Bar item) {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertItem(index, item);
            item.Manager = _owner;
            item.Refresh();
        }
    }

    /// <summary>The items of a manager; adding an item attaches it to the manager.</summary>
    public class BarItemCollection : Collection<BarItem> {
        private readonly BarManager _owner;

        internal BarItemCollection(BarManager owner) {
            _owner = owner;
        }

        public void AddRange(BarItem[] items) {
            foreach (var item in items)
                this.Add(item);
        }

        protected override void InsertItem(int index, BarItem item) {
            if (item == null)
                throw new ArgumentNullException("item");
            base.InsertItem(index, item);
            item.Manager = _owner;
        }
    }

    /// <summary>
    /// Owns bars and items. Bars are shown when the manager's initialisation ends (EndInit), and from
    /// then on as soon as they change. ItemClick is raised after the clicked item's own ItemClick.
    /// Form and MaxItemId are kept for the designer.
    /// </summary>
    public class BarManager : Component, ISupportInitialize {
        private int _initCount;

        public BarManager() {
            this.Bars = new BarCollection(this);
            this.Items = new BarItemCollection(this);
            this.DockControls = new Collection<BarDockControl>();
        }

        public BarManager(IContainer container) : this() {
            if (container != null)
                container.Add(this);
        }

        public event ItemClickEventHandler ItemClick;

        public BarCollection Bars { get; private set; }

        public BarItemCollection Items { get; private set; }

        public Collection<BarDockControl> DockControls { get; private set; }

        public Control Form { get; set; }

        public int MaxItemId { get; set; }

        internal bool IsInitializing {
            get { return _initCount > 0; }
        }

        public void BeginInit() {
            _initCount++;
        }

        public void EndInit() {
            if (_initCount > 0)
                _initCount--;
            if (_initCount == 0) {
                foreach (var bar in this.Bars)
                    bar.Refresh();
            }
        }

        internal void RaiseItemClick(ItemClickEventArgs e) {
            var handler = this.ItemClick;
            if (handler != null)
                handler(this, e);
        }
    }

    /// <summary>
    /// One of the form's edge dock areas (top, bottom, left, right). No bar here docks to an edge,
    /// so these stay empty, at the zero size the designer gives them.
    /// </summary>
    public class BarDockControl : Control {
        public BarDockControl() {
            this.TabStop = false;
        }
    }

    /// <summary>
    /// A dock area placed anywhere on a form. It shows its bars as tool strips, one row per DockRow,
    /// ordered by DockCol within a row; a bar with UseWholeRow takes the rest of its row's width.
    /// </summary>
    public class StandaloneBarDockControl : BarDockControl {
        private readonly List<Bar> _bars = new List<Bar>();

        internal void ShowBar(Bar bar) {
            if (!_bars.Contains(bar))
                _bars.Add(bar);
            if (bar.Strip.Parent != this) {
                this.Controls.Add(bar.Strip);
                bar.Strip.SizeChanged += this.OnStripSizeChanged;
            }
            this.PerformLayout();
        }

        internal void RemoveBar(Bar bar) {
            _bars.Remove(bar);
            if (bar.Strip != null && bar.Strip.Parent == this) {
                bar.Strip.SizeChanged -= this.OnStripSizeChanged;
                this.Controls.Remove(bar.Strip);
            }
            this.PerformLayout();
        }

        private void OnStripSizeChanged(object sender, EventArgs e) {
            this.PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e) {
            base.OnLayout(e);
            int y = 0;
            foreach (var row in _bars.Where(b => b.Strip != null).GroupBy(b => b.DockRow).OrderBy(g => g.Key)) {
                int x = 0, rowHeight = 0;
                foreach (var bar in row.OrderBy(b => b.DockCol)) {
                    var strip = bar.Strip;
                    int height = strip.GetPreferredSize(Size.Empty).Height;
                    if (bar.OptionsBar.UseWholeRow)
                        strip.Bounds = new Rectangle(x, y, Math.Max(0, this.ClientSize.Width - x), height);
                    else
                        strip.Location = new Point(x, y);
                    x += strip.Width;
                    rowHeight = Math.Max(rowHeight, strip.Height);
                }
                y += rowHeight;
            }
        }
    }

    /// <summary>A context menu of item links, shown by ShowPopup or by a DropDownButton.</summary>
    public class PopupMenu : Component, ISupportInitialize {
        private ContextMenuStrip _menu;

        public PopupMenu() {
            this.LinksPersistInfo = new LinkPersistInfoCollection();
        }

        public PopupMenu(IContainer container) : this() {
            if (container != null)
                container.Add(this);
        }

        public LinkPersistInfoCollection LinksPersistInfo { get; private set; }

        /// <summary>The manager whose ItemClick the menu's items raise when they have none of their own.</summary>
        public BarManager Manager { get; set; }

        public string Name { get; set; }

        /// <summary>Shows the menu with its top-left corner at <paramref name="screenPoint"/>.</summary>
        public void ShowPopup(Point screenPoint) {
            if (_menu == null)
                _menu = new ContextMenuStrip();
            foreach (var old in _menu.Items.Cast<ToolStripItem>().ToArray())
                old.Dispose();
            _menu.Items.AddRange(this.LinksPersistInfo.CreateViews(true, this.Manager));
            _menu.Show(screenPoint);
        }

        /// <summary>The menu is built when shown, so nothing is deferred during initialisation.</summary>
        public void BeginInit() {
        }

        public void EndInit() {
        }

        protected override void Dispose(bool disposing) {
            if (disposing && _menu != null) {
                _menu.Dispose();
                _menu = null;
            }
            base.Dispose(disposing);
        }
    }
}
