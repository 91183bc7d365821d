// Stand-in for the maker's C2Common.ErrorInfo: the error structure that the native libraries
// (stubs/native/ErrorInfo.h) fill in. Passed by ref; m_nErrorInfoMessageLength is above 0 only
// on error, and m_strErrorInfoMessage then holds the message.
using System;
using System.Runtime.InteropServices;

namespace C2Common.ErrorInfo
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct ErrorInfo
    {
        public UInt32 m_u32ErrorInfoMessageBufferSize;
        public Int32 m_nErrorInfoMessageLength;
        public string m_strErrorInfoMessage;

        /// <summary>
        /// The message buffer is handed to the native side with room for u32BufferSize characters.
        /// </summary>
        public ErrorInfo(UInt32 u32BufferSize)
        {
            m_u32ErrorInfoMessageBufferSize = u32BufferSize;
            m_nErrorInfoMessageLength = 0;
            m_strErrorInfoMessage = new string(' ', (int)u32BufferSize);
        }
    }
}
