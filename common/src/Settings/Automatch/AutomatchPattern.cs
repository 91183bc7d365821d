using System;

namespace C2ExchangeMigration.Common.Settings.Automatch
{
    /// <summary>
    /// One matching rule: what is read from the source mailbox and what it must match on the
    /// target user.
    /// </summary>
    [Serializable]
    public class AutomatchPattern
    {
        public AutomatchPattern()
        {
            SentenceSource = new PlaceholdersCollection();
            SentenceTarget = new PlaceholdersCollection();
        }

        public PlaceholdersCollection SentenceSource { get; private set; }

        public PlaceholdersCollection SentenceTarget { get; private set; }
    }
}
