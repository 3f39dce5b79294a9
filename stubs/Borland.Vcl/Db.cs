// Stand-in for Borland VCL.NET (no registry serves it): the units Borland.Vcl.Db and
// Borland.Vcl.ADONETDb with the members this project calls.
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using Borland.Vcl.Classes;

namespace Borland.Vcl.Db
{
    public class Unit { }

    public class TDataSet : Component
    {
        public TDataSet(Component AOwner) { TComponentHelper.Create(this, AOwner); }

        public virtual bool Active { get; set; }

        protected internal virtual void DoAfterPost() { }

        protected internal virtual void DoAfterDelete() { }
    }

    public class TDataSource : Component
    {
        TDataSet FDataSet;

        /// <summary>Raised each time DataSet is set, so linked controls follow it.</summary>
        internal event EventHandler DataSetChanged;

        public TDataSource(Component AOwner) { TComponentHelper.Create(this, AOwner); }

        public TDataSet DataSet
        {
            get { return FDataSet; }
            set { FDataSet = value; DataSetChanged?.Invoke(this, EventArgs.Empty); }
        }
    }
}

namespace Borland.Vcl.ADONETDb
{
    using Borland.Vcl.Db;

    public class Unit { }

    /// <summary>A data set over an ADO.NET DataTable: while active, a row added or changed in the
    /// table is posted (DoAfterPost) and a row deleted runs DoAfterDelete.</summary>
    public class TADONETConnector : TDataSet
    {
        public TADONETConnector(Component AOwner) : base(AOwner) { }

        public DataTable DataTable { get; set; }

        public override bool Active
        {
            get { return base.Active; }
            set
            {
                if (DataTable != null)
                {
                    DataTable.RowChanged -= RowChanged;
                    DataTable.RowDeleted -= RowDeleted;
                    if (value)
                    {
                        DataTable.RowChanged += RowChanged;
                        DataTable.RowDeleted += RowDeleted;
                    }
                }
                base.Active = value;
            }
        }

        void RowChanged(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change) Raise(DoAfterPost);
        }

        void RowDeleted(object sender, DataRowChangeEventArgs e) { Raise(DoAfterDelete); }

        /// <summary>The DataTable ignores what its event handlers throw, so an error goes to the
        /// application instead, as an unhandled exception of a VCL program does.</summary>
        static void Raise(Action post)
        {
            try { post(); }
            catch (Exception e) { Borland.Vcl.Forms.Unit.Application.HandleException(e); }
        }

        public void ApplyUpdates(DbDataAdapter Adapter) { Adapter.Update(DataTable); }
    }
}
