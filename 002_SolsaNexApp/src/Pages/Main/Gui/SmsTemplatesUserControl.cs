using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.App.Services.Main;
using SolsaNex.Dal;

namespace SolsaNex.App.Pages.Main.Gui
{
    /// <summary>
    /// The templates list: a double click asks to edit the selected template, the Delete key to
    /// remove it.
    /// </summary>
    public class SmsTemplatesUserControl : UserControl
    {
        public SmsTemplatesUserControl()
        {
            SmsList = new List<SmsTemplateView>();
            List = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, BorderStyle = BorderStyle.None };
            List.SelectedIndexChanged += (s, e) =>
            {
                if (CurrentChanged != null)
                    CurrentChanged(Current);
            };
            List.DoubleClick += (s, e) => Ask(EditTemplate);
            List.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Delete)
                    Ask(DeleteTemplate);
            };
            Controls.Add(List);
        }

        public event SmsTemplateEventHandler EditTemplate;
        public event SmsTemplateEventHandler DeleteTemplate;
        public event SmsTemplateEventHandler CurrentChanged;

        /// <summary>
        /// The listed templates; Reload shows them after a change.
        /// </summary>
        public List<SmsTemplateView> SmsList { get; private set; }

        private ListBox List { get; set; }

        private SmsTemplate Current
        {
            get { return CurrentSms == null ? null : CurrentSms.Template; }
        }

        /// <summary>
        /// The selected row; setting it selects the listed row with the same Id, or none.
        /// </summary>
        public SmsTemplateView CurrentSms
        {
            get { return (SmsTemplateView)List.SelectedItem; }
            set { List.SelectedItem = SmsList.Find(t => value.Template != null && t.Id == value.Id); }
        }

        public void Use(SmsTemplate[] templates)
        {
            SmsList.Clear();
            SmsList.AddRange(templates.Select(t => new SmsTemplateView(t)));
            Reload();
        }

        /// <summary>
        /// Shows SmsList again and keeps the selected template selected while it is listed.
        /// </summary>
        public void Reload()
        {
            var current = CurrentSms;
            List.BeginUpdate();
            List.Items.Clear();
            List.Items.AddRange(SmsList.ToArray());
            List.EndUpdate();
            if (current != null)
                CurrentSms = current;

            // Mono's ListBox does not tell when clearing its items drops the selection.
            if (CurrentSms != current && CurrentChanged != null)
                CurrentChanged(Current);
        }

        private void Ask(SmsTemplateEventHandler handler)
        {
            if (handler != null && Current != null)
                handler(Current);
        }
    }
}
