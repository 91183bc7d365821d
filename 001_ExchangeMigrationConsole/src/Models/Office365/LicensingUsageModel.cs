/*
 * Counts license use per plan and totals it across the tenant. Each plan keeps a reference-counted
 * usage per licensee id, matched ignoring case. The available count drops once for each new
 * licensee and rises again when its last reference is released. Consuming moves a licensee from
 * the usage table into a consumed set, after which it no longer changes the count. The tenant
 * model finds the plan by Guid, forwards the call, then re-sums its available total; adding or
 * removing plans re-sums both totals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using C2Common;
using C2Wpf.Common.Mvvm;
using ExchangeMigration.Console.Common;

namespace ExchangeMigration.Console.Models.Office365
{
	/// <summary>
	/// Counter for one licensee; the plan drops it once the count reaches zero.
	/// </summary>
	[DebuggerDisplay("{LicenseeID}: {ReferenceCount} References")]
	class LicenseUsage
	{
		public string LicenseeID { get; private set; }
		public int ReferenceCount { get; set; }

		public LicenseUsage(string strLicenseeID)
		{
			LicenseeID = strLicenseeID;
			ReferenceCount = 0;
		}
	}


	[DebuggerDisplay("{PlanID}: {AvailableLicensesCount}/{TotalLicensesCount}")]
	class LicensingPlanModel : BindableBase
	{
		#region	PRIVATE Members
		private int m_nTotalLicensesCount;
		private int m_nAvailableLicensesCount;
		/// <summary>
		/// Licensees holding a pending license, with reference counts; keys compare ignoring case.
		/// </summary>
		private Dictionary<string, LicenseUsage> m_usages = new Dictionary<string, LicenseUsage>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Licensees whose license counts as used; later acquires for them are ignored.
		/// </summary>
		private HashSet<string> m_consumed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		#endregion	PRIVATE Members

		public LicensingPlanModel(Guid planID, string strPlanName, int nTotalLicensesCount, int nAvailableLicenses)
		{
			PlanID = planID;
			PlanName = strPlanName;
			m_nAvailableLicensesCount = nAvailableLicenses;
			m_nTotalLicensesCount = nTotalLicensesCount;
		}

		#region	PUBLIC Properties
		public Guid PlanID
		{ get; private set; }

		public string PlanName { get; private set; }

		public int TotalLicensesCount
		{
			get { return m_nTotalLicensesCount; }
			set { SetProperty(ref m_nTotalLicensesCount, value, () => TotalLicensesCount); }
		}

		public int AvailableLicensesCount
		{
			get { return m_nAvailableLicensesCount; }
			set { SetProperty(ref m_nAvailableLicensesCount, value, () => AvailableLicensesCount); }
		}
		#endregion	PUBLIC Properties

		internal void UpdateLicensesCount(int nTotalLicensesCount, int nAvailableLicenses)
		{
			TotalLicensesCount = nTotalLicensesCount;
			// Example: 10 reported available with 3 pending licensees gives 7, so pending
			// acquisitions stay subtracted after an update.
			AvailableLicensesCount = nAvailableLicenses - m_usages.Count;
		}

		internal void AcquireLicense(string strLicenseeID)
		{
			if (m_consumed.Contains(strLicenseeID))
				return;

			LicenseUsage existingUsage;
			// Only the first reference lowers the count. Two acquires for the same id lower it by
			// one and leave its reference count at 2.
			if (!m_usages.TryGetValue(strLicenseeID, out existingUsage))
			{
				existingUsage = new LicenseUsage(strLicenseeID);
				m_usages.Add(strLicenseeID, existingUsage);
				AvailableLicensesCount--;
			}
			existingUsage.ReferenceCount++;
		}

		internal void ReleaseLicense(string strLicenseeID)
		{
			LicenseUsage existingUsage;
			if (!m_usages.TryGetValue(strLicenseeID, out existingUsage))
				return;

			// A release for an unknown id is ignored. With a reference count of 2, the first
			// release changes nothing and the second returns the license.
			if (--existingUsage.ReferenceCount <= 0)
			{
				m_usages.Remove(strLicenseeID);
				AvailableLicensesCount++;
			}
		}

		internal void ConsumeLicense(string strLicenseeID)
		{
			// This gives back the pending decrement: available 7 with the id pending becomes 8.
			// From then on the id is tracked only in the consumed set.
			if (m_usages.Remove(strLicenseeID))
				AvailableLicensesCount++;

			if (m_consumed.Contains(strLicenseeID))
				return;

			m_consumed.Add(strLicenseeID);
		}
	}


	/// <summary>
	/// Totals follow both the plans collection and every per-plan call made through this model.
	/// </summary>
	[DebuggerDisplay("Licenses: {AvailableLicensesCount}/{TotalLicensesCount}")]
	class TenantLicensingModel : BindableBase
	{
		#region	PUBLIC Members
		public TenantLicensingModel()
		{
			Plans = new ObservableListEx<LicensingPlanModel>();
			// The handler is subscribed before AddRange in the other constructor, so the initial
			// plans already set the totals.
			Plans.CollectionChanged += OnPlansCollectionChanged;
		}

		public TenantLicensingModel(IEnumerable<LicensingPlanModel> plans)
			: this()
		{
			Plans.AddRange(plans);
		}
		#endregion	PUBLIC Members

		#region	PUBLIC Properties
		public ObservableListEx<LicensingPlanModel> Plans
		{
			get;
			private set;
		}

		public int TotalLicensesCount
		{
			get { return m_nTotalLicensesCount; }
			set { SetProperty(ref m_nTotalLicensesCount, value, () => TotalLicensesCount); }
		}

		public int AvailableLicensesCount
		{
			get { return m_nAvailableLicensesCount; }
			set { SetProperty(ref m_nAvailableLicensesCount, value, () => AvailableLicensesCount); }
		}
		#endregion	PUBLIC Properties

		#region	PRIVATE Attributes
		private int m_nTotalLicensesCount;
		private int m_nAvailableLicensesCount;
		#endregion	PRIVATE Attributes

		internal void AcquireLicense(Guid planID, string strLicenseeAddress)
		{
			// StringComparer on two Guids falls back to ordinary equality, so this matches the
			// plain comparison the other lookups use.
			LicensingPlanModel plan = Plans.FirstOrDefault(element => StringComparer.OrdinalIgnoreCase.Equals(element.PlanID, planID));

			// An unknown plan Guid leaves all counts unchanged.
			if (plan == null)
				return;

			plan.AcquireLicense(strLicenseeAddress);
			// Only the available total is re-summed; acquiring never changes the total count.
			AvailableLicensesCount = Plans.Sum(p => p.AvailableLicensesCount);
		}

		internal void ReleaseLicense(Guid planID, string strLicenseeAddress)
		{
			LicensingPlanModel plan = Plans.FirstOrDefault(element => element.PlanID == planID);

			if (plan == null)
				return;

			plan.ReleaseLicense(strLicenseeAddress);
			AvailableLicensesCount = Plans.Sum(p => p.AvailableLicensesCount);
		}

		internal void ConsumeLicense(Guid planID, string strLicenseeID)
		{
			LicensingPlanModel plan = Plans.FirstOrDefault(element => element.PlanID == planID);

			if (plan == null)
				return;

			plan.ConsumeLicense(strLicenseeID);
			AvailableLicensesCount = Plans.Sum(p => p.AvailableLicensesCount);
		}

		/// <summary>
		/// Re-sums both totals from the plans' current values; per-plan count updates are not
		/// otherwise summed here.
		/// </summary>
		internal void Refresh()
		{
			AvailableLicensesCount = Plans.Sum(p => p.AvailableLicensesCount);
			TotalLicensesCount = Plans.Sum(p => p.TotalLicensesCount);
		}

		/// <summary>
		/// Re-sums on any collection change. For example, plans at 10/4 and 5/5 give totals of 15
		/// and 9.
		/// </summary>
		private void OnPlansCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			int nTotal = 0;
			int nAvailable = 0;

			foreach (var lp in Plans)
			{
				nTotal += lp.TotalLicensesCount;
				nAvailable += lp.AvailableLicensesCount;
			}
			TotalLicensesCount = nTotal;
			AvailableLicensesCount = nAvailable;
		}
	}
}
