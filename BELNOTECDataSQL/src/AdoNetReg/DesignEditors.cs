/*
 * Provides two design-time property editors for TKASQLAdoNet. TTableNameEditor offers a sorted
 * drop-down built from the component's Tables list. TConnectionEditor opens a dialog through
 * PromptEditor to edit ConnectionString and marks the designer modified only when a non-empty
 * string comes back. Both editors look only at the first selected component and do nothing when it
 * is not a TKASQLAdoNet. Their static constructors force the AdoNetReg Unit initialization first.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Classes;
using Borland.Vcl.Design.DesignEditors;
using Borland.Vcl.Design.DesignIntf;
using Borland.Vcl.SysUtils;

namespace BELNOTEC.Data.SQL.AdoNetReg {
public partial class TTableNameEditor : Borland.Vcl.Design.DesignEditors.TStringProperty
{
	public override void GetValues(Borland.Vcl.Classes.TGetStrProc Proc)
	{
		System.Int32 i;
		Borland.Vcl.Classes.TStringList TempList;

		// When the first selected component is not a TKASQLAdoNet, the method returns before
		// calling Proc, so the drop-down stays empty.
		if ((this.GetComponent(0) is BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet) == false) return;

		BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet DS = (this.GetComponent(0) as BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet);
		// With no connection string set, Tables is never read and no values are offered.
		if (string.IsNullOrEmpty(DS.ConnectionString)) return;
		TempList = new Borland.Vcl.Classes.TStringList();
		try
		{
			// Iterates over a copy of Tables rather than the live list. The finally block frees
			// that copy even if Proc throws partway through.
			TempList.Assign(DS.Tables);
			for (i = 0; i < TempList.Count; ++i) Proc.Invoke(TempList.get_Strings(i));
		}
		finally
		{
			TempList.Free();
		}
	}

	public override Borland.Vcl.Design.DesignIntf.TPropertyAttributes GetAttributes()
	{
		// Keeps the base attributes and adds paValueList, so the designer uses the values from
		// GetValues, and paSortList, so they are sorted.
		return base.GetAttributes() | Borland.Vcl.Design.DesignIntf.TPropertyAttributes.paSortList | Borland.Vcl.Design.DesignIntf.TPropertyAttributes.paValueList;
	}

	static TTableNameEditor()
	{
		RuntimeHelpers.RunClassConstructor(typeof(BELNOTEC.Data.SQL.AdoNetReg.Unit).TypeHandle);
	}

	public TTableNameEditor([In] Borland.Vcl.Design.DesignIntf.IDesigner ADesigner, System.Int32 APropCount) : base(ADesigner, APropCount)
	{
	}
}

public partial class TConnectionEditor : Borland.Vcl.Design.DesignEditors.TStringProperty
{
	public override void Edit()
	{
		BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet DS;
		System.String S;

		if ((this.GetComponent(0) is BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet) == false) return;

		DS = (this.GetComponent(0) as BELNOTEC.Data.SQL.AdoNet.TKASQLAdoNet);
		S = DS.ConnectionString;
		try
		{
			S = DS.PromptEditor(S);
			// A null or empty result from PromptEditor leaves the existing ConnectionString in
			// place and skips Modified, so the designer sees no change.
			if (!string.IsNullOrEmpty(S)) {
				DS.ConnectionString = S;
				this.Modified();
			}
		}
		catch(System.Exception E)
		{
			// The IDE's application reports the error to the user.
			Borland.Vcl.Forms.Unit.Application.HandleException(E);
		}
	}

	public override Borland.Vcl.Design.DesignIntf.TPropertyAttributes GetAttributes()
	{
		// Returns only paDialog and drops the base attributes, so the property is edited through
		// Edit rather than a value list.
		return Borland.Vcl.Design.DesignIntf.TPropertyAttributes.paDialog;
	}

	static TConnectionEditor()
	{
		RuntimeHelpers.RunClassConstructor(typeof(BELNOTEC.Data.SQL.AdoNetReg.Unit).TypeHandle);
	}

	public TConnectionEditor([In] Borland.Vcl.Design.DesignIntf.IDesigner ADesigner, System.Int32 APropCount) : base(ADesigner, APropCount)
	{
	}
}
}  // namespace BELNOTEC.Data.SQL.AdoNetReg
