// Stand-in for Borland VCL.NET (no registry serves it) and for COM, which does not exist here:
// the units Borland.Vcl.ActiveX and Borland.Vcl.ComObj with the members this project calls. The two
// classes registered here stand in for the OLE DB Data Links dialog, which asks on the console, and
// the ADO Connection it edits.
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Borland.Vcl.ActiveX
{
    public class Unit
    {
        static readonly Guid Class_DataLinks = new Guid("{2206CDB2-19C1-11D1-89E0-00C04FD7A829}");
        static readonly Guid Class_Connection = new Guid("{00000514-0000-0010-8000-00AA006D2EA4}");

        /// <summary>Any other class gives REGDB_E_CLASSNOTREG.</summary>
        public static int CoCreateInstance(Guid clsid, object unkOuter, int dwClsContext, Guid iid, out object pv)
        {
            pv = clsid == Class_DataLinks ? new TDataLinks() : clsid == Class_Connection ? (object)new TConnection() : null;
            return pv == null ? unchecked((int)0x80040154) : 0;
        }
    }

    public class TConnection
    {
        public string ConnectionString { get; set; }
    }

    public class TDataLinks
    {
        /// <summary>Shows the connection string without its provider part and reads the new one;
        /// an empty line or the end of input cancels.</summary>
        public bool PromptEdit(TConnection Connection)
        {
            string provider = Regex.Match(Connection.ConnectionString, "^Provider=[^;]*;").Value;
            Console.WriteLine("Data Link: " + Connection.ConnectionString.Substring(provider.Length));
            string answer = Ask();
            if (answer == null) return false;
            Connection.ConnectionString = provider + answer;
            return true;
        }

        public TConnection PromptNew()
        {
            string answer = Ask();
            return answer == null ? null : new TConnection { ConnectionString = answer };
        }

        static string Ask()
        {
            Console.Write("New connection string (empty: cancel): ");
            string answer = Console.ReadLine();
            return string.IsNullOrEmpty(answer) ? null : answer;
        }
    }
}

namespace Borland.Vcl.ComObj
{
    public class Unit
    {
        public static void OleCheck(int Result)
        {
            if (Result < 0) throw new COMException("OLE error " + Result.ToString("X8"), Result);
        }
    }
}
