using System;

namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Two values kept together.
    /// </summary>
    [Serializable]
    public class Pair<TLeft, TRight>
    {
        public TLeft Left { get; private set; }

        public TRight Right { get; private set; }

        /// <summary>
        /// Both setters are private, so a pair cannot change after construction.
        /// </summary>
        public Pair(TLeft left, TRight right)
        {
            Left = left;
            Right = right;
        }
    }
}
