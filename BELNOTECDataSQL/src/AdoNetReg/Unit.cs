/*
 * Registers the design-time editors for TKASQLAdoNet. TTableNameEditor is attached to its
 * TableName string property and TConnectionEditor to ConnectionString. The static constructor
 * initializes the Delphi, VCL, designer and AdoNet units before this one.
 */
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Vcl.Forms;
using Borland.Vcl.Classes;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignIntf;

namespace BELNOTEC.Data.SQL.AdoNetReg {
public class Unit   {

public static void Register()
{
	// The property name strings must match TKASQLAdoNet's property names exactly for the editor to
	// attach.
	Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertyEditor(typeof(System.String), typeof(BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet), "TableName", typeof(TTableNameEditor));
	Borland.Vcl.Design.DesignIntf.Unit.RegisterPropertyEditor(typeof(System.String), typeof(BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet), "ConnectionString", typeof(TConnectionEditor));
}

static Unit()
{
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignIntf.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Design.DesignEditors.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(BELNOTEC.Data.SQL.AdoNet.Unit).TypeHandle);
	Unit.__init();
}

  public static void __init()
  {
  }
}  // Unit
}  // namespace BELNOTEC.Data.SQL.AdoNetReg
