/*
 * Starts the VCL application. It initializes Application, creates the main TForm1 through its
 * class reference, and stores the result in DemoUnit1.Unit.Form1. Run then enters the message
 * loop.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Vcl;
using Borland.Vcl.Windows;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Forms;
using DemoUnit1;

namespace Demo
{
    /// <summary>  
    /// Program entry point. Represents the main unit of the program.
    /// </summary>
    public class Unit
    {
        [STAThread]
        static void Main() { Demo(); }

        [STAThread]
        public static void Demo()
        {
            Borland.Vcl.Forms.Unit.Application.Initialize();
            object form = DemoUnit1.Unit.Form1;
            Borland.Vcl.Forms.Unit.Application.CreateForm(TForm1.TForm1Class.Instance, ref form);
            // The as cast leaves Form1 null if CreateForm returns anything other than a TForm1.
            DemoUnit1.Unit.Form1 = form as TForm1;
            Borland.Vcl.Forms.Unit.Application.Run();
        }
    } // class Unit
} // namespace Demo
