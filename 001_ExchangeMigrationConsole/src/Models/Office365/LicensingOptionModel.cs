/*
 * Licensing choices for a target: use existing licenses, assign none, or assign a specific plan.
 * The two fixed options compare equal to any instance of their own type and return constant hash
 * codes, so separate instances act as one value in lists and selections. Plan options are equal
 * when their plan Guids match.
 */
using System;
using System.Diagnostics;
using C2ExchangeMigration.Common.Office365;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.Models.Office365
{
	[DebuggerDisplay("{DisplayName} {LicensingInfo}")]
	internal abstract class LicensingOptionModel
	{
		protected LicensingOptionModel()
		{
			DisplayName = string.Empty;
			LicensingInfo = string.Empty;
		}

		public string DisplayName
		{ get; protected set; }

		public string LicensingInfo
		{ get; protected set; }
	}


	class LicensingOptionExistingModel : LicensingOptionModel
	{
		public LicensingOptionExistingModel()
		{
			DisplayName = Resources.IDS_O365LICENSES_OPTION_USE_EXISTING;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;

			if (obj is LicensingOptionExistingModel)
				return true;
			else
				return false;
		}

		public override int GetHashCode()
		{
			return 1;
		}
	};


	class LicensingOptionNoneModel : LicensingOptionModel
	{
		public LicensingOptionNoneModel()
		{
			DisplayName = Resources.IDS_O365LICENSES_OPTION_DONT_ASSIGN;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;

			if (obj is LicensingOptionNoneModel)
				return true;
			else
				return false;
		}

		public override int GetHashCode()
		{
			return 0;
		}
	};


	class LicensingOptionPlanModel : LicensingOptionModel
	{
		/// <summary>
		/// Example: 25 available licenses gives the info text "(25 left)".
		/// </summary>
		public LicensingOptionPlanModel(LicensePlan licensePlan, int nAvailableLicenses)
			: this(licensePlan)
		{
			LicensingInfo = $"({ nAvailableLicenses } left)";
		}

		public LicensingOptionPlanModel(LicensePlan licensePlan)
		{
			// A null plan yields an empty Guid and an empty plan name; the display name is
			// resolved from the raw name, which may be null.
			PlanID = licensePlan?.Id ?? Guid.Empty;
			DisplayName = LicensingPlans.ResolveName(licensePlan?.Name);
			PlanName = licensePlan?.Name ?? string.Empty;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;

			LicensingOptionPlanModel targetPlan = obj as LicensingOptionPlanModel;
			if (targetPlan == null)
				return false;

			return (this.PlanID == targetPlan.PlanID);
		}

		public override int GetHashCode()
		{
			// A non-string argument falls through to the Guid's own hash, so equal PlanIDs give
			// equal hashes, as Equals requires.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(PlanID);
		}

		public Guid PlanID { get; private set; }
		public string PlanName { get; private set; }
	};
}
