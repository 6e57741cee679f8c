// Part of the stand-in for the DevExpress WinForms suite: input masks of the text editors.
using System;
using System.Text.RegularExpressions;

namespace DevExpress.XtraEditors.Mask {
    /// <summary>Kind of mask. RegEx: the whole text must match <see cref="MaskProperties.EditMask"/>.</summary>
    public enum MaskType {
        None,
        RegEx
    }

    /// <summary>
    /// The mask of a text editor. The rule is deliberately simple: an empty text is always allowed
    /// (whether a field is required is the validation provider's job), any other text must match the
    /// whole regular expression. The editor checks it when a value is set in code and when the
    /// user leaves the editor, so partial input stays possible while typing.
    /// </summary>
    public class MaskProperties {
        private MaskType _maskType;
        private string _editMask = "";
        private Regex _regex;

        internal event EventHandler Changed;

        public MaskType MaskType {
            get { return _maskType; }
            set { _maskType = value; this.OnChanged(); }
        }

        /// <summary>The regular expression; an invalid one throws ArgumentException here.</summary>
        public string EditMask {
            get { return _editMask; }
            set {
                _editMask = value ?? "";
                _regex = _editMask.Length == 0 ? null : new Regex("^(?:" + _editMask + ")\\z");
                this.OnChanged();
            }
        }

        /// <summary>True when <paramref name="text"/> may be the editor's value under this mask.</summary>
        internal bool Accepts(string text) {
            if (string.IsNullOrEmpty(text) || _maskType == MaskType.None || _regex == null)
                return true;
            return _regex.IsMatch(text);
        }

        private void OnChanged() {
            var handler = this.Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
