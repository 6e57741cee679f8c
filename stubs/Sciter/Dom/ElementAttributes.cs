// Part of the stand-in for the Sciter HTML engine (the header's renderer), written from this project's calls.
using System.Xml;

namespace HelpMaker.Gui.Sciter.Dom {
    /// <summary>Attributes of one element by name; a missing attribute reads as null.</summary>
    public class ElementAttributes {
        private readonly SciterControl owner;
        private readonly XmlElement node;

        internal ElementAttributes(SciterControl owner, XmlElement node) {
            this.owner = owner;
            this.node = node;
        }

        /// <summary>Setting null removes the attribute. Any set shows the page again.</summary>
        public string this[string name] {
            get { return this.node.HasAttribute(name) ? this.node.GetAttribute(name) : null; }
            set {
                if (value == null) {
                    this.node.RemoveAttribute(name);
                } else {
                    this.node.SetAttribute(name, value);
                }
                this.owner.ShowPage();
            }
        }
    }
}
