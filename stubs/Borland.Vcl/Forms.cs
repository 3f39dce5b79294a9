// Stand-in for Borland VCL.NET (no registry serves it): the units Borland.Vcl.Forms,
// Borland.Vcl.Controls and Borland.Vcl.DBGrids, handing on to Windows Forms.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Borland.Vcl.Classes;
using Borland.Vcl.Db;

namespace Borland.Vcl.Forms
{
    /// <summary>Type of the unused third parameter of the form's second constructor.</summary>
    public struct __n5282dcb73b7e25acd120ba7d { }

    public class TForm : Form
    {
        public TForm(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
        }

        public TForm(Component AOwner, int Dummy, __n5282dcb73b7e25acd120ba7d c)
        {
            TComponentHelper.Create(this, AOwner);
        }

        /// <summary>The class reference of TForm: it creates forms of its class.</summary>
        public class __n5b1e0a34e8ae09a62a0eb5a3
        {
            public static __n5b1e0a34e8ae09a62a0eb5a3 __nb235c1e93c71e7796b98d39c = new __n5b1e0a34e8ae09a62a0eb5a3();
            protected RuntimeTypeHandle FInstanceTypeHandle = typeof(TForm).TypeHandle;
            protected __n5b1e0a34e8ae09a62a0eb5a3 FClassParent;

            public virtual object __n44d8890f883820620ec58307(Component AOwner) { return new TForm(AOwner); }

            public virtual object __n031d950c2947446590b0e203(Component AOwner, int Dummy = 0, __n5282dcb73b7e25acd120ba7d c = default(__n5282dcb73b7e25acd120ba7d))
            {
                return new TForm(AOwner, Dummy, c);
            }
        }
    }

    public class TApplication : Component
    {
        public void Initialize() { }

        public void CreateForm(TForm.__n5b1e0a34e8ae09a62a0eb5a3 InstanceClass, ref object Reference) { }

        public void Run() { }
    }

    public class Unit
    {
        public static readonly TApplication Application = new TApplication();
    }
}

namespace Borland.Vcl.Controls { public class Unit { } }

namespace Borland.Vcl.DBGrids
{
    public class Unit { }

    public class TDBGrid : DataGridView { }
}
