/* Stand-in for the maker's native ErrorInfo: the C side of C2Common.ErrorInfo.ErrorInfo
   (stubs/C2Common/ErrorInfo.cs). The managed side hands in a buffer of m_u32BufferSize
   characters; a positive m_nLength means an error whose text is in m_strMessage. */
#ifndef C2_ERROR_INFO_H
#define C2_ERROR_INFO_H

#include <stdint.h>
#include <stdio.h>
#include <stdarg.h>
#include <string.h>

typedef struct
{
    uint32_t m_u32BufferSize;
    int32_t m_nLength;
    char *m_strMessage;
} ErrorInfo;

static inline void ErrorInfoClear(ErrorInfo *error)
{
    error->m_nLength = 0;
    if (error->m_strMessage && error->m_u32BufferSize > 0)
        error->m_strMessage[0] = '\0';
}

static inline void ErrorInfoSet(ErrorInfo *error, const char *format, ...)
{
    char text[1024];
    va_list args;
    va_start(args, format);
    vsnprintf(text, sizeof(text), format, args);
    va_end(args);

    size_t length = strlen(text);
    if (error->m_strMessage && error->m_u32BufferSize > 0)
    {
        if (length >= error->m_u32BufferSize)
            length = error->m_u32BufferSize - 1;
        memcpy(error->m_strMessage, text, length);
        error->m_strMessage[length] = '\0';
    }
    error->m_nLength = length > 0 ? (int32_t)length : 1;
}

#endif
