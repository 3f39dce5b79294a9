using System.Data;
using BELNOTEC.Data.SQL.AdoNet;
using SqlServer;

/// <summary>Each test gets its own SQL Server stand-in on a free port with a fresh database.</summary>
public abstract class ServerTests
{
    protected readonly TdsServer Server = new TdsServer(0, ":memory:");

    protected string ConnectionString { get { return "Data Source=127.0.0.1," + Server.Port + ";User ID=sa;Password=sa"; } }

    protected TKASQLAdoNet Open(string tableName)
    {
        var component = new TKASQLAdoNet(null) { ConnectionString = ConnectionString, TableName = tableName };
        component.Active = true;
        return component;
    }

    protected DataRowCollection Rows(TKASQLAdoNet component) { return component.ADONETConnector.DataTable.Rows; }
}
