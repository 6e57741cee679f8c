// Part of the stand-in for the DevExpress WinForms suite: editor items, buttons and border styles.
using System;
using DevExpress.Utils;
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls {
    /// <summary>Border of an element. Default draws a thin frame, NoBorder none.</summary>
    public enum BorderStyles {
        Default,
        NoBorder
    }

    /// <summary>Kind of an editor button. Combo is the drop-down arrow that opens the list.</summary>
    public enum ButtonPredefines {
        Combo
    }

    /// <summary>A button shown inside an editor.</summary>
    public class EditorButton {
        public EditorButton(ButtonPredefines kind) {
            this.Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    /// <summary>The buttons of an editor.</summary>
    public class EditorButtonCollection : Collection<EditorButton> {
        public void AddRange(EditorButton[] buttons) {
            foreach (var button in buttons)
                this.Add(button);
        }
    }

    /// <summary>One entry of an image combo box: the text shown, the value it stands for, and the
    /// index of its image (-1 for none).</summary>
    public class ImageComboBoxItem {
        public ImageComboBoxItem(string description, object value, int imageIndex) {
            this.Description = description;
            this.Value = value;
            this.ImageIndex = imageIndex;
        }

        public string Description { get; set; }

        public object Value { get; set; }

        public int ImageIndex { get; set; }

        public override string ToString() {
            return this.Description ?? "";
        }
    }

    /// <summary>The items of an image combo box; every change is reported through Changed.</summary>
    public class ImageComboBoxItemCollection : ChangedCollection<ImageComboBoxItem> {
    }
}
