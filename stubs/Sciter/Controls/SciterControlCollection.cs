// Part of the stand-in for the Sciter HTML engine (the header's renderer), written from this project's calls.
using System.Collections.ObjectModel;

namespace HelpMaker.Gui.Sciter.Controls {
    /// <summary>
    /// The buttons of a SciterControl. Adding one binds it to the first element matching its
    /// Selector; any change shows the page again.
    /// </summary>
    public class SciterControlCollection : Collection<ButtonControl> {
        private readonly SciterControl owner;

        internal SciterControlCollection(SciterControl owner) {
            this.owner = owner;
        }

        protected override void InsertItem(int index, ButtonControl item) {
            this.Bind(item);
            base.InsertItem(index, item);
            this.owner.ShowPage();
        }

        protected override void SetItem(int index, ButtonControl item) {
            this.Bind(item);
            base.SetItem(index, item);
            this.owner.ShowPage();
        }

        protected override void RemoveItem(int index) {
            base.RemoveItem(index);
            this.owner.ShowPage();
        }

        protected override void ClearItems() {
            base.ClearItems();
            this.owner.ShowPage();
        }

        private void Bind(ButtonControl item) {
            var root = this.owner.RootElement;
            item.Element = (root == null || string.IsNullOrEmpty(item.Selector)) ? null : root.Find(item.Selector);
            item.Attributes = item.Element == null ? null : item.Element.Attributes;
        }
    }
}
