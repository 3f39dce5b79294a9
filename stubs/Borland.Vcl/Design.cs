// Stand-in for the IDE's designer (Borland.Vcl.Design.*), a host program that is not rebuilt:
// the registries and TStringProperty that the design-time package uses.
using System;
using System.ComponentModel;
using Borland.Vcl.Classes;

namespace Borland.Vcl.Design.DesignIntf
{
    [Flags]
    public enum TPropertyAttributes { paValueList = 1, paSortList = 2, paDialog = 4 }

    public interface IDesigner
    {
        void Modified();
    }

    public class Unit
    {
        public static void RegisterPropertyEditor(Type PropertyType, Type ComponentClass, string PropertyName, Type EditorClass) { }
    }
}

namespace Borland.Vcl.Design.DesignEditors
{
    using Borland.Vcl.Design.DesignIntf;

    public class Unit { }

    public class TStringProperty
    {
        public TStringProperty(IDesigner ADesigner, int APropCount) { }

        public Component GetComponent(int Index) { return null; }

        public void Modified() { }

        public virtual void GetValues(TGetStrProc Proc) { }

        public virtual TPropertyAttributes GetAttributes() { return 0; }

        public virtual void Edit() { }
    }
}
