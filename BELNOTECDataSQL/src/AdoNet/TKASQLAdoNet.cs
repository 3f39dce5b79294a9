/*
 * Wraps one SQL Server table as an editable data set for VCL data-aware controls. Setting Active
 * to true opens a SqlConnection, builds the select text from the SQL template and TableName, lets
 * a SqlCommandBuilder derive insert, update and delete commands, fills a DataSet and hands its
 * table to the connector that DataSource is bound to. DoAfterPost and DoAfterDelete push pending
 * changes through the adapter, and a failed write reloads the table. Tables and PromptEditor work
 * apart from the active connection: one lists user tables, the other shows a connection dialog.
 */
namespace BELNOTEC.Data.SQL.AdoNet
{
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.ComponentModel;
	using System.Reflection;
	using System.Runtime.CompilerServices;

	using Borland.Vcl.Classes;
	using Borland.Vcl.Db;
    using Borland.Vcl.ADONETDb;
    using Borland.Delphi.System;


    public class TKASQLAdoNet : Component
    {
        /// <summary>
        /// Created in the constructor and not replaced by the shown code. It holds the filled table
        /// while Active, and DataSource binds to it in every state.
        /// </summary>
        internal TKAADONETConnector FADONETConnector;
        /// <summary>
        /// The connection, adapter, data set, command and command builder fields are null while
        /// inactive. SetActive creates them on activation and frees and nulls them on deactivation.
        /// </summary>
        internal SqlConnection FADONETSQLConnection;
        internal SqlDataAdapter FADONETSQLAdapter;
        internal DataSet FADONETSQLDataSet;
        internal SqlCommand FADONETSQLCommand;
        internal SqlCommandBuilder FADONETSQLCommandBuilder;
        internal string FConnectionString;
        internal string FTableName;
        /// <summary>
        /// One list, reused and refilled by each GetTables call, so callers holding it see the
        /// latest result.
        /// </summary>
        internal TStrings FTables;
        /// <summary>
        /// Select template. SetActive fills %s with the bracket-escaped TableName; the
        /// constructor's default is "SELECT * FROM [%s]".
        /// </summary>
        internal TStrings FSQL;
        internal TDataSource FDataSource;
        internal TAdoNetDataSetNotifyEvent FOnPostError;
        internal TAdoNetDataSetNotifyEvent FOnDeleteError;
        internal bool FActive;
        /// <summary>
        /// Set once Dispose has run, so a second Dispose does nothing.
        /// </summary>
        internal bool FDisposed;

        protected internal void SetADONETSQLAdapter(SqlDataAdapter Value)
        {
        }

        protected internal void SetADONETSQLConnection(SqlConnection Value)
        {
        }

        protected internal void SetADONETSQLDataSet(DataSet Value)
        {
        }

        protected internal void SetADONETConnector(TKAADONETConnector Value)
        {
        }

        protected internal void SetConnectionString(string Value)
        {
            FConnectionString = Value;

            // A new connection string closes any open activation so it is not left on the old
            // server. While the component is being streamed in, this is skipped, so the order in
            // which stored properties load cannot switch it off.
            if ((TComponentHelper.get_ComponentState(this) & TComponentState.csLoading) == 0) Active = false;
        }

        protected internal void SetDataSource(TDataSource Value)
        {
            // The free notification on the old source is dropped and one is registered on the new
            // one, so Notification can clear the field if that data source is destroyed.
            if (FDataSource != null) FDataSource.RemoveFreeNotification(this);
            FDataSource = Value;
            if (FDataSource != null) FDataSource.FreeNotification(this);
        }

        protected internal void SetTableName(string Value)
        {
            FTableName = Value;
        }

        protected internal void SetOnDeleteError(TAdoNetDataSetNotifyEvent Value)
        {
            FOnDeleteError = Value;
        }

        protected internal void SetOnPostError(TAdoNetDataSetNotifyEvent Value)
        {
            FOnPostError = Value;
        }

        protected internal void SetSQL(TStrings Value)
        {
            // Assign copies the lines into the list owned since the constructor. The component
            // keeps its own list, which Dispose frees.
            FSQL.Assign(Value);
        }

        /// <summary>
        /// Reads the table names over its own short-lived connection, whether or not the component
        /// is Active. With an empty connection string the list comes back empty.
        /// </summary>
        protected internal TStrings GetTables()
        {
            SqlConnection con = null;

            SqlDataAdapter a = null;
            DataSet s = null;

            FTables.Clear();

            if (!string.IsNullOrEmpty(FConnectionString))
            {
                try
                {
                    con = new SqlConnection(FConnectionString);
                    // Type 'U' rows of sysobjects are user tables; only rows whose status is above
                    // zero are listed.
                    a = new SqlDataAdapter("SELECT * FROM [sysobjects] WHERE ([type]='U') AND ([status] > 0)", con);
                    s = new DataSet();
                    // Errors from here on are ignored, and the list keeps whatever names were
                    // added before the failure.
                    a.Fill(s, "sysobjects");

                    for (int i = 0; i < s.Tables["sysobjects"].Rows.Count; i++)
                    {
                        FTables.Add(s.Tables["sysobjects"].Rows[i]["name"].ToString());
                    }

                    con.Close();

                }
                catch (Exception) { }

                if (s != null) TObjectHelper.Free(s);
                if (a != null) TObjectHelper.Free(a);
                if (con != null) TObjectHelper.Free(con);

            }



            // Returns the shared FTables instance, not a copy.
            return FTables;
        }

        protected internal void SetTables(TStrings Value)
        {

        }

        /// <summary>
        /// Activation checks its inputs before touching any state, so a missing ConnectionString or
        /// TableName throws with the component unchanged.
        /// </summary>
        protected internal void SetActive(bool Value)
        {
            if (Value)
            {
                if (string.IsNullOrEmpty(FConnectionString)) throw new Exception("ConnectionString property not set!");
                if (string.IsNullOrEmpty(FTableName)) throw new Exception("TableName property not set!");
            }

            object tempObject;

            // Activating again first closes and frees what the previous activation opened.
            if (Value && FActive) Active = false;

            // FActive is set before the work is done; if any step throws, the catch below turns
            // the component off again, so Active never reads true without a loaded table.
            FActive = Value;

            if (FActive)
            {
                try
                {
                    // The data source is detached while the connector is rebuilt so bound controls do
                    // not read a half-filled table, and is reattached once Fill succeeds.
                    if (FDataSource != null) FDataSource.DataSet = null;
                    FADONETSQLConnection = new SqlConnection();
                    FADONETSQLAdapter = new SqlDataAdapter();
                    // The builder is tied to the adapter before SelectCommand exists. The
                    // Get*Command calls below must therefore come after SelectCommand is assigned,
                    // because the builder derives them from it.
                    FADONETSQLCommandBuilder = new SqlCommandBuilder(ADONETSQLAdapter);
                
                    FADONETSQLDataSet = new DataSet();

                    FADONETSQLConnection.ConnectionString = ConnectionString;
                    FADONETSQLConnection.Open();

                    // Doubling "]" keeps the name inside the brackets: a table named a]b gives
                    // "[a]]b]" from the default template.
                    FADONETSQLCommand = new SqlCommand(Borland.Vcl.SysUtils.Unit.Format(FSQL.Text, new object[] { FTableName.Replace("]", "]]") }), ADONETSQLConnection);

                    FADONETSQLAdapter.SelectCommand = FADONETSQLCommand;
                    FADONETSQLAdapter.DeleteCommand = FADONETSQLCommandBuilder.GetDeleteCommand();
                    FADONETSQLAdapter.InsertCommand = FADONETSQLCommandBuilder.GetInsertCommand();
                    FADONETSQLAdapter.UpdateCommand = FADONETSQLCommandBuilder.GetUpdateCommand();
                    // Fill names the table after FTableName, which is how the next line finds it
                    // in the DataSet.
                    FADONETSQLAdapter.Fill(FADONETSQLDataSet, FTableName);
                    FADONETConnector.DataTable = FADONETSQLDataSet.Tables[FTableName];
                    FADONETConnector.Active = true;
                    if (FDataSource != null) FDataSource.DataSet = FADONETConnector;
                }
                catch
                {
                    // A failed step (no key column to derive the commands from, a server that
                    // refuses, ...) must not leave the connection open: everything is freed, and
                    // the data source points at the inactive connector again.
                    Active = false;
                    if (FDataSource != null) FDataSource.DataSet = FADONETConnector;
                    throw;
                }
            }
            else
            {
                // Runs for a deactivation before any activation too; the connector always exists,
                // and each freed field is null-checked first.
                FADONETConnector.Active = false;
                if (FADONETSQLConnection != null) FADONETSQLConnection.Close();
                if (ADONETSQLDataSet != null)
                {
                    // FreeAndNil takes an object by reference, so each field goes through
                    // tempObject and is written back as null. A later deactivation then skips it.
                    tempObject = FADONETSQLDataSet; Borland.Vcl.SysUtils.Unit.FreeAndNil(ref tempObject); FADONETSQLDataSet = (DataSet)tempObject;
                }
                if (FADONETSQLCommandBuilder != null)
                {
                    tempObject = FADONETSQLCommandBuilder; Borland.Vcl.SysUtils.Unit.FreeAndNil(ref tempObject); FADONETSQLCommandBuilder = (SqlCommandBuilder)tempObject;
                }
                if (FADONETSQLCommand != null)
                {
                    tempObject = FADONETSQLCommand; Borland.Vcl.SysUtils.Unit.FreeAndNil(ref tempObject); FADONETSQLCommand = (SqlCommand)tempObject;
                }
                if (ADONETSQLAdapter != null)
                {
                    tempObject = FADONETSQLAdapter; Borland.Vcl.SysUtils.Unit.FreeAndNil(ref tempObject); FADONETSQLAdapter = (SqlDataAdapter)tempObject;
                }
                if (ADONETSQLConnection != null)
                {
                    tempObject = FADONETSQLConnection; Borland.Vcl.SysUtils.Unit.FreeAndNil(ref tempObject); FADONETSQLConnection = (SqlConnection)tempObject;
                }

            }
        }

        /// <summary>
        /// Flags for the late-bound member calls on the COM objects in PromptEditor.
        /// </summary>
        private const BindingFlags InvokeSetFlags = BindingFlags.SetProperty;
        private const BindingFlags InvokeMethodFlags = BindingFlags.InvokeMethod;
        private const BindingFlags InvokeGetFlags = BindingFlags.GetProperty;

        /// <summary>
        /// Writes the connector's pending changes to the server with the adapter's
        /// builder-generated commands.
        /// </summary>
        protected internal void DoAfterPost(TDataSet DataSet)
        {
            try
            {
                FADONETConnector.ApplyUpdates(FADONETSQLAdapter);
            }
            catch (Exception E)
            {
                // Active=false then true closes and reloads everything, discarding the pending
                // change and showing the server's current rows.
                Active = false;
                Active = true;

                // With a handler, the error is reported only by message and not rethrown. Without
                // one, the original exception is rethrown after the reload.
                if (FOnPostError != null)
                    FOnPostError(DataSet, E.Message);
                else
                    throw;
            }
        }

        /// <summary>
        /// Same write-then-reload pattern as DoAfterPost, reporting through OnDeleteError.
        /// </summary>
        protected internal void DoAfterDelete(TDataSet DataSet)
        {
            try
            {
                FADONETConnector.ApplyUpdates(FADONETSQLAdapter);
            }
            catch (Exception E)
            {
                Active = false;
                Active = true;

                if (FOnDeleteError != null)
                    FOnDeleteError(DataSet, E.Message);
                else
                    throw;
            }
        }

        /// <summary>
        /// Once streaming ends, the data source is cleared and set back to the connector so bound
        /// controls pick up the binding after all properties are loaded.
        /// </summary>
        protected internal virtual void Loaded() { TComponentHelper.Loaded(this);

            if (FDataSource != null)
            {
                FDataSource.DataSet = null;
                FDataSource.DataSet = FADONETConnector;
            }
        }

        protected internal virtual void Notification(Component AComponent, TOperation Operation)
        {
            TComponentHelper.Notification(this, AComponent, Operation);

            // Pairs with FreeNotification in SetDataSource. When that data source is destroyed,
            // the field is cleared instead of pointing at a freed component.
            if (Operation == TOperation.opRemove && object.Equals(AComponent, FDataSource))
                FDataSource = null;
        }
        public TKASQLAdoNet(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
            FADONETConnector = new TKAADONETConnector(this);
            // The back-reference lets the connector reach this component.
            FADONETConnector.FKASQLAdoNet = this;
            FSQL = new TStringList();
            FTables = new TStringList();
            FSQL.Add("SELECT * FROM [%s]");
            FADONETSQLDataSet = null;
            FADONETSQLConnection = null;
            FADONETSQLAdapter = null;
            FADONETSQLCommand = null;
            FADONETSQLCommandBuilder = null;
        }

        public new virtual void Dispose()
        {
            if (!FDisposed)
            {
                // Deactivating first closes the connection and frees the ADO.NET objects before
                // the string lists and the base component go.
                Active = false;
                FTables.Free();
                FSQL.Free();
                base.Dispose();

                FDisposed = true;
            }
        }

        /// <summary>
        /// Shows a data-link dialog for a SQL Server connection string and returns the edited
        /// string, or "" if nothing was accepted.
        /// </summary>
        public string PromptEditor(string ConnectStr)
        {
			int Hr;
			string lReturn;
			object S = null;
			object DL = null;
			object Conn = null;
            object[] Params = new object[1];
            
            lReturn = "";

            // The dialog works on OLE DB strings, so a provider part is added here and removed
            // again before returning.
            ConnectStr = "Provider=SQLOLEDB;" + ConnectStr;


            Hr = Borland.Vcl.ActiveX.Unit.CoCreateInstance(Unit.Class_DataLinks, null, 7, Unit.IID_DataSourceLocator, out DL);
            Borland.Vcl.ComObj.Unit.OleCheck(Hr);
            if (DL != null)
                if (ConnectStr == "")
                {
                    S = DL.GetType().InvokeMember("PromptNew", InvokeMethodFlags, null, DL, null);
                    try
                    {
                        if (S != null)
                            lReturn = S.GetType().InvokeMember("ConnectionString", InvokeGetFlags, null, S, null).ToString();
                        else
                            lReturn = "";
                    }
                    catch (Exception) { }
                }
                else
                {
                    Hr = Borland.Vcl.ActiveX.Unit.CoCreateInstance(Unit.Class_Connection, null, 7, Unit.IID_Connection, out Conn);
                    Borland.Vcl.ComObj.Unit.OleCheck(Hr);
                    Params[0] = ConnectStr;
                    Conn.GetType().InvokeMember("ConnectionString", InvokeSetFlags, null, Conn, Params);

                    Params[0] = Conn;
                    // PromptEdit edits the connection object in place; its ConnectionString is
                    // read back only if the dialog returns true.
                    if ((bool)DL.GetType().InvokeMember("PromptEdit", InvokeMethodFlags, null, DL, Params))
                        lReturn = Conn.GetType().InvokeMember("ConnectionString", InvokeGetFlags, null, Conn, null).ToString();
                }

            // Drops everything up to and including the first ';'. For example,
            // "Provider=SQLOLEDB.1;Data Source=x" becomes "Data Source=x".
            if (lReturn != "") lReturn = lReturn.Remove(0, lReturn.IndexOf(';') + 1);

            Conn = null;
            DL = null;

            return (lReturn);


        }

        [Browsable(false)]
        public TKAADONETConnector ADONETConnector
        {
            get { return FADONETConnector; }
            set { SetADONETConnector(value); }
        }

        [Browsable(false)]
        public SqlConnection ADONETSQLConnection
        {
            get { return FADONETSQLConnection; }
            set { SetADONETSQLConnection(value); }
        }

        [Browsable(false)]
        public SqlDataAdapter ADONETSQLAdapter
        {
            get { return FADONETSQLAdapter; }
            set { SetADONETSQLAdapter(value); }
        }

        [Browsable(false)]
        public DataSet ADONETSQLDataSet
        {
            get { return FADONETSQLDataSet; }
            set { SetADONETSQLDataSet(value); }
        }

        [Browsable(true)]
        public string ConnectionString
        {
            get { return FConnectionString; }
            set { SetConnectionString(value); }
        }

        [Browsable(true)]
        public string TableName
        {
            get { return FTableName; }
            set { SetTableName(value); }
        }

        [Browsable(true)]
        public TStrings Tables
        {
            // Each read runs GetTables and queries the server again.
            get { return GetTables(); }
            set { SetTables(value); }
        }

        [Browsable(true)]
        public TStrings SQL
        {
            get { return FSQL; }
            set { SetSQL(value); }
        }

        [Browsable(true)]
        public TDataSource DataSource
        {
            get { return FDataSource; }
            set { SetDataSource(value); }
        }

        public event TAdoNetDataSetNotifyEvent OnPostError
        {
            // A handler is stored, not combined, so adding a second handler replaces the first.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { SetOnPostError(value); }
            // Removal clears the handler only when it is the one currently stored.
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (FOnPostError == value) SetOnPostError(null); }
        }

        public event TAdoNetDataSetNotifyEvent OnDeleteError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { SetOnDeleteError(value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { if (FOnDeleteError == value) SetOnDeleteError(null); }
        }

        /// <summary>
        /// Reading returns the flag. Writing true rebuilds and reloads everything, even when
        /// already active; writing false closes and frees.
        /// </summary>
        [Browsable(true)]
        public bool Active
        {
            get { return FActive; }
            set { SetActive(value); }
        }
    }
}
