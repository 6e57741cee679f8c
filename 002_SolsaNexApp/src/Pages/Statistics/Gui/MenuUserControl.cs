/*
 * Builds a statistics filter from three drop-downs (date range, send status, delivery) shown in a
 * navigation-bar group. The constructor rebuilds each drop-down with integer item values. The
 * Filter property maps the current selections to a StatisticsFilter. Changing any of the three
 * selections raises Changed with a freshly computed filter.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SolsaNex.App.Services.Statistics;

namespace SolsaNex.App.Pages.Statistics.Gui
{
    public partial class MenuUserControl : XtraUserControl
    {
        public MenuUserControl()
        {
            InitializeComponent();

            // Replaces the designer's string-valued items so that EditValue holds the integers 0
            // to 5, which are exactly the cases the Filter switch accepts.
            _byDateFilterEdit.Properties.Items.Clear();
            _byDateFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За сегодня", 0, 0));
            _byDateFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За вчера", 1, 0));
            _byDateFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За неделю", 2, 0));
            _byDateFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За месяц", 3, 0));
            _byDateFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За год", 4, 0));
            _byDateFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("За все время", 5, 0));

            _byStatusFilterEdit.Properties.Items.Clear();
            _byStatusFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Все", 0, 0));
            _byStatusFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("С ошибкой", 1, 0));
            _byStatusFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Отправленные", 2, 0));

            _byDeliveryFilterEdit.Properties.Items.Clear();
            _byDeliveryFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Все", 0, 0));
            _byDeliveryFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Недоставленные", 1, 0));
            _byDeliveryFilterEdit.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("Доставленные", 2, 0));

            // No subscriber can be attached during construction, so any selection-change event
            // fired here reaches nobody.
            _byDateFilterEdit.SelectedIndex = 0;
            _byStatusFilterEdit.SelectedIndex = 0;
            _byDeliveryFilterEdit.SelectedIndex = 0;  
        }

        public StatisticsFilter Filter
        {
            get
            {
                // These defaults are overwritten by every non-throwing case below.
                DateTime dateMin = DateTime.Now;
                DateTime dateMax = DateTime.Now;

                switch (Convert.ToInt32(_byDateFilterEdit.EditValue)) 
                {
                    // Today spans midnight today up to, but not including, midnight tomorrow;
                    // yesterday spans midnight yesterday up to midnight today.
                    case 0: // За сегодня
                        dateMin = DateTime.Today;
                        dateMax = DateTime.Today.AddDays(1);
                        break;
                    case 1: // За вчера
                        dateMin = DateTime.Today.AddDays(-1);
                        dateMax = DateTime.Today;
                        break;
                    // The longer ranges run from a midnight in the past to the current instant.
                    // For example, on Wednesday at 10:30 the week range runs from the previous
                    // Wednesday at 00:00 to Wednesday at 10:30.
                    case 2: // За неделю
                        dateMin = DateTime.Today.AddDays(-7);
                        dateMax = DateTime.Now;
                        break;
                    // AddMonths clamps to the month's last day, so on March 31 the lower bound
                    // becomes the last day of February.
                    case 3: // За месяц
                        dateMin = DateTime.Today.AddMonths(-1);
                        dateMax = DateTime.Now;
                        break;
                    case 4: // За год
                        dateMin = DateTime.Today.AddYears(-1);
                        dateMax = DateTime.Now;
                        break;
                    case 5: // За все время
                        dateMin = DateTime.Today.AddYears(-20);
                        dateMax = DateTime.Now;
                        break;
                    // Convert.ToInt32 turns a null EditValue into 0, which selects today rather
                    // than reaching this throw.
                    default:
                        throw new Exception("Invalid date filter value");
                }

                // The status and delivery item values 0 to 2 are cast directly, so they must match
                // the numeric values of StatisticsStatus and StatisticsDelivery.
                StatisticsFilter filter = new StatisticsFilter
                                                  {
                                                      DateMin = dateMin,
                                                      DateMax = dateMax,
                                                      Status = (StatisticsStatus)Convert.ToInt32(_byStatusFilterEdit.EditValue),
                                                      Delivery = (StatisticsDelivery)Convert.ToInt32(_byDeliveryFilterEdit.EditValue)
                                                  };

                return filter;
            }

        }
        /// <summary>
        /// This delegate backs the Changed event through explicit add and remove accessors.
        /// </summary>
        private StatisticsFilterEventHandler _changed;
        public event StatisticsFilterEventHandler Changed
        {
            add
            {
                _changed += value;
            }
            remove
            {
                _changed -= value;
            }
        }

        /// <summary>
        /// The designer attaches this one handler to all three drop-downs, so any change recomputes
        /// and publishes the whole filter.
        /// </summary>
        private void _byDateFilterEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_changed != null)
                _changed(Filter);
        }

    }
}
