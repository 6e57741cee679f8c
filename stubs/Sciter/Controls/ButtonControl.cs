// Part of the stand-in for the Sciter HTML engine (the header's renderer), written from this project's calls.
using System;
using HelpMaker.Gui.Sciter.Dom;

namespace HelpMaker.Gui.Sciter.Controls {
    /// <summary>
    /// Makes a page element clickable. Added to SciterControl.SciterControls, it is bound to the
    /// first element matching Selector; clicking that element raises Click with this as sender.
    /// </summary>
    public class ButtonControl {
        public string Selector { get; set; }

        /// <summary>The bound element, or null when not bound (not added yet, or nothing matched).</summary>
        public Element Element { get; internal set; }

        /// <summary>The bound element's attributes, or null when not bound.</summary>
        public ElementAttributes Attributes { get; internal set; }

        public event EventHandler Click;

        internal void RaiseClick() {
            var handler = this.Click;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
