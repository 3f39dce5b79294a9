// Stand-in for Borland VCL.NET (no registry serves it): the units Borland.Delphi.System and
// Borland.Vcl.SysUtils with the members this project calls, and the empty units it only names.
using System;
using System.Text;

namespace Borland.Delphi.System
{
    public class Unit { }

    public static class TObjectHelper
    {
        /// <summary>Runs the most derived public Dispose, as Free runs the destructor.</summary>
        public static void Free(object Self)
        {
            var dispose = Self?.GetType().GetMethod("Dispose", Type.EmptyTypes);
            if (dispose != null) dispose.Invoke(Self, null);
            else (Self as IDisposable)?.Dispose();
        }
    }
}

namespace Borland.Vcl.SysUtils
{
    public class Unit
    {
        /// <summary>Fills %s and %d from Args in order; %% gives %. Any other specifier raises.</summary>
        public static string Format(string Format, object[] Args)
        {
            var result = new StringBuilder();
            int next = 0;
            for (int i = 0; i < Format.Length; i++)
            {
                if (Format[i] != '%') { result.Append(Format[i]); continue; }
                char spec = ++i < Format.Length ? char.ToLowerInvariant(Format[i]) : '\0';
                object arg = next < Args.Length && (spec == 's' || spec == 'd') ? Args[next++] : null;
                if (spec == '%') result.Append('%');
                else if (spec == 's' && arg != null || spec == 'd' && (arg is int || arg is long)) result.Append(arg);
                else throw new FormatException("Format '" + Format + "' invalid or incompatible with argument");
            }
            return result.ToString();
        }

        public static void FreeAndNil(ref object Obj)
        {
            object temp = Obj;
            Obj = null;
            Borland.Delphi.System.TObjectHelper.Free(temp);
        }
    }
}

namespace Borland.Vcl.Windows { public class Unit { } }
namespace Borland.Vcl.Messages { public class Unit { } }
namespace Borland.Vcl.Variants { public class Unit { } }
namespace Borland.Vcl.Graphics { public class Unit { } }
namespace Borland.Vcl.Dialogs { public class Unit { } }
namespace Borland.Vcl.Grids { public class Unit { } }
