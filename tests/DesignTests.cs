/*
 * Checks the design-time side of TKASQLAdoNet: its palette registration and the property editors a
 * designer gets for TableName and ConnectionString. The constructor registers those editors before
 * each test. The nested Designer counts Modified calls, so a test can tell whether an edit was
 * reported. Each test inherits a fresh server from ServerTests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BELNOTEC.Data.SQL.AdoNet;
using Borland.Vcl.Design.DesignIntf;
using Xunit;

public class DesignTests : ServerTests
{
    class Designer : IDesigner
    {
        public int Modifications;
        public void Modified() { Modifications++; }
    }

    public DesignTests() { BELNOTEC.Data.SQL.AdoNetReg.Unit.Register(); }

    [Fact]
    public void RegisterPutsTheComponentOnItsPalettePage()
    {
        BELNOTEC.Data.SQL.AdoNet.Unit.Register();
        Assert.Contains(typeof(TKASQLAdoNet), Borland.Vcl.Classes.Unit.Palette["BELNOTEC Ado"]);
    }

    [Fact]
    public void TableNameEditorOffersTheTablesAsASortedListOnlyWithAConnectionString()
    {
        Server.Run("CREATE TABLE b (id INTEGER PRIMARY KEY); CREATE TABLE a (id INTEGER PRIMARY KEY)");
        var component = new TKASQLAdoNet(null);
        var editor = Borland.Vcl.Design.DesignIntf.Unit.GetPropertyEditor(new Designer(), component, "TableName");
        var values = new List<string>();
        // With no ConnectionString set, GetValues adds nothing. The same list then collects the
        // second call's names, so the expected order b, a is the order the server returns; sorting
        // is left to the paSortList attribute the editor reports.
        editor.GetValues(values.Add);
        Assert.Empty(values);
        component.ConnectionString = ConnectionString;
        editor.GetValues(values.Add);
        Assert.Equal(new[] { "b", "a" }, values);
        Assert.Equal(TPropertyAttributes.paSortList | TPropertyAttributes.paValueList, editor.GetAttributes());
    }

    [Fact]
    public void ConnectionEditorSetsTheAnswerWithoutItsProviderAndAnEmptyAnswerChangesNothing()
    {
        var component = new TKASQLAdoNet(null) { ConnectionString = "Data Source=old" };
        var designer = new Designer();
        var editor = Borland.Vcl.Design.DesignIntf.Unit.GetPropertyEditor(designer, component, "ConnectionString");
        // Edit reads its answer from standard input, so Console.SetIn supplies it. A bare newline
        // is the empty answer, which must keep the old string and report no modification.
        Console.SetIn(new StringReader("\n"));
        editor.Edit();
        Assert.Equal("Data Source=old", component.ConnectionString);
        Assert.Equal(0, designer.Modifications);
        Console.SetIn(new StringReader("Data Source=new;User ID=sa\n"));
        editor.Edit();
        Assert.Equal("Data Source=new;User ID=sa", component.ConnectionString);
        Assert.Equal(1, designer.Modifications);
    }
}
