/*
 * Declares the callback type that receives a dataset together with an error message string.
 */
namespace BELNOTEC.Data.SQL.AdoNet
{
	using Borland.Delphi;
	using Borland.Vcl.Db;

	public delegate void TAdoNetDataSetNotifyEvent(TDataSet DataSet, string Err);
}
