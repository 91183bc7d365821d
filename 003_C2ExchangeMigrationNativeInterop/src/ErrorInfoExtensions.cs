/*
 * Turns a native error record into an exception: any non-empty message is thrown as
 * InvalidOperationException carrying that text.
 */
using System;
using C2Common.ErrorInfo;

namespace C2ExchangeMigration.Native.Interop
{
    public static class ErrorInfoExtensions
    {
        public static void ThrowOnError(this ErrorInfo input)
        {
            if (0 < input.m_nErrorInfoMessageLength)
            {
                throw new InvalidOperationException(input.m_strErrorInfoMessage);
            }
        }
    }
}
