using System;
using System.Runtime.Serialization;

namespace ExchangeMigration.Console.Data.Office365
{
	/// <summary>
	/// O365Plans - is saved plan description containting licensses total count and plan GUID.
	/// </summary>
	[DataContract(Namespace = "http://www.calnelia.com")]
	// namespace considered for Tenants.Licensing.Cache.xml and its internal types
	public class LicensingPlanDescription
	{
		#region Public members

		/// <summary>
		/// Otherwise known as Product ID
		/// </summary>
		[DataMember]
    public Guid PlanID { get; private set; }
    
		/// <summary>
		/// Can be null in case when error occurs while printing plan name on runner side.
		/// </summary>
		[DataMember]
    public string PlanName { get; private set; }

    /// <summary>
    /// Total number of licenses in the plan.
    /// </summary>
    [DataMember]
    public Int32 TotalLicensesCount { get; private set; }

    /// <summary>
    /// Number of licenses still available in the plan.
    /// </summary>
    [DataMember]
    public Int32 AvailableLicensesCount { get; private set; }

    #endregion Public members

    #region Constructors

    /// <summary>
    /// Both counts are stored as given; nothing checks that available does not exceed total.
    /// </summary>
    public LicensingPlanDescription(Guid planID, string strPlanName, Int32 nTotalLicensesCount, Int32 nAvailableLicensesCount)
		{
			PlanID = planID;
			PlanName = strPlanName;
			TotalLicensesCount = nTotalLicensesCount;
			AvailableLicensesCount = nAvailableLicensesCount;
		}

		#endregion Constructors
	}
}
