namespace C2ExchangeMigration.Common
{
    /// <summary>
    /// Receives progress values of an operation.
    /// </summary>
    public interface IProgressEx<in T>
    {
        void Report(T value);
    }
}
