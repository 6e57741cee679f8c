/*
 * Holds a name string and an image as settable properties, with no logic.
 */
using System.Drawing;

namespace SolsaNex.App.Forms
{
    public class SettingsNode
    {
        public string Name { get; set; }
        public Image Icon { get; set; }
    }
}
