/*
 * Wraps a native licensing library that ships as separate x86 and x64 builds exporting the same
 * entry points. Each call picks the build from Environment.Is64BitProcess. Calls that take an
 * ErrorInfo allocate one, pass it by ref, then call ThrowOnError so a message reported by the
 * native side surfaces as InvalidOperationException. The query and validate wrappers start from
 * LicenseInfo.CreateEmpty and return the struct as the native call left it. The activation-flag
 * wrappers swallow all exceptions, while LicensedUserCount lets them propagate.
 */
using System;
using System.Runtime.InteropServices;
using C2Common.ErrorInfo;

namespace C2ExchangeMigration.Native.Interop
{
    public static class LicensingApi
    {
        #region PInvoke 32 bits
        
        /// <summary>
        /// Each import here binds to the x86 DLL, and its twin below binds the same entry point in
        /// the x64 DLL. Only the build matching the process bitness can load.
        /// </summary>
        [DllImport("C2ExchangeMigration.Native.x86.dll", EntryPoint = "QueryLicenseInfo", CharSet = CharSet.Unicode)]
        static extern void QueryLicenseInfo_x86(string strSettingsFilePath, ref LicenseInfo info, ref ErrorInfo result);

        [DllImport("C2ExchangeMigration.Native.x86.dll", EntryPoint = "ValidateLicenseInfo", CharSet = CharSet.Unicode)]
        static extern void ValidateLicenseInfo_x86(string strSettingsFilePath, ref LicenseInfo info, ref ErrorInfo result);
        
        [DllImport("C2ExchangeMigration.Native.x86.dll", EntryPoint = "VerifyLicensedUser", CharSet = CharSet.Unicode)]
        static extern bool VerifyLicensedUser_x86(string strUserID, ref ErrorInfo result);
        
        [DllImport("C2ExchangeMigration.Native.x86.dll", EntryPoint = "DisplayLicensingWindow", CharSet = CharSet.Unicode)]
        static extern bool DisplayLicensingWindow_x86(string strLicensnigHelpUrl, string strManualActivationHelpUrl, ref ErrorInfo result);
        
        [DllImport("C2ExchangeMigration.Native.x86.dll", EntryPoint = "WasRecentlyActivated", CharSet = CharSet.Unicode)]
        static extern bool WasRecentlyActivated_x86();

        [DllImport("C2ExchangeMigration.Native.x86.dll", EntryPoint = "ResetRecentlyActivatedFlag", CharSet = CharSet.Unicode)]
        static extern void ResetRecentlyActivatedFlag_x86();

        /// <summary>
        /// No CharSet is given because this entry point takes no strings.
        /// </summary>
        [DllImport("C2ExchangeMigration.Native.x86.dll", EntryPoint = "LicensedUserCount")]
        static extern int LicensedUserCountNatvie_x86();

        #endregion

        #region PInvoke 64 bits

        [DllImport("C2ExchangeMigration.Native.x64.dll", EntryPoint = "QueryLicenseInfo", CharSet = CharSet.Unicode)]
        static extern void QueryLicenseInfo_x64(string strSettingsFilePath, ref LicenseInfo info, ref ErrorInfo result);

        [DllImport("C2ExchangeMigration.Native.x64.dll", EntryPoint = "ValidateLicenseInfo", CharSet = CharSet.Unicode)]
        static extern void ValidateLicenseInfo_x64(string strSettingsFilePath, ref LicenseInfo info, ref ErrorInfo result);

        [DllImport("C2ExchangeMigration.Native.x64.dll", EntryPoint = "VerifyLicensedUser", CharSet = CharSet.Unicode)]
        static extern bool VerifyLicensedUser_x64(string strUserID, ref ErrorInfo result);
        
        [DllImport("C2ExchangeMigration.Native.x64.dll", EntryPoint = "DisplayLicensingWindow", CharSet = CharSet.Unicode)]
        static extern bool DisplayLicensingWindow_x64(string strLicensnigHelpUrl, string strManualActivationHelpUrl, ref ErrorInfo result);

        [DllImport("C2ExchangeMigration.Native.x64.dll", EntryPoint = "WasRecentlyActivated", CharSet = CharSet.Unicode)]
        static extern bool WasRecentlyActivated_x64();

        [DllImport("C2ExchangeMigration.Native.x64.dll", EntryPoint = "ResetRecentlyActivatedFlag", CharSet = CharSet.Unicode)]
        static extern void ResetRecentlyActivatedFlag_x64();

        [DllImport("C2ExchangeMigration.Native.x64.dll", EntryPoint = "LicensedUserCount")]
        static extern int LicensedUserCountNatvie_x64();

        #endregion

        /// <summary>
        /// Returns false both when the native call reports false and when it throws, for example
        /// because the DLL cannot be loaded, so callers cannot tell these apart.
        /// </summary>
        public static bool WasRecentlyActivated()
        {
            try
            {
                if (Environment.Is64BitProcess)
                {
                    return WasRecentlyActivated_x64();
                }
                else
                {
                    return WasRecentlyActivated_x86();
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Any failure here, including a missing DLL, is silently ignored.
        /// </summary>
        public static void ResetRecentlyActivatedFlag()
        {
            try
            {
                if (Environment.Is64BitProcess)
                {
                    ResetRecentlyActivatedFlag_x64();
                }
                else
                {
                    ResetRecentlyActivatedFlag_x86();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the flag wrappers, exceptions from loading or calling the DLL reach the caller.
        /// </summary>
        public static int LicensedUserCount()
        {
            if (Environment.Is64BitProcess)
            {
                return LicensedUserCountNatvie_x64();
            }
            else
            {
                return LicensedUserCountNatvie_x86();
            }
        }

        public static LicenseInfo QueryLicenseInfo(string strSettingsFilePath)
        {
            // 0x1000u / 8 is 512, passed to ErrorInfo as its message buffer size; the same size is
            // used by every wrapper below.
            var u32ErrorMessageBufferSize = 0x1000u / 8;
            var error = new ErrorInfo(u32ErrorMessageBufferSize);
            // Passed by ref so the native call can overwrite the empty defaults. If it writes
            // nothing, the caller gets the 26-space key, IsTimeLimited true and a period of 0.
            var res = LicenseInfo.CreateEmpty();

            if (Environment.Is64BitProcess)
            {
                QueryLicenseInfo_x64(strSettingsFilePath, ref res, ref error);
            }
            else
            {
                QueryLicenseInfo_x86(strSettingsFilePath, ref res, ref error);
            }

            // Checked after the native call and before returning, so when an error is reported no
            // LicenseInfo reaches the caller.
            error.ThrowOnError();

            return res;
        }

        /// <summary>
        /// Same flow as QueryLicenseInfo, but against the ValidateLicenseInfo entry point.
        /// </summary>
        public static LicenseInfo ValidateLicenseInfo(string strSettingsFilePath)
        {
            var u32ErrorMessageBufferSize = 0x1000u / 8;
            var error = new ErrorInfo(u32ErrorMessageBufferSize);
            var res = LicenseInfo.CreateEmpty();

            if (Environment.Is64BitProcess)
            {
                ValidateLicenseInfo_x64(strSettingsFilePath, ref res, ref error);
            }
            else
            {
                ValidateLicenseInfo_x86(strSettingsFilePath, ref res, ref error);
            }

            error.ThrowOnError();

            return res;
        }

        /// <summary>
        /// Asks the native side whether the given user ID is licensed.
        /// </summary>
        public static bool VerifyLicensedUser(string strUserID)
        {
            var u32ErrorMessageBufferSize = 0x1000u / 8;
            var error = new ErrorInfo(u32ErrorMessageBufferSize);

            var res = false;

            if (Environment.Is64BitProcess)
            {
                res = VerifyLicensedUser_x64(strUserID, ref error);
            }
            else
            {
                res = VerifyLicensedUser_x86(strUserID, ref error);
            }

            // A reported error message overrides the boolean: the result is discarded and an
            // exception is thrown instead.
            error.ThrowOnError();

            return res;
        }

        /// <summary>
        /// Shows the native licensing window with the two help URLs and returns its boolean result,
        /// unless an error message came back.
        /// </summary>
        public static bool DisplayLicensingWindow(string strLicensnigHelpUrl, string strManualActivationHelpUrl)
        {
            var u32ErrorMessageBufferSize = 0x1000u / 8;
            var error = new ErrorInfo(u32ErrorMessageBufferSize);

            var res = false;

            if (Environment.Is64BitProcess)
            {
                res = DisplayLicensingWindow_x64(strLicensnigHelpUrl, strManualActivationHelpUrl, ref error);
            }
            else
            {
                res = DisplayLicensingWindow_x86(strLicensnigHelpUrl, strManualActivationHelpUrl, ref error);
            }

            error.ThrowOnError();

            return res;
        }
    }
}
