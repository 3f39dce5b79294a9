/*
 * Declares the main form, which holds a data source, an ADO.NET data component and a grid as
 * public fields. It also declares a class reference that lets Application.CreateForm build the
 * form without naming its constructor. The static Unit.Form1 holds the instance that the entry
 * point stores after creation.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.ComponentModel;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
using Borland.Vcl.Windows;
using Borland.Vcl.Messages;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Variants;
using Borland.Vcl.Classes;
using Borland.Vcl.Graphics;
using Borland.Vcl.Controls;
using Borland.Vcl.Forms;
using Borland.Vcl.Dialogs;
using BELNOTEC.Data.SQL.AdoNet;
using Borland.Vcl.Db;
using Borland.Vcl.Grids;
using Borland.Vcl.DBGrids;

namespace DemoUnit1
{
    /// <summary>
    ///  Edit the data in the demo table by using TDBGrid
    /// </summary>
    public class TForm1 : TForm
    {
        public TDataSource DataSource1;
        public TKASQLAdoNet KASQLAdoNet1;
        public TDBGrid DBGrid1;

        public TForm1(Component AOwner) 
            : base(AOwner)
        {
        }

        public TForm1(Component AOwner, int Dummy = 0, __n5282dcb73b7e25acd120ba7d c = default(__n5282dcb73b7e25acd120ba7d)) 
            : base(AOwner, Dummy, c)
        {
        }

        /// <summary>
        ///  Class reference for TForm1, used to create the form through the application.
        /// </summary>
        [CLSCompliant(false)]
        [ComVisible(false)]
        public class TForm1Class : TForm.__n5b1e0a34e8ae09a62a0eb5a3
        {
            public static TForm1Class Instance;

            /// <summary>
            /// The static constructor fills Instance before the class is first used, so Demo can
            /// pass TForm1Class.Instance straight to CreateForm.
            /// </summary>
            static TForm1Class()
            {
                Instance = new TForm1Class();
            }

            public TForm1Class()
            {
                // The type handle ties this class reference to TForm1, so creation through it
                // yields a TForm1 and not a plain TForm.
                FInstanceTypeHandle = typeof(TForm1).TypeHandle;
                FClassParent = TForm.__n5b1e0a34e8ae09a62a0eb5a3.__nb235c1e93c71e7796b98d39c;
            }

            /// <summary>
            /// Each override returns a new TForm1 from the constructor with the same parameters, so
            /// creation through the class reference runs TForm1's own constructors.
            /// </summary>
            public override object __n44d8890f883820620ec58307(Component AOwner)
            {
                return new TForm1(AOwner);
            }

            public override object __n031d950c2947446590b0e203(Component AOwner, int Dummy = 0, __n5282dcb73b7e25acd120ba7d c = default(__n5282dcb73b7e25acd120ba7d))
            {
                return new TForm1(AOwner, Dummy, c);
            }
        }
    } // class TForm1

    public class Unit
    {
        /// <summary>
        /// Stays null until Demo assigns it after CreateForm.
        /// </summary>
        public static TForm1 Form1;
        public static void DemoUnit1()
        {
        }
    } // class Unit
} // namespace DemoUnit1
