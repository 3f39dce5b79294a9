// The IDE's part, no more: registers both packages, drops a TKASQLAdoNet with the connection string
// given on the command line, and runs its TableName and ConnectionString editors.
using System;
using System.Collections.Generic;
using System.Linq;
using BELNOTEC.Data.SQL.AdoNet;
using Borland.Vcl.Design.DesignIntf;

class Example : IDesigner
{
    /// <summary>
    /// Editors call this through TStringProperty.Modified when they change a property, so each such
    /// change is printed on the console.
    /// </summary>
    public void Modified() { Console.WriteLine("Designer: modified"); }

    static void Main(string[] args)
    {
        // These calls fill the palette and property-editor registries that the two loops print and
        // that GetPropertyEditor searches; GetPropertyEditor returns null when nothing matches.
        BELNOTEC.Data.SQL.AdoNet.Unit.Register();
        BELNOTEC.Data.SQL.AdoNetReg.Unit.Register();
        foreach (var page in Borland.Vcl.Classes.Unit.Palette)
            Console.WriteLine("Palette page \"" + page.Key + "\": " + string.Join(", ", page.Value.Select(t => t.Name)));
        foreach (var e in Borland.Vcl.Design.DesignIntf.Unit.PropertyEditors)
            Console.WriteLine("Editor " + e.EditorClass.Name + " for " + e.ComponentClass.Name + "." + e.PropertyName);

        // With no command-line argument, the connection string starts as null.
        var component = new TKASQLAdoNet(null) { ConnectionString = args.FirstOrDefault() };
        var designer = new Example();
        var tableName = Borland.Vcl.Design.DesignIntf.Unit.GetPropertyEditor(designer, component, "TableName");
        Console.WriteLine("TableName drop-down (" + tableName.GetAttributes() + "):");
        var names = new List<string>();
        tableName.GetValues(names.Add);
        // The editor hands over names in its own order. Sorting is the host's job and happens only
        // when paSortList is set, with ordinal comparison so that culture cannot change the order.
        if (tableName.GetAttributes().HasFlag(TPropertyAttributes.paSortList)) names.Sort(StringComparer.Ordinal);
        names.ForEach(name => Console.WriteLine("  " + name));
        Borland.Vcl.Design.DesignIntf.Unit.GetPropertyEditor(designer, component, "ConnectionString").Edit();
        Console.WriteLine("ConnectionString = " + component.ConnectionString);
    }
}
