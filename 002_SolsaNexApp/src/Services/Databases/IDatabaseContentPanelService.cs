/*
 * A service contract for the row panel of a database, covering row add, delete, edit, reload,
 * scheme refresh and flush.
 */
namespace SolsaNex.App.Services.Databases
{
using Core;
using Pages.Databases.Gui;

public interface IDatabaseContentPanelService : IService
{
DatabaseRow Current { get; }
DatabaseRow[] Selected { get; }
void AddNewRow();
void DeleteCurrentRow();
void DeleteSelectedRows();

void AddRow(DatabaseRow row);
void AddRows(SmsDatabase db, DatabaseRow[] rows);
void DeleteRow(DatabaseRow row);

void Reload();

event DatabaseRowEventHandler RowAdded;
/// <summary>
/// Deletion reports an array of rows because whole selections can be deleted.
/// </summary>
event DatabaseRowsEventHandler RowDeleted;
event DatabaseRowEventHandler RowModified;

void EditRow(DatabaseRow row);

void RefreshScheme();

/// <summary>
/// Flush reports its outcome as a bool.
/// </summary>
bool Flush();
void Refresh(DatabaseRow row);
}
}
