/*
 * Opens a Jet OLE DB connection to an Excel workbook as soon as it is constructed. Callers read
 * through GetConnection and must call CloseConnection, which closes and disposes it.
 */
using System.Data.OleDb;

namespace MVVM.DataProviders.TelbetorReader.ImportFromXLS
{
    public class ExcelConnection
    {
        OleDbConnection _connection;

        public ExcelConnection(string _path)
        {
            // The first sheet row gives the column names, and mixed-type columns are read back as
            // text.
            var _extendedProperties = "\"Excel 8.0;HDR=YES;IMEX=1;TypeGuessRows=0;ImportMixedTypes=Text\"";
            var connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + _path + ";Extended Properties=" + _extendedProperties + "";



            _connection = new OleDbConnection(connectionString);
            _connection.Open();
        }

        public OleDbConnection GetConnection()
        {
            return _connection;
        }

        public void CloseConnection()
        {
            _connection.Close();
            _connection.Dispose();
        }
    }
}
