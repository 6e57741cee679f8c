/*
 * Delegate shapes for events about database grid rows, covering single rows, row arrays, replaced
 * rows and per-column changes.
 */
namespace SolsaNex.App.Pages.Databases.Gui
{
public delegate void DatabaseRowEventHandler(DatabaseRow row);
public delegate void DatabaseRowModifiedEventHandler(DatabaseRow newRow, DatabaseRow oldRow);
public delegate void DatabaseRowChangedEventHandler(DatabaseRow row, string column);
/// <summary>
/// The value is passed by ref, so a handler can replace it.
/// </summary>
public delegate void DatabaseRowChangingEventHandler(DatabaseRow row, string column, ref object value);
public delegate void DatabaseRowsEventHandler(DatabaseRow[] rows);
}
