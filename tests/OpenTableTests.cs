/*
 * Exercises opening and closing TKASQLAdoNet against the test server. Setting Active builds the
 * query from the SQL pattern and TableName, fills ADONETConnector and points DataSource at it, and
 * clearing Active drops the connection. The tests also check that reopening or a failed open
 * leaves no earlier connection open, that Tables lists the server's tables or is empty when none
 * can be read, and which messages are raised when ConnectionString or TableName is missing.
 */
using System;
using BELNOTEC.Data.SQL.AdoNet;
using Borland.Vcl.Db;
using Xunit;

public class OpenTableTests : ServerTests
{
    [Fact]
    public void ActiveLoadsTheTableThroughTheSqlPatternAndHandsTheConnectorOn()
    {
        // The command builder refuses a base table whose name holds ']', so a]b is a view over one.
        Server.Run("CREATE TABLE t (id INTEGER PRIMARY KEY, name TEXT); INSERT INTO t VALUES (1, 'one'), (2, 'two'); CREATE VIEW [a]]b] AS SELECT * FROM t");
        var component = new TKASQLAdoNet(null) { ConnectionString = ConnectionString, TableName = "a]b", DataSource = new TDataSource(null) };
        component.SQL.Clear();
        // The pattern puts TableName inside brackets, so loading the view named a]b through it
        // shows that the name reaches the server intact. WHERE id > 1 leaves only row 2, named
        // two.
        component.SQL.Add("SELECT * FROM [%s] WHERE id > 1");
        component.Active = true;
        Assert.Equal("two", Rows(component)[0]["name"]);
        Assert.Equal(1, Rows(component).Count);
        Assert.Same(component.ADONETConnector, component.DataSource.DataSet);
        component.Active = false;
        Assert.Null(component.ADONETSQLConnection);
        Assert.False(component.ADONETConnector.Active);
    }

    [Fact]
    public void ActiveAgainOrFailingLeavesNoConnectionOpen()
    {
        Server.Run("CREATE TABLE t1 (id INTEGER PRIMARY KEY); CREATE TABLE t2 (id INTEGER PRIMARY KEY); CREATE TABLE nokey (name TEXT)");
        var component = Open("t1");
        var first = component.ADONETSQLConnection;
        component.TableName = "t2";
        // Setting Active again while the component is open must close the first connection before
        // opening the next, which is why the old one reports Closed.
        component.Active = true;
        Assert.Equal(System.Data.ConnectionState.Closed, first.State);
        Assert.Equal("t2", component.ADONETConnector.DataTable.TableName);
        component.DataSource = new TDataSource(null);
        component.TableName = "nokey";
        // nokey has no primary key, and opening it throws. Afterwards the component must be
        // inactive and hold no connection, and the new data source must still point at the
        // connector.
        Assert.ThrowsAny<InvalidOperationException>(() => component.Active = true);
        Assert.False(component.Active);
        Assert.Null(component.ADONETSQLConnection);
        Assert.Same(component.ADONETConnector, component.DataSource.DataSet);
    }

    [Fact]
    public void TablesListsTheUserTablesOrNothing()
    {
        Server.Run("CREATE TABLE t1 (id INTEGER PRIMARY KEY); CREATE TABLE t2 (id INTEGER PRIMARY KEY)");
        var component = new TKASQLAdoNet(null);
        Assert.Equal(0, component.Tables.Count);
        component.ConnectionString = ConnectionString;
        Assert.Equal("t1\nt2\n", component.Tables.Text.Replace("\r", ""));
        // An unreachable address with a 2-second connect timeout makes Tables come back empty
        // instead of raising an error, and keeps the test short.
        component.ConnectionString = "Data Source=127.0.0.1,1;Connect Timeout=2";
        Assert.Equal(0, component.Tables.Count);
    }

    [Fact]
    public void ActiveWithoutConnectionStringOrTableNameRaises()
    {
        var table = new TKASQLAdoNet(null);
        Assert.Equal("ConnectionString property not set!", Assert.Throws<Exception>(() => table.Active = true).Message);
        // Any ConnectionString that has been set gets past the first check, so the next missing
        // piece, TableName, is the one reported.
        table.ConnectionString = "Data Source=127.0.0.1";
        Assert.Equal("TableName property not set!", Assert.Throws<Exception>(() => table.Active = true).Message);
        Assert.False(table.Active);
    }
}
