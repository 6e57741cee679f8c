// Part of the stand-in for the Sciter HTML engine (the header's renderer), written from this project's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace HelpMaker.Gui.Sciter.Dom {
    /// <summary>
    /// One element of the loaded page. Any change made through it shows the page again.
    /// </summary>
    public class Element {
        private readonly SciterControl owner;

        internal Element(SciterControl owner, XmlElement node) {
            this.owner = owner;
            this.Node = node;
            this.Attributes = new ElementAttributes(owner, node);
        }

        internal XmlElement Node { get; private set; }

        public ElementAttributes Attributes { get; private set; }

        /// <summary>Get: the inner text. Set: replaces the children with that text.</summary>
        public string Text {
            get { return this.Node.InnerText; }
            set {
                this.Node.InnerText = value ?? "";
                this.owner.ShowPage();
            }
        }

        /// <summary>Get: the children as markup. Set: the markup is parsed as an XML fragment into the children.</summary>
        public string InnerHtml {
            get { return this.Node.InnerXml; }
            set {
                this.Node.InnerXml = value ?? "";
                this.owner.ShowPage();
            }
        }

        /// <summary>The first descendant matching the selector, or null.</summary>
        public Element Find(string selector) {
            return this.Select(selector).FirstOrDefault();
        }

        /// <summary>
        /// All descendants matching the selector, in page order. A selector is "#id", ".class" or
        /// "tag", or such parts separated by spaces (each next part is a descendant of the one before).
        /// </summary>
        public IEnumerable<Element> Select(string selector) {
            var parts = selector.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var found = new List<Element>();
            foreach (XmlElement item in this.Node.GetElementsByTagName("*")) {
                if (Matches(item, parts, parts.Length - 1)) {
                    found.Add(new Element(this.owner, item));
                }
            }
            return found;
        }

        private static bool Matches(XmlElement node, string[] parts, int last) {
            if (!MatchesPart(node, parts[last])) {
                return false;
            }
            if (last == 0) {
                return true;
            }
            for (var up = node.ParentNode as XmlElement; up != null; up = up.ParentNode as XmlElement) {
                if (Matches(up, parts, last - 1)) {
                    return true;
                }
            }
            return false;
        }

        private static bool MatchesPart(XmlElement node, string part) {
            if (part.StartsWith("#")) {
                return node.GetAttribute("id") == part.Substring(1);
            }
            if (part.StartsWith(".")) {
                return HasClass(node, part.Substring(1));
            }
            return string.Equals(node.LocalName, part, StringComparison.OrdinalIgnoreCase);
        }

        internal static bool HasClass(XmlElement node, string name) {
            return node.GetAttribute("class").Split(' ').Contains(name);
        }
    }
}
