/*
 * Runs the demo form end to end against an in-memory TdsServer loaded from demo.sql. The form is
 * created through the application and shown, and its grid is edited by setting cells and by
 * sending key presses. The component is then turned off and on again, so the final check reads
 * what the server kept rather than the grid's own rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DemoUnit1;
using SqlServer;
using Xunit;

public class DemoTests
{
    [Fact]
    public void MainFormShowsTheDemoTableAndSavesWhatTheGridChanges()
    {
        // The port that the form file's connection string names.
        var server = new TdsServer(14330, ":memory:");
        server.Run(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../Demo/demo.sql")));
        object form = null;
        Borland.Vcl.Forms.Unit.Application.CreateForm(TForm1.TForm1Class.Instance, ref form);
        var demo = (TForm1)form;
        demo.Show();
        Assert.True(demo.KASQLAdoNet1.Active);
        Assert.Equal("Bread", demo.DBGrid1[1, 1].Value);

        var grid = demo.DBGrid1;
        grid.CurrentCell = grid[1, 1];
        grid.CurrentCell.Value = "Butter";
        // OnKeyDown is protected on Control, so reflection calls it to simulate the Insert and
        // Delete keys without a focused window.
        Action<Keys> press = key => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(key) });
        press(Keys.Insert);
        grid[0, 3].Value = 4L;
        grid[1, 3].Value = "Dates";
        grid.CurrentCell = grid[1, 0];
        grid.Rows[0].Selected = true;
        press(Keys.Delete);
        demo.KASQLAdoNet1.Active = false;
        demo.KASQLAdoNet1.Active = true;
        // Row 0 (id 1) was deleted, row 1 was renamed to Butter, and id 4 was added, which leaves
        // ids 2, 3 and 4.
        Assert.Equal("2 Butter,3 Cheese,4 Dates,", string.Concat(demo.KASQLAdoNet1.ADONETConnector.DataTable.Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1] + ",")));
        demo.Close();
    }
}
