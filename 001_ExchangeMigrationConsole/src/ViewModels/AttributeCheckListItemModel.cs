/*
 * A checkable list item that also carries the Active Directory attribute it stands for, so that a
 * checked row can be mapped back to its attribute.
 */
using System;
using C2ExchangeMigration.Common.Settings;

namespace ExchangeMigration.Console.ViewModels
{
    public class AttributeCheckListItemModel : CheckListItemModel
    {
        public ActiveDirectoryAttribute Attribute { get; private set; }

        public AttributeCheckListItemModel(ActiveDirectoryAttribute attribute, Boolean bIsChecked, String strText)
            : base(bIsChecked, strText)
        {
            Attribute = attribute;
        }
    }
}
