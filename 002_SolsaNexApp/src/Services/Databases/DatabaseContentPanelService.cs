/*
 * Keeps the page's contact grid and the local store in step for whichever database the database
 * panel has selected. Each addition, edit or deletion runs in one transaction, then updates the
 * grid and raises RowAdded, RowModified or RowDeleted. Edits the user commits in the grid come
 * back through the view's RowEdited event into EditRow. When the selection changes, the pending
 * edit is written first, then the columns and rows are rebuilt, but only after Initialize has
 * subscribed to that change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SolsaNex.App.Pages.Databases.Gui;
using SolsaNex.App.Services.Data;
using SolsaNex.Dal;

namespace SolsaNex.App.Services.Databases
{
    /// <summary>
    /// The contacts of the current database in the page's grid, written to the local store as
    /// they are added, edited and deleted.
    /// </summary>
    internal class DatabaseContentPanelService : IDatabaseContentPanelService
    {
        public DatabaseContentPanelService(MainUserControl view, SolsaNex.Core.IServiceProvider provider)
        {
            View = view;
            Provider = provider;

            // Each edit committed in the grid is written at once through EditRow, which also
            // raises RowModified.
            View.RowEdited += EditRow;
        }

        public string Name
        {
            get { return "DatabaseContentPanel"; }
        }

        internal MainUserControl View { get; private set; }

        private SolsaNex.Core.IServiceProvider Provider { get; set; }

        private SmsDatabase CurrentDb
        {
            // Read from the database panel on each use, so it follows the current selection and is
            // null when no database is selected.
            get { return Provider.Get<IDatabasePanelService>().CurrentDb; }
        }

        public DatabaseRow Current
        {
            get { return View.Current; }
        }

        public DatabaseRow[] Selected
        {
            get { return View.Selected; }
        }

        public event DatabaseRowEventHandler RowAdded;
        public event DatabaseRowsEventHandler RowDeleted;
        public event DatabaseRowEventHandler RowModified;

        /// <summary>
        /// Follows the current database: its columns and its contacts, once pending edits are
        /// written.
        /// </summary>
        public void Initialize()
        {
            Provider.Get<IDatabasePanelService>().CurrentChanged += (s, e) =>
            {
                // Ending the edit first writes it through EditRow, which uses the row's own
                // Database, so the value reaches the database it was made in even though CurrentDb
                // has already moved on.
                Flush();
                // Columns are set before rows so the grid has the new database's extra-field
                // columns when its rows arrive.
                RefreshScheme();
                Reload();
            };
        }

        /// <summary>
        /// Adds an empty contact to the current database and makes it the grid's current row.
        /// </summary>
        public void AddNewRow()
        {
            // Text fields start empty rather than null, while Birthday and Sex keep their
            // defaults; a database must be selected, since CurrentDb is read here.
            var row = new DatabaseRow { Database = CurrentDb.Id, Name = "", Surname = "", Thirdname = "", Phone = "", Region = "", Operator = "" };
            AddRow(row);
            // By now the row carries its store Id, because AddRow writes it before returning.
            View.MakeCurrent(row);
        }

        public void AddRow(DatabaseRow row)
        {
            Add(new[] { row });
        }

        public void AddRows(SmsDatabase db, DatabaseRow[] rows)
        {
            // The caller's Database values are overwritten with db; rows for a database other than
            // the current one are stored but not shown.
            foreach (var row in rows)
                row.Database = db.Id;
            Add(rows);
        }

        /// <summary>
        /// Each contact gets a value for every extra field of its database, the default of the
        /// field's type where the row has none.
        /// </summary>
        private void Add(DatabaseRow[] rows)
        {
            using (DataAccessor accessor = Provider.Get<IDalService>().CreateTransaction())
            {
                foreach (var row in rows)
                {
                    var item = ToItem(row);
                    item.ModifiedDate = DateTime.Now;
                    // The store's Id is copied back onto the row so later edits and deletions
                    // address the same item.
                    row.Id = accessor.CreateDatabaseItem(item).Id;
                    // A value the row already holds in Fields wins over the type default; Fields
                    // keys that are not among the database's extra fields are not stored.
                    foreach (var field in accessor.GetExtraFields(row.Database))
                    {
                        if (!row.Fields.ContainsKey(field.Id))
                            row.Fields[field.Id] = DbTypeHelper.GetDefaultValue(field.Type);
                        accessor.CreateExtraFieldValue(new DatabaseExtraFieldValue { ExtraField = field.Id, ItemId = row.Id, Value = row.Fields[field.Id] });
                    }
                }
                accessor.Commit();
            }
            foreach (var row in rows)
            {
                // Only rows of the database on screen join the grid, but RowAdded fires for every
                // row.
                if (CurrentDb != null && row.Database == CurrentDb.Id)
                    View.Add(row);
                if (RowAdded != null)
                    RowAdded(row);
            }
        }

        public void EditRow(DatabaseRow row)
        {
            using (DataAccessor accessor = Provider.Get<IDalService>().CreateTransaction())
            {
                var item = ToItem(row);
                item.ModifiedDate = DateTime.Now;
                accessor.Update(item);
                // The database's extra field values are fetched once and then searched in memory
                // for each field.
                var values = accessor.GetExtraFieldsValues(row.Database);
                foreach (var field in row.Fields)
                {
                    var value = values.FirstOrDefault(v => v.ItemId == row.Id && v.ExtraField == field.Key);
                    // A field with no stored value for this row, such as one added after the row
                    // was created, gets a new value instead of an update.
                    if (value == null)
                    {
                        accessor.CreateExtraFieldValue(new DatabaseExtraFieldValue { ExtraField = field.Key, ItemId = row.Id, Value = field.Value });
                    }
                    else
                    {
                        value.Value = field.Value;
                        accessor.Update(value);
                    }
                }
                accessor.Commit();
            }
            if (RowModified != null)
                RowModified(row);
        }

        public void DeleteCurrentRow()
        {
            if (Current != null)
                Delete(new[] { Current });
        }

        public void DeleteSelectedRows()
        {
            if (Selected.Length > 0)
                Delete(Selected);
        }

        public void DeleteRow(DatabaseRow row)
        {
            Delete(new[] { row });
        }

        /// <summary>
        /// Contacts are marked deleted, not removed from the store.
        /// </summary>
        private void Delete(DatabaseRow[] rows)
        {
            using (DataAccessor accessor = Provider.Get<IDalService>().CreateTransaction())
            {
                foreach (var row in rows)
                    accessor.Delete(ToItem(row));
                accessor.Commit();
            }
            // The grid changes only after Commit, so an exception in the transaction leaves the
            // rows on screen; RowDeleted fires once with the whole array.
            foreach (var row in rows)
                View.Remove(row);
            if (RowDeleted != null)
                RowDeleted(rows);
        }

        public void Reload()
        {
            var rows = new List<DatabaseRow>();
            // With no database selected the grid is emptied rather than left showing the previous
            // database.
            if (CurrentDb != null)
            {
                using (DataAccessor accessor = Provider.Get<IDalService>().Create())
                {
                    var values = accessor.GetExtraFieldsValues(CurrentDb.Id);
                    foreach (var item in accessor.GetDatabaseItems(CurrentDb.Id))
                    {
                        var row = ToRow(item);
                        // Each value goes to its item's row, keyed by field Id; for 3 items and 2
                        // extra fields, the 6 values fill two entries in each row.
                        foreach (var value in values.Where(v => v.ItemId == item.Id))
                            row.Fields[value.ExtraField] = value.Value;
                        rows.Add(row);
                    }
                }
            }
            View.SetRows(rows);
        }

        /// <summary>
        /// Sets the grid's columns: the fixed ones and the current database's extra fields.
        /// </summary>
        public void RefreshScheme()
        {
            // An empty array rather than null, so SetScheme gets only the fixed columns when
            // nothing is selected.
            var fields = new DatabaseExtraField[0];
            if (CurrentDb != null)
            {
                using (DataAccessor accessor = Provider.Get<IDalService>().Create())
                    fields = accessor.GetExtraFields(CurrentDb.Id);
            }
            View.SetScheme(fields);
        }

        /// <summary>
        /// Ends the grid's edit in progress, so the edited value is written.
        /// </summary>
        public bool Flush()
        {
            return View.EndEdit();
        }

        public void Refresh(DatabaseRow row)
        {
            View.RefreshRow(row);
        }

        /// <summary>
        /// ToRow and ToItem copy the same ten fields in opposite directions; a new column must be
        /// added to both, while extra fields travel separately through Fields.
        /// </summary>
        private static DatabaseRow ToRow(DatabaseItem item)
        {
            return new DatabaseRow
            {
                Id = item.Id,
                Database = item.Database,
                Name = item.Name,
                Surname = item.Surname,
                Thirdname = item.Thirdname,
                Phone = item.Phone,
                Birthday = item.Birthday,
                Sex = item.Sex,
                Region = item.Region,
                Operator = item.Operator
            };
        }

        private static DatabaseItem ToItem(DatabaseRow row)
        {
            return new DatabaseItem
            {
                Id = row.Id,
                Database = row.Database,
                Name = row.Name,
                Surname = row.Surname,
                Thirdname = row.Thirdname,
                Phone = row.Phone,
                Birthday = row.Birthday,
                Sex = row.Sex,
                Region = row.Region,
                Operator = row.Operator
            };
        }
    }
}
