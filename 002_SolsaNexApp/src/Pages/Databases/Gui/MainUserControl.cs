/*
 * Shows one database's contacts in an editable grid and writes each cell edit back into the
 * DatabaseRow kept in that grid row's Tag. SetScheme must run first: it clears the rows and
 * rebuilds the columns, eight fixed ones named after DatabaseRow properties and then one per extra
 * field with the field in its Tag. Add, SetRows and RefreshRow fill cells through GetValue while
 * _filling is set, so the CellValueChanged handler skips them. A user edit goes through SetValue,
 * which turns the text back into the property's type, and then raises RowEdited. Rows are found by
 * reference to their DatabaseRow object, not by Id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using SolsaNex.Dal;

namespace SolsaNex.App.Pages.Databases.Gui
{
    /// <summary>
    /// The page's content: its toolbar over a grid of the current database's contacts, one grid
    /// row a DatabaseRow (kept in the row's Tag), the extra fields after the fixed columns.
    /// </summary>
    public class MainUserControl : UserControl
    {
        // Sex shown as text that DbTypeHelper reads back: "муж", "жен" or nothing.
        private static readonly String[] SexTexts = { "", "муж", "жен" };
        /// <summary>
        /// Used both to show and to parse dates, always with the invariant culture, so "05.03.1990"
        /// round-trips to 5 March 1990.
        /// </summary>
        private const String DateFormat = "dd.MM.yyyy";

        /// <summary>
        /// True only inside Fill, so the cell changes it makes are not taken for user edits.
        /// </summary>
        private bool _filling;

        public MainUserControl(Control toolbar)
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                RowHeadersWidth = 24
            };
            // Values set while rows are filled are not edits.
            Grid.CellValueChanged += (s, e) =>
            {
                // A negative row index means a header cell changed, which has no DatabaseRow
                // behind it.
                if (_filling || e.RowIndex < 0)
                    return;
                var row = (DatabaseRow)Grid.Rows[e.RowIndex].Tag;
                SetValue(row, Grid.Columns[e.ColumnIndex], Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
                if (RowEdited != null)
                    RowEdited(row);
            };
            Controls.Add(Grid);
            // With the grid at the front of the z-order, the docked toolbar is laid out first and
            // the filling grid takes the space that remains.
            Controls.Add(toolbar);
            Grid.BringToFront();
        }

        internal DataGridView Grid { get; private set; }

        /// <summary>
        /// Raised after a cell edit was written into its row.
        /// </summary>
        public event DatabaseRowEventHandler RowEdited;

        public DatabaseRow Current
        {
            // Null while the grid has no current row, for example after SetRows with no rows.
            get { return Grid.CurrentRow == null ? null : (DatabaseRow)Grid.CurrentRow.Tag; }
        }

        public DatabaseRow[] Selected
        {
            // An empty array when no row is selected.
            get { return Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => (DatabaseRow)r.Tag).ToArray(); }
        }

        /// <summary>
        /// The rows are cleared as well because their cells follow the old columns, so SetRows must
        /// be called again afterwards. A column's name doubles as the DatabaseRow property name
        /// read by reflection; an extra field with id 7 gets the column "Field7", and its Tag tells
        /// GetValue to read Fields instead.
        /// </summary>
        public void SetScheme(DatabaseExtraField[] fields)
        {
            Grid.Rows.Clear();
            Grid.Columns.Clear();
            AddColumn("Phone", "Телефон");
            AddColumn("Name", "Имя");
            AddColumn("Surname", "Фамилия");
            AddColumn("Thirdname", "Отчество");
            AddColumn("Birthday", "День рождения");
            AddColumn("Sex", "Пол");
            // The user cannot edit these two columns, so SetValue never runs for them.
            AddColumn("Region", "Регион").ReadOnly = true;
            AddColumn("Operator", "Оператор").ReadOnly = true;
            foreach (var field in fields)
                AddColumn("Field" + field.Id, field.Name).Tag = field;
        }

        public void SetRows(IEnumerable<DatabaseRow> rows)
        {
            Grid.Rows.Clear();
            foreach (var row in rows)
                Add(row);
        }

        public void Add(DatabaseRow row)
        {
            // The Tag has to be set before Fill, because Fill reads the DatabaseRow from it.
            var index = Grid.Rows.Add();
            Grid.Rows[index].Tag = row;
            Fill(Grid.Rows[index]);
        }

        public void Remove(DatabaseRow row)
        {
            // Matching is by reference, so a DatabaseRow that is not in the grid removes nothing.
            foreach (var gridRow in Find(row))
                Grid.Rows.Remove(gridRow);
        }

        public void RefreshRow(DatabaseRow row)
        {
            foreach (var gridRow in Find(row))
                Fill(gridRow);
        }

        public void MakeCurrent(DatabaseRow row)
        {
            // If nothing matches, the current cell stays where it was, but the grid still takes
            // the focus.
            foreach (var gridRow in Find(row))
                Grid.CurrentCell = gridRow.Cells[0];
            Grid.Focus();
        }

        public bool EndEdit()
        {
            // Commits a cell that is still being edited, so the edit reaches its DatabaseRow
            // through CellValueChanged before the caller reads the rows.
            return Grid.EndEdit();
        }

        private DataGridViewRow[] Find(DatabaseRow row)
        {
            return Grid.Rows.Cast<DataGridViewRow>().Where(r => r.Tag == row).ToArray();
        }

        private void Fill(DataGridViewRow gridRow)
        {
            _filling = true;
            foreach (DataGridViewColumn column in Grid.Columns)
                gridRow.Cells[column.Index].Value = GetValue((DatabaseRow)gridRow.Tag, column);
            _filling = false;
        }

        private DataGridViewColumn AddColumn(string name, string text)
        {
            // Every cell holds text, which SetValue relies on when it casts the value to String.
            var column = new DataGridViewTextBoxColumn { Name = name, HeaderText = text, ValueType = typeof(String) };
            Grid.Columns.Add(column);
            return column;
        }

        /// <summary>
        /// An extra field's column has the field in its Tag; any other column is named after the
        /// row's property. A date shows as day.month.year, an unset one (and one that does not
        /// read so) as an empty cell.
        /// </summary>
        private static object GetValue(DatabaseRow row, DataGridViewColumn column)
        {
            var field = column.Tag as DatabaseExtraField;
            if (field != null)
            {
                String text;
                // A field with no stored value leaves text null, which shows as an empty cell.
                row.Fields.TryGetValue(field.Id, out text);
                return text;
            }
            var value = typeof(DatabaseRow).GetProperty(column.Name).GetValue(row, null);
            if (value is Sex)
                return SexTexts[(int)value];
            if (value is DateTime)
                return Equals(value, DateTime.MinValue) ? "" : ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            return value;
        }

        private static void SetValue(DatabaseRow row, DataGridViewColumn column, object value)
        {
            // A cleared cell can hold null or DBNull; either becomes "" so that the conversions
            // below always get a string.
            if (value == null || value is DBNull)
                value = "";
            var field = column.Tag as DatabaseExtraField;
            if (field != null)
            {
                row.Fields[field.Id] = Convert.ToString(value);
                return;
            }
            var property = typeof(DatabaseRow).GetProperty(column.Name);
            if (property.PropertyType == typeof(Sex))
                value = (Sex)Int32.Parse(DbTypeHelper.ChangeType(DbFieldType.String, DbFieldType.Sex, (String)value));
            if (property.PropertyType == typeof(DateTime))
            {
                DateTime date;
                // If parsing fails, for example on "" or "31.02.2000", date is left at
                // DateTime.MinValue, which stores the date as unset.
                DateTime.TryParseExact((String)value, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                value = date;
            }
            property.SetValue(row, value, null);
        }
    }
}
