/*
 * Checks that edits to the rows of an open TKASQLAdoNet are written to the server as they happen,
 * and how server errors are handled. Each test starts from a demo table with two rows. ServerRows
 * opens a second component to read back what the server actually holds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Xunit;

public class SaveTests : ServerTests
{
    public SaveTests() { Server.Run("CREATE TABLE demo (id INTEGER PRIMARY KEY, name TEXT, price REAL); INSERT INTO demo VALUES (1, 'one', 1.5), (2, 'two', NULL)"); }

    string ServerRows() { return string.Join(";", Rows(Open("demo")).Cast<DataRow>().Select(r => r["id"] + "=" + r["name"] + "/" + r["price"])); }

    [Fact]
    public void AddedChangedAndDeletedRowsReachTheServer()
    {
        var component = Open("demo");
        Rows(component).Add(3L, "three", 3.25);
        Rows(component)[0]["name"] = "uno";
        Rows(component)[1].Delete();
        Assert.Equal("1=uno/1.5;3=three/3.25", ServerRows());
    }

    [Fact]
    public void ServerErrorReloadsTheTableAndReportsIt()
    {
        var component = Open("demo");
        string error = null;
        component.OnPostError += (dataSet, message) => error = message;
        // Id 1 already exists, so the insert breaks the primary key; the handler receives the
        // server's message and the table reloads to its two rows.
        Rows(component).Add(1L, "duplicate", null);
        Assert.Contains("UNIQUE", error);
        Assert.Equal(2, Rows(component).Count);

        component.OnDeleteError += (dataSet, message) => error = message;
        // Deleting row 2 directly on the server makes the component's own delete affect no rows,
        // which surfaces as a concurrency violation.
        Server.Run("DELETE FROM demo WHERE id = 2");
        Rows(component)[1].Delete();
        Assert.Contains("Concurrency violation", error);
        Assert.Equal(1, Rows(component).Count);

        Exception raised = null;
        Borland.Vcl.Forms.Unit.Application.OnException += (sender, e) => raised = e;
        // This fresh component has no error handler, so the SqlException goes to
        // Application.OnException instead.
        Rows(Open("demo")).Add(1L, "duplicate", null);
        Assert.IsType<SqlException>(raised);
        Assert.Equal("1=one/1.5", ServerRows());
    }
}
