// Part of the stand-in for the Sciter HTML engine (the header's renderer), written from this project's calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using HelpMaker.Gui.Sciter.Controls;
using HelpMaker.Gui.Sciter.Dom;

namespace HelpMaker.Gui.Sciter {
    /// <summary>
    /// Shows an XHTML page as plain WinForms controls: a label for each piece of text and a button
    /// for each element bound through SciterControls. No styling and no script: the page is shown
    /// again, whole, after every change.
    /// </summary>
    public class SciterControl : UserControl {
        private static readonly string[] InlineTags = { "span", "b", "i", "em", "strong", "a" };

        private readonly FlowLayoutPanel panel;
        private XmlDocument document;
        private Font boldFont;

        public SciterControl() {
            this.SciterControls = new SciterControlCollection(this);
            this.panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            this.Controls.Add(this.panel);
        }

        public SciterControlCollection SciterControls { get; private set; }

        /// <summary>The page's root element, or null before a page is loaded.</summary>
        public Element RootElement {
            get { return this.document == null ? null : new Element(this, this.document.DocumentElement); }
        }

        /// <summary>Loads the page embedded in an assembly: "res://AssemblyName/resource name".</summary>
        public void LoadHtmlResource(string url) {
            const string scheme = "res://";
            int slash = url.IndexOf('/', scheme.Length);
            if (!url.StartsWith(scheme) || slash < 0) {
                throw new ArgumentException("Not a res://Assembly/path address: " + url, "url");
            }
            string assemblyName = url.Substring(scheme.Length, slash - scheme.Length);
            string resourceName = url.Substring(slash + 1);
            var assembly = AppDomain.CurrentDomain.GetAssemblies()
                .FirstOrDefault(a => string.Equals(a.GetName().Name, assemblyName, StringComparison.OrdinalIgnoreCase))
                ?? Assembly.Load(assemblyName);
            using (var stream = assembly.GetManifestResourceStream(resourceName)) {
                if (stream == null) {
                    throw new FileNotFoundException("No resource " + resourceName + " in " + assemblyName, url);
                }
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                var page = new XmlDocument { PreserveWhitespace = true };
                using (var reader = XmlReader.Create(stream, settings)) {
                    page.Load(reader);
                }
                this.document = page;
            }
            this.ShowPage();
        }

        /// <summary>
        /// Calls a function of the page. The page's script is not executed: this stand-in carries
        /// out the one function the header page defines, addPage(name, text, icon), itself. It
        /// appends &lt;span id="tab-NAME" class="tab"&gt;TEXT&lt;/span&gt; into #tabs and returns the
        /// id "tab-NAME". The icon is not shown.
        /// </summary>
        public object Call(string name, params object[] args) {
            if (name != "addPage") {
                throw new InvalidOperationException("Function '" + name + "' is not defined in the page.");
            }
            var tabs = this.RootElement == null ? null : this.RootElement.Find("#tabs");
            if (tabs == null) {
                throw new InvalidOperationException("addPage: the page has no #tabs element.");
            }
            string pageName = Convert.ToString(args[0]);
            string id = "tab-" + pageName;
            var tab = this.document.CreateElement("span");
            tab.SetAttribute("id", id);
            tab.SetAttribute("class", "tab");
            tab.InnerText = args.Length > 1 ? Convert.ToString(args[1]) : pageName;
            tabs.Node.AppendChild(tab);
            this.ShowPage();
            return id;
        }

        /// <summary>Rebuilds the shown controls from the page.</summary>
        internal void ShowPage() {
            var old = this.panel.Controls.Cast<Control>().ToList();
            this.panel.SuspendLayout();
            this.panel.Controls.Clear();
            foreach (var control in old) {
                control.Dispose();
            }
            if (this.document != null) {
                var bound = new Dictionary<XmlElement, ButtonControl>();
                foreach (var button in this.SciterControls) {
                    if (button.Element != null && !bound.ContainsKey(button.Element.Node)) {
                        bound.Add(button.Element.Node, button);
                    }
                }
                var body = this.document.DocumentElement["body"] ?? this.document.DocumentElement;
                this.ShowChildren(body, bound);
            }
            this.panel.ResumeLayout();
        }

        // A bound element becomes a button. An element holding only text and inline elements
        // without id becomes one label. Any other element is shown child by child. After a block
        // element (not inline) the next control starts a new line.
        private void ShowElement(XmlElement node, Dictionary<XmlElement, ButtonControl> bound) {
            ButtonControl button;
            if (bound.TryGetValue(node, out button)) {
                var shown = new Button { Text = Clean(node.InnerText), AutoSize = true, UseMnemonic = false };
                shown.Click += (sender, e) => button.RaiseClick();
                this.Add(shown, node);
            } else if (IsPlainText(node, bound)) {
                string text = Clean(node.InnerText);
                if (text.Length > 0) {
                    this.Add(new Label { Text = text, AutoSize = true, UseMnemonic = false }, node);
                }
            } else {
                this.ShowChildren(node, bound);
            }
            if (!InlineTags.Contains(node.LocalName) && this.panel.Controls.Count > 0) {
                this.panel.SetFlowBreak(this.panel.Controls[this.panel.Controls.Count - 1], true);
            }
        }

        private void ShowChildren(XmlElement node, Dictionary<XmlElement, ButtonControl> bound) {
            foreach (XmlNode child in node.ChildNodes) {
                if (child is XmlElement) {
                    this.ShowElement((XmlElement)child, bound);
                } else if (child is XmlText && Clean(child.Value).Length > 0) {
                    this.Add(new Label { Text = Clean(child.Value), AutoSize = true, UseMnemonic = false }, node);
                }
            }
        }

        private void Add(Control control, XmlElement node) {
            if (Element.HasClass(node, "active")) {
                control.Font = this.boldFont ?? (this.boldFont = new Font(this.panel.Font, FontStyle.Bold));
            }
            this.panel.Controls.Add(control);
        }

        private static bool IsPlainText(XmlElement node, Dictionary<XmlElement, ButtonControl> bound) {
            foreach (XmlElement inner in node.GetElementsByTagName("*")) {
                if (!InlineTags.Contains(inner.LocalName) || inner.HasAttribute("id") || bound.ContainsKey(inner)) {
                    return false;
                }
            }
            return true;
        }

        private static string Clean(string text) {
            return Regex.Replace(text ?? "", @"\s+", " ").Trim();
        }
    }
}
