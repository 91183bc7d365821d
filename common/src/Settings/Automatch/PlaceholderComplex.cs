using System;
using System.Collections.Generic;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// A placeholder for a whole field (e-mail address or display name) whose value follows a
    /// format made of simple placeholders.
    /// </summary>
    [Serializable]
    public abstract class PlaceholderComplex : IPlaceholder
    {
        /// <summary>
        /// The format is copied, so later changes to the given sequence do not reach it.
        /// </summary>
        protected PlaceholderComplex(IEnumerable<IPlaceholder> format)
        {
            Format = format == null ? new PlaceholdersCollection() : new PlaceholdersCollection(format);
        }

        public PlaceholdersCollection Format { get; private set; }

        /// <summary>
        /// The format text.
        /// </summary>
        public string Name
        {
            get { return Format.ToString(); }
        }
    }
}
