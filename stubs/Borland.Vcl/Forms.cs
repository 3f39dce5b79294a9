// Stand-in for Borland VCL.NET (no registry serves it): the units Borland.Vcl.Forms,
// Borland.Vcl.Controls and Borland.Vcl.DBGrids, handing on to Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Borland.Vcl.ADONETDb;
using Borland.Vcl.Classes;
using Borland.Vcl.Controls;
using Borland.Vcl.Db;

namespace Borland.Vcl.Forms
{
    /// <summary>Type of the unused third parameter of the form's second constructor.</summary>
    public struct __n5282dcb73b7e25acd120ba7d { }

    public class TForm : Form
    {
        /// <summary>Creates the form from the form file of its class.</summary>
        public TForm(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
            ReadForm();
        }

        public TForm(Component AOwner, int Dummy, __n5282dcb73b7e25acd120ba7d c)
        {
            TComponentHelper.Create(this, AOwner);
        }

        /// <summary>Reads the embedded .nfm whose first object is of this class: each object fills the
        /// form's field of its name, references to other components are set once the file is read,
        /// then each component's Loaded runs.</summary>
        void ReadForm()
        {
            Type type = GetType();
            foreach (string name in type.Assembly.GetManifestResourceNames().Where(n => n.EndsWith(".nfm")))
            {
                string[] lines = new StreamReader(type.Assembly.GetManifestResourceStream(name)).ReadToEnd().Split('\n').Select(l => l.Trim()).ToArray();
                if (!lines[0].EndsWith(": " + type.Name)) continue;
                var objects = new Stack<Component>();
                var loaded = new List<Component>();
                var references = new List<Action>();
                foreach (string line in lines.Where(l => l != ""))
                {
                    Match m = Regex.Match(line, @"^object (\w+): \w+$");
                    if (line == "end") objects.Pop();
                    else if (!m.Success) SetProperty(objects.Peek(), line, references);
                    else
                    {
                        Component component = this;
                        if (objects.Count > 0)
                        {
                            FieldInfo field = type.GetField(m.Groups[1].Value);
                            field.SetValue(this, component = (Component)Activator.CreateInstance(field.FieldType, this));
                        }
                        TComponentHelper.SetLoading(component);
                        loaded.Add(component);
                        objects.Push(component);
                    }
                }
                references.ForEach(r => r());
                foreach (Component component in loaded)
                {
                    MethodInfo own = component.GetType().GetMethod("Loaded", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
                    if (own != null) own.Invoke(component, null);
                    else TComponentHelper.Loaded(component);
                }
            }
        }

        /// <summary>Name = 'string', integer, True/False, an enum value or another component's name.</summary>
        void SetProperty(Component target, string line, List<Action> references)
        {
            Match m = Regex.Match(line, @"^(\w+) = (.*)$");
            string value = m.Groups[2].Value;
            PropertyInfo property = null;
            for (Type t = target.GetType(); property == null; t = t.BaseType)
                property = t.GetProperty(m.Groups[1].Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            int number;
            if (value.StartsWith("'")) property.SetValue(target, value.Substring(1, value.Length - 2).Replace("''", "'"));
            else if (int.TryParse(value, out number)) property.SetValue(target, number);
            else if (value == "True" || value == "False") property.SetValue(target, value == "True");
            else if (property.PropertyType.IsEnum) property.SetValue(target, Enum.Parse(property.PropertyType, value));
            else references.Add(() => property.SetValue(target, GetType().GetField(value).GetValue(this)));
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

    public delegate void TExceptionEvent(object Sender, Exception E);

    public class TApplication : Component
    {
        public Form MainForm;

        public event TExceptionEvent OnException;

        /// <summary>Takes an exception that no caller can take: OnException gets it, or else its message
        /// is shown once the current message is done, as the VCL's message loop does.</summary>
        public void HandleException(Exception E)
        {
            if (OnException != null) OnException(this, E);
            else if (MainForm != null) MainForm.BeginInvoke((Action)(() => MessageBox.Show(E.Message)));
            else Console.Error.WriteLine(E);
        }

        /// <summary>Windows Forms needs nothing prepared before the first form.</summary>
        public void Initialize() { }

        /// <summary>The first form created becomes the main form.</summary>
        public void CreateForm(TForm.__n5b1e0a34e8ae09a62a0eb5a3 InstanceClass, ref object Reference)
        {
            Reference = InstanceClass.__n44d8890f883820620ec58307(this);
            if (MainForm == null) MainForm = (Form)Reference;
        }

        /// <summary>Shows the main form and returns when it closes.</summary>
        public void Run() { System.Windows.Forms.Application.Run(MainForm); }
    }

    public class Unit
    {
        public static readonly TApplication Application = new TApplication();
    }
}

namespace Borland.Vcl.Controls
{
    public class Unit { }

    /// <summary>In the order of Windows Forms' DockStyle.</summary>
    public enum TAlign { alNone, alTop, alBottom, alLeft, alRight, alClient }
}

namespace Borland.Vcl.DBGrids
{
    public class Unit { }

    /// <summary>A grid on its owner form that shows the DataTable of its data source's connector.</summary>
    public class TDBGrid : DataGridView
    {
        TDataSource FDataSource;

        public TDBGrid(Component AOwner)
        {
            TComponentHelper.Create(this, AOwner);
            ((Control)AOwner).Controls.Add(this);
            AllowUserToAddRows = false;
        }

        public TAlign Align
        {
            get { return (TAlign)Dock; }
            set { Dock = (DockStyle)value; }
        }

        /// <summary>Follows each change of the data source's DataSet.</summary>
        public new TDataSource DataSource
        {
            get { return FDataSource; }
            set
            {
                if (FDataSource != null) FDataSource.DataSetChanged -= DataSetChanged;
                FDataSource = value;
                if (FDataSource != null) FDataSource.DataSetChanged += DataSetChanged;
                DataSetChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>Insert adds a row, as in the VCL grid; it reaches the table when the user leaves it.
        /// (The grid's own new row is off: on Mono it reaches the table empty, and then fails.)</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Insert && base.DataSource != null) ((CurrencyManager)BindingContext[base.DataSource]).AddNew();
            else base.OnKeyDown(e);
        }

        /// <summary>A shown grid rebinds once its current work is done: the data set may change while
        /// the grid commits a row (a failed post reloads the table).</summary>
        void DataSetChanged(object sender, EventArgs e)
        {
            Action rebind = () => base.DataSource = (FDataSource?.DataSet as TADONETConnector)?.DataTable;
            if (IsHandleCreated) BeginInvoke(rebind);
            else rebind();
        }
    }
}
