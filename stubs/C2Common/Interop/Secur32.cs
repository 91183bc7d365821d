// Stand-in for the maker's interop wrapper of secur32.dll (EVVEREL.Interop.Secur32): GetUserNameEx of the
// process's user, as Windows gives it; where the call fails (outside a domain there is no user principal
// name, and off Windows there is no secur32.dll) the name is empty.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace EVVEREL.Interop
{
    public static class Secur32
    {
        public enum EXTENDED_NAME_FORMAT
        {
            NameUserPrincipal = 8,
        }

        [DllImport("secur32.dll", CharSet = CharSet.Unicode, SetLastError = true, EntryPoint = "GetUserNameExW")]
        private static extern bool GetUserNameExW(EXTENDED_NAME_FORMAT format, StringBuilder name, ref uint size);

        public static string GetUserNameEx(EXTENDED_NAME_FORMAT format)
        {
            uint size = 1024;
            var name = new StringBuilder((int)size);
            try
            {
                if (!GetUserNameExW(format, name, ref size))
                    return string.Empty;
            }
            catch (DllNotFoundException)
            {
                return string.Empty;
            }
            return name.ToString();
        }
    }
}
