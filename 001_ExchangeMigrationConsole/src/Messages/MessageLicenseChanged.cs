/*
 * Two immutable message types, each set once in its constructor: one carries a license
 * description, checked for null first, and one carries a single editable flag for a migration job.
 */
using System;
using C2Common;
using ExchangeMigration.Licensing;

namespace ExchangeMigration.Console.Messages
{
	internal class MessageLicenseChanged
	{
		public LicenseKeyDescEx LicenseInfo { get; private set; }

		public MessageLicenseChanged(LicenseKeyDescEx license)
		{
			// The null check runs before assignment, so a constructed message always holds a
			// license description.
			Ensure.ParamNotNull(license, nameof(license));

			LicenseInfo = license;
		}
	}


	internal class MessageMigrationJobEditable
	{
		public bool IsEditable
		{ get; private set; }

		public MessageMigrationJobEditable(bool isEditable)
		{
			IsEditable = isEditable;
		}
	}
}
