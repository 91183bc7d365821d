namespace C2ExchangeMigration.Common.PowerShell.RBAC
{
    /// <summary>
    /// Administrative role the migration account needs, identified by its name.
    /// </summary>
    public abstract class Role
    {
        public string Name { get; private set; }

        protected Role(string strName)
        {
            C2Common.Ensure.ParamNotNullOrEmpty(strName, nameof(strName));
            Name = strName;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
