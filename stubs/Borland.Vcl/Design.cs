// Stand-in for the IDE's designer (Borland.Vcl.Design.*), a host program that is not rebuilt:
// the registries and TStringProperty that the design-time package uses. The host (the IDE, here the
// example) implements IDesigner and asks GetPropertyEditor for a property's editor.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Borland.Vcl.Classes;
using Borland.Vcl.Design.DesignEditors;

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
        public static readonly List<(Type PropertyType, Type ComponentClass, string PropertyName, Type EditorClass)> PropertyEditors =
            new List<(Type, Type, string, Type)>();

        public static void RegisterPropertyEditor(Type PropertyType, Type ComponentClass, string PropertyName, Type EditorClass)
        {
            PropertyEditors.Add((PropertyType, ComponentClass, PropertyName, EditorClass));
        }

        /// <summary>The editor last registered for this property of the component, made with the
        /// designer and the component selected; null when none is registered.</summary>
        public static TStringProperty GetPropertyEditor(IDesigner Designer, Component Component, string PropertyName)
        {
            Type propertyType = Component.GetType().GetProperty(PropertyName).PropertyType;
            var found = PropertyEditors.LastOrDefault(e => e.PropertyName == PropertyName && e.PropertyType == propertyType && e.ComponentClass.IsInstanceOfType(Component));
            if (found.EditorClass == null) return null;
            var editor = (TStringProperty)Activator.CreateInstance(found.EditorClass, Designer, 1);
            editor.FComponents[0] = Component;
            return editor;
        }
    }
}

namespace Borland.Vcl.Design.DesignEditors
{
    using Borland.Vcl.Design.DesignIntf;

    public class Unit { }

    public class TStringProperty
    {
        readonly IDesigner FDesigner;
        internal readonly Component[] FComponents;

        public TStringProperty(IDesigner ADesigner, int APropCount)
        {
            FDesigner = ADesigner;
            FComponents = new Component[APropCount];
        }

        public Component GetComponent(int Index) { return FComponents[Index]; }

        /// <summary>Tells the designer that the property changed.</summary>
        public void Modified() { FDesigner.Modified(); }

        public virtual void GetValues(TGetStrProc Proc) { }

        public virtual TPropertyAttributes GetAttributes() { return 0; }

        public virtual void Edit() { }
    }
}
