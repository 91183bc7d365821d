/*
 * Wraps a native zip library so .NET callers can compress a directory into an archive or extract
 * an archive into a directory. Each public method checks its input path in managed code, picks the
 * x64 or x86 export by pointer size, passes an ErrorInfo by reference for the native code to fill,
 * and turns a non-empty message into an InvalidOperationException.
 */
using C2Common.ErrorInfo;

using System;

using System.IO;

using System.Runtime.InteropServices;

namespace C2Zip2.Native.Interop
{
    public class Zip
    {
        /// <summary>
        /// Strings are marshalled as ANSI. With best-fit mapping off and ThrowOnUnmappableChar on,
        /// a path character with no ANSI equivalent throws during marshalling instead of being
        /// silently replaced.
        /// </summary>
        [DllImport("C2Zip2.Native.x64.dll",
            EntryPoint = "CompressDirectory",
            CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi,
            BestFitMapping = false,
            ThrowOnUnmappableChar = true)]
        private static extern void CompressDirectory_x64(
            string strSourceDirectory,
            string strArchiveFileName,
            ref ErrorInfo result);

        /// <summary>
        /// This is the same export from the 32-bit build, used whenever the process is not 64-bit.
        /// </summary>
        [DllImport("C2Zip2.Native.x86.dll",
            EntryPoint = "CompressDirectory",
            CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi,
            BestFitMapping = false,
            ThrowOnUnmappableChar = true)]
        private static extern void CompressDirectory_x86(
            string strSourceDirectory,
            string strArchiveFileName,
            ref ErrorInfo result);

        /// <summary>
        /// The strings are passed by position, and the wrapper supplies the archive path first and
        /// the target directory second.
        /// </summary>
        [DllImport("C2Zip2.Native.x64.dll",
            EntryPoint = "UncompressArchive",
            CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi,
            BestFitMapping = false,
            ThrowOnUnmappableChar = true)]
        private static extern void UncompressArchive_x64(
            string strSourceDirectory,
            string strArchiveFileName,
            ref ErrorInfo result);

        [DllImport("C2Zip2.Native.x86.dll",
            EntryPoint = "UncompressArchive",
            CallingConvention = CallingConvention.StdCall,
            CharSet = CharSet.Ansi,
            BestFitMapping = false,
            ThrowOnUnmappableChar = true)]
        private static extern void UncompressArchive_x86(
            string strSourceDirectory,
            string strArchiveFileName,
            ref ErrorInfo result);

        public static void CompressDirectory(
            string strSourceDirectory,
            string strArchiveFileName)
        {
            if (!Directory.Exists(strSourceDirectory))
            {
                throw new DirectoryNotFoundException();
            }

            // Any existing file at the archive path is deleted first, so the native call never
            // meets a previous archive there.
            if (File.Exists(strArchiveFileName))
            {
                File.Delete(strArchiveFileName);
            }

            var result = new ErrorInfo(512u);

            // An 8-byte pointer means a 64-bit process, which can load only the x64 DLL.
            if (8 == IntPtr.Size)
            {
                CompressDirectory_x64(strSourceDirectory, strArchiveFileName, ref result);
            }
            else
            {
                CompressDirectory_x86(strSourceDirectory, strArchiveFileName, ref result);
            }

            // The native call returns void, so a positive message length in the filled ErrorInfo
            // is the only failure signal.
            if (result.m_nErrorInfoMessageLength > 0)
            {
                throw new InvalidOperationException(result.m_strErrorInfoMessage);
            }
        }
        
        public static void UncompressArchive(
            string strArchiveFileName,
            string strTargetDirectory)
        {
            // Only the archive is checked, and the target directory goes to native code as given.
            if (!File.Exists(strArchiveFileName))
            {
                throw new FileNotFoundException();
            }

            var result = new ErrorInfo(512u);

            if (8 == IntPtr.Size)
            {
                UncompressArchive_x64(strArchiveFileName, strTargetDirectory, ref result);
            }
            else
            {
                UncompressArchive_x86(strArchiveFileName, strTargetDirectory, ref result);
            }

            if (result.m_nErrorInfoMessageLength > 0)
            {
                throw new InvalidOperationException(result.m_strErrorInfoMessage);
            }
        }
    }
}
