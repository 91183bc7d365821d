namespace C2ExchangeMigration.Common.Settings
{
    /// <summary>
    /// Directory attributes that can be copied from the source user when a new mailbox is created.
    /// </summary>
    public enum ActiveDirectoryAttribute
    {
        OfficePhone,
        City,
        Department,
        Fax,
        MobilePhone,
        Office,
        PostalCode,
        State,
        StreetAddress,
        Title,
        Country,
        CountryCode,
        Company,
        Homephone,
        Pager
    }
}
