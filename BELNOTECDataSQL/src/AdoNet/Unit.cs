/*
 * Sets up the AdoNet namespace at the unit level. The static constructor fills four GUID fields
 * and then forces the class constructors of every library unit this code relies on. Register adds
 * TKASQLAdoNet to a designer palette page. TKAADONETConnector triggers this static constructor
 * from its own, so the setup has run before any connector is used.
 */
using System;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.SysUtils;
using Borland.Vcl.Classes;
using Borland.Vcl.Db;

namespace BELNOTEC.Data.SQL.AdoNet {
public class Unit   {
/// <summary>
/// These four GUIDs are assigned only in the static constructor below. They hold their values once
/// any member of Unit has been touched.
/// </summary>
internal static System.Guid Class_DataLinks;
internal static System.Guid IID_DataSourceLocator;
internal static System.Guid Class_Connection;
internal static System.Guid IID_Connection;

/// <summary>
/// Registers exactly one component type, TKASQLAdoNet, on a single palette page.
/// </summary>
public static void Register()
{
	// Adds the component to the designer palette page named "BELNOTEC Ado".
	Borland.Vcl.Classes.Unit.RegisterComponents(
		"BELNOTEC Ado",
		new System.Type[]{ typeof(BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet) });
}

static Unit()
{
	Class_DataLinks = new Guid("{2206CDB2-19C1-11D1-89E0-00C04FD7A829}");
	IID_DataSourceLocator = new Guid("{2206CCB2-19C1-11D1-89E0-00C04FD7A829}");
	Class_Connection = new Guid("{00000514-0000-0010-8000-00AA006D2EA4}");
	IID_Connection = new Guid("{00000550-0000-0010-8000-00AA006D2EA4}");
	// Running these class constructors explicitly makes sure the listed units have been
	// initialized before this one finishes, whichever type is touched first.
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.System.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.SysUtils.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Classes.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Db.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ADONETDb.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Variants.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ActiveX.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.ComObj.Unit).TypeHandle);
	RuntimeHelpers.RunClassConstructor(typeof(Borland.Vcl.Windows.Unit).TypeHandle);
	// This call runs last, after all the dependency units above are initialized. Its body is
	// empty.
	Unit.__init();
}

  public static void __init()
  {
  }
}  // Unit
}  // namespace BELNOTEC.Data.SQL.AdoNet
