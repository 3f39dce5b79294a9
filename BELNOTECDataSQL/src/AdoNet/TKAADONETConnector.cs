/*
 * Subclasses the ADO.NET connector so that, after the base post or delete handling has run, each
 * event is forwarded to the TKASQLAdoNet held in FKASQLAdoNet. The static constructor forces the
 * AdoNet Unit initialization first.
 */
namespace BELNOTEC.Data.SQL.AdoNet {
public partial class TKAADONETConnector : Borland.Vcl.ADONETDb.TADONETConnector
{
  internal TKASQLAdoNet FKASQLAdoNet;

  protected internal override void DoAfterPost()
  {
    base.DoAfterPost();
    // FKASQLAdoNet must be assigned before any post or delete, or this call fails. It passes the
    // connector stored on FKASQLAdoNet, not this instance directly.
    FKASQLAdoNet.DoAfterPost(FKASQLAdoNet.FADONETConnector);
  }

  protected internal override void DoAfterDelete()
  {
    base.DoAfterDelete();
    FKASQLAdoNet.DoAfterDelete(FKASQLAdoNet.FADONETConnector);
  }

  static TKAADONETConnector()
  {
    System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BELNOTEC.Data.SQL.AdoNet.Unit).TypeHandle);
  }

  public TKAADONETConnector(System.ComponentModel.Component AOwner) : base(AOwner)
  {
  }

}  // class TKAADONETConnector
}  // namespace BELNOTEC.Data.SQL.AdoNet
