// Stand-in for Borland VCL.NET (no registry serves it) and for COM, which does not exist here:
// the units Borland.Vcl.ActiveX and Borland.Vcl.ComObj with the members this project calls.
using System;

namespace Borland.Vcl.ActiveX
{
    public class Unit
    {
        public static int CoCreateInstance(Guid clsid, object unkOuter, int dwClsContext, Guid iid, out object pv)
        {
            pv = null;
            return 0;
        }
    }
}

namespace Borland.Vcl.ComObj
{
    public class Unit
    {
        public static void OleCheck(int Result) { }
    }
}
