// Stand-in for the maker's C2Common.LogFile.IC2LogFile2: a log that the maker's libraries write to.
using System;

namespace C2Common.LogFile
{
    public interface IC2LogFile2
    {
        void LogException(Exception e, string strContext);
    }
}
