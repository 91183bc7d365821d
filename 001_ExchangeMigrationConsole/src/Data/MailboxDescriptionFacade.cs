using System;

namespace ExchangeMigration.Console.Data
{
    partial class MailboxDescriptionFacade
    {
        /// <summary>
        /// Reads a field of one source kind; another kind gives an empty string.
        /// </summary>
        private string TryGetValue<T>(Func<T, string> getter) where T : class
        {
            T source = Data as T;
            return source == null ? string.Empty : getter(source);
        }
    }
}
