/*
 * Declares a contract that reads a file into a DataTable.
 */
namespace SolsaNex.App.Commands.Databases
{
using System.Data;

public interface IFileTableReader
{
DataTable Read(string file);
}
}
