/*
 * View models for the target side of a mailbox match. Each concrete subclass is built from one
 * kind of migration target plus its matching description. It exposes a bindable name, address,
 * active flag and licensing choice, and turns itself back into a migration target through
 * GetMigrationTarget. The abstract base holds the shared state; subclasses fix HasMailbox and pick
 * the target type to rebuild. The archive and existing-mailbox models rebuild an id-based target
 * when MailboxID has a value and an SMTP-only target otherwise, so a model built from an SMTP
 * target round-trips to SMTP.
 */
using System;
using C2ExchangeMigration.Common.Settings;
using ExchangeMigration.Console.Models.Office365;
using C2ExchangeMigration.Common.Office365;
using C2Common;

namespace ExchangeMigration.Console.Models.MailboxMatching
{
	/// <summary>
	/// Archive target; the constructor overload used decides whether a mailbox id is kept.
	/// </summary>
	class TargetMatchingArchiveMailboxModel : TargetMatchingModel
	{
		public Guid? MailboxID { get; set; }

		public override bool HasMailbox
		{
			get { return true; }
		}

		/// <summary>
		/// The parameterless form leaves MailboxID null, so GetMigrationTarget yields the SMTP
		/// archive target until an id is assigned.
		/// </summary>
		public TargetMatchingArchiveMailboxModel()
		{
			LicensingOption = new LicensingOptionExistingModel();
		}

		public TargetMatchingArchiveMailboxModel(bool bIsActive, MigrationTargetMailboxArchive target, MatchingDescription matching)
			: base(bIsActive, target, matching)
		{
			// The base constructor writes fields directly. These property setters then fill the
			// address and name, and setting EmailAddress also notifies TargetUserDisplayName.
			EmailAddress = target.EmailAddress;
			Name = target.DisplayName;
			MailboxID = target.MailboxID;
			// This replaces the none option installed by the base constructor, so an archive
			// reports the use-existing licensing choice.
			LicensingOption = new LicensingOptionExistingModel();
		}

		public TargetMatchingArchiveMailboxModel(bool bIsActive, MigrationTargetSmtpArchive target, MatchingDescription matching)
			: base(bIsActive, target, matching)
		{
			// An explicit null marks the SMTP-only form, which GetMigrationTarget maps back to an
			// SMTP archive target.
			MailboxID = null;
			EmailAddress = target.EmailAddress;
			Name = target.DisplayName;
			LicensingOption = new LicensingOptionExistingModel();
		}

		public override MigrationTarget GetMigrationTarget()
		{
			// Example: a model built from an SMTP archive target has no id, so it rebuilds as
			// MigrationTargetSmtpArchive with the current address and name. Edits made after
			// construction are carried over.
			if (MailboxID.HasValue)
				return new MigrationTargetMailboxArchive(MailboxID.Value, EmailAddress) {DisplayName = Name};
			else
				return new MigrationTargetSmtpArchive(EmailAddress) { DisplayName = Name };
		}
	}

	/// <summary>
	/// Same shape and id rule as the archive model, but for an Exchange mailbox target.
	/// </summary>
	class TargetMatchingMailboxModel : TargetMatchingModel
	{
		public Guid? MailboxID { get; set; }

		public override bool HasMailbox
		{
			get { return true; }
		}

		public TargetMatchingMailboxModel()
		{
			LicensingOption = new LicensingOptionExistingModel();
		}
		
		public TargetMatchingMailboxModel(bool bIsActive, MigrationTargetMailboxExchange target, MatchingDescription matching)
			: base(bIsActive, target, matching)
		{
			EmailAddress = target.EmailAddress;
			Name = target.DisplayName;
			MailboxID = target.MailboxID;
			LicensingOption = new LicensingOptionExistingModel();
		}

		public TargetMatchingMailboxModel(bool bIsActive, MigrationTargetSmtpMailbox target, MatchingDescription matching)
			: base(bIsActive, target, matching)
		{
			MailboxID = null;
			EmailAddress = target.EmailAddress;
			Name = target.DisplayName;
			LicensingOption = new LicensingOptionExistingModel();
		}

		public override MigrationTarget GetMigrationTarget()
		{
			if (MailboxID.HasValue)
				return new MigrationTargetMailboxExchange(MailboxID.Value, EmailAddress) { DisplayName = Name };
			else
				return new MigrationTargetSmtpMailbox(EmailAddress) { DisplayName = Name };
		}
	}

	/// <summary>
	/// Shared bindable state for every target kind; subclasses supply HasMailbox and the conversion
	/// back to a migration target.
	/// </summary>
	abstract class TargetMatchingModel : C2Wpf.Common.Mvvm.BindableBase
	{
		#region	PUBLIC Properties
		public abstract bool HasMailbox
		{ get; }

		public abstract MigrationTarget GetMigrationTarget();
		#endregion	PUBLIC Properties


		private string m_strEmailAddress = string.Empty;
		private string m_strName = string.Empty;
		private LicensingOptionModel m_licenseOption;
		private bool m_bActive;

		/// <summary>
		/// Falls back to Name only when the address is null or empty. For example, an empty address
		/// with Name "Sales" gives "Sales". It is virtual so the none model can show fixed text
		/// instead.
		/// </summary>
		public virtual string TargetUserDisplayName
		{
			get
			{
				if (string.IsNullOrEmpty(EmailAddress))
					return Name;
				return EmailAddress;
			}
		}


		public bool IsActive
		{
			get { return m_bActive; }
			set 
			{
				SetProperty(ref m_bActive, value, () => IsActive);
				// OnAnyPropertyChanged is called on every assignment, whether or not SetProperty
				// found the value changed.
				OnAnyPropertyChanged();
			}
		}

		public string EmailAddress
		{
			get { return m_strEmailAddress; }
			set 
			{
				SetProperty(ref m_strEmailAddress, value, () => EmailAddress);
				// TargetUserDisplayName is derived from the address, so its binding is refreshed
				// here as well.
				OnPropertyChanged("TargetUserDisplayName");
			}
		}

		public string Name
		{
			get { return m_strName; }
			set { SetProperty(ref m_strName, value, () => Name); }
		}

		/// <summary>
		/// Description has a public setter and may be null; in that case the mode reads as
		/// LookupEmail.
		/// </summary>
		public MatchingMode Mode
		{
			get 
			{
				if (Description == null)
					return MatchingMode.LookupEmail;
				else
					return Description.Mode;
			}
		}

		public MatchingDescription Description
		{ get; set; }

		public LicensingOptionModel LicensingOption
		{
			get { return m_licenseOption; }
			set { SetProperty(ref m_licenseOption, value, () => LicensingOption); }
		}

		/// <summary>
		/// Defaults are active, empty strings, no licensing, and a LookupEmail description with an
		/// empty second argument.
		/// </summary>
		protected TargetMatchingModel()
		{
			m_bActive = true;
			m_strEmailAddress = string.Empty;
			m_strName = string.Empty;
			m_licenseOption = new LicensingOptionNoneModel();
			Description = new MatchingDescription(MatchingMode.LookupEmail, string.Empty);
		}

		/// <summary>
		/// Backing fields are written directly, so no change notifications fire during
		/// construction; EmailAddress stays empty for subclasses to set.
		/// </summary>
		protected TargetMatchingModel(bool bIsActive, MigrationTarget target, MatchingDescription matching)
		{
			// Both arguments are checked for null before any state is set.
			Ensure.ParamNotNull(target, nameof(target));
			Ensure.ParamNotNull(matching, nameof(matching));

			m_bActive = bIsActive;
			m_strName = ResolveDisplayName(target);
			m_licenseOption = new LicensingOptionNoneModel();
			Description = matching;
		}

		/// <summary>
		/// Builds a new description from the effective Mode and the stored preview and details, so
		/// callers never receive the stored instance itself.
		/// </summary>
		public MatchingDescription GetMatchingDescription()
		{
			return new MatchingDescription(Mode, Description.Preview, Description.Details);
		}

		/// <summary>
		/// Only mailbox targets and public folders produce a name; every other target kind gives an
		/// empty string.
		/// </summary>
		private string ResolveDisplayName(MigrationTarget target)
		{
			MigrationTargetMailbox mb = target as MigrationTargetMailbox;
			if (mb != null)
				return mb.DisplayName;
			else if (target is MigrationTargetPublicFolders)
				return "Public Folders";

			return string.Empty;
		}
	}


	/// <summary>
	/// Adds a password and first and last names to the user model's fields, and includes them when
	/// rebuilding the target.
	/// </summary>
	class TargetMatchingNewMailboxModel : TargetMatchingUserModel
	{
		public C2Common.Crypt.EncryptedString Password { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }

		public override bool HasMailbox
		{
			get { return false; }
		}

		/// <summary>
		/// The user base constructor has already copied the principal name, default-settings flag,
		/// database, address and licensing plan; this body also copies the password and the names.
		/// </summary>
		public TargetMatchingNewMailboxModel(bool bIsActive, MigrationTargetMailboxNew target, MatchingDescription matching)
			: base(bIsActive, target, matching)
		{
			EmailAddress = target.EmailAddress;
			Name = target.DisplayName;
			UseDefaultSettings = target.UseDefaultSettings;
			UserPrincipalName = target.UserPrincipalName;
			Password = target.Password;
			FirstName = target.FirstName;
			LastName = target.LastName;
		}

		/// <summary>
		/// Starts active with default settings and an encrypted empty password. Licensing stays at
		/// the none option set by the root base constructor.
		/// </summary>
		public TargetMatchingNewMailboxModel()
		{
			UseDefaultSettings = true;
			UserPrincipalName = string.Empty;
			Password = new C2Common.Crypt.EncryptedString(string.Empty);
			FirstName = string.Empty;
			LastName = string.Empty;
			IsActive = true;
		}

		public override MigrationTarget GetMigrationTarget()
		{
			// Unlike the user model, this passes true to the target constructor and includes the
			// password and the names.
			MigrationTargetMailboxNew target = new MigrationTargetMailboxNew(true)
			{
				EmailAddress = EmailAddress,
				DisplayName = Name,

				UseDefaultSettings = UseDefaultSettings,
				UserPrincipalName = UserPrincipalName,
				Password = Password,
				FirstName = FirstName,
				LastName = LastName,
				MailboxDatabase = MailboxDatabase

			};

			// Only a plan option yields a real plan; the use-existing and none options both become
			// a plan with an empty Guid and an empty name.
			LicensingOptionPlanModel licPlan = LicensingOption as LicensingOptionPlanModel;
			if (licPlan != null)
				target.LicensingPlan = new LicensePlan(licPlan.PlanID, licPlan.PlanName);
			else
				target.LicensingPlan = new LicensePlan(Guid.Empty, string.Empty);

			return target;
		}
	}

	/// <summary>
	/// The unmatched case: it is inactive and always shows the not-matched resource text as its
	/// display name.
	/// </summary>
	class TargetMatchingNoneModel : TargetMatchingModel
	{
		public TargetMatchingNoneModel()
		{
			IsActive = false;
		}

		/// <summary>
		/// Always passes false for the active flag, so callers cannot create an active unmatched
		/// entry this way.
		/// </summary>
		public TargetMatchingNoneModel(MigrationTargetNone target, MatchingDescription matching)
			: base(false, target, matching)
		{ }

		public override string TargetUserDisplayName
		{
			get { return Properties.Resources.IDS_MATCH_STATE_NOT_MATCHED; }
		}

		public override bool HasMailbox
		{
			get { return false; }
		}

		public override MigrationTarget GetMigrationTarget()
		{
			return new MigrationTargetNone();
		}
	}


	/// <summary>
	/// Always built around a new public-folders target, so only the active flag and the description
	/// vary between instances.
	/// </summary>
	class TargetMatchingPublicFoldersModel : TargetMatchingModel
	{
		public TargetMatchingPublicFoldersModel(bool bIsActive, MatchingDescription matching)
			: base(bIsActive, new MigrationTargetPublicFolders(), matching)
		{
			// The address and name are both fixed, so TargetUserDisplayName always shows this same
			// text.
			EmailAddress = "Public Folders";
			Name = "Public Folders";
		}

		public override bool HasMailbox
		{
			get { return true; }
		}

		public override MigrationTarget GetMigrationTarget()
		{
			return new MigrationTargetPublicFolders();
		}
	}

	/// <summary>
	/// Built from a new-mailbox target but without the password and name fields; HasMailbox is
	/// false.
	/// </summary>
	class TargetMatchingUserModel : TargetMatchingModel
	{
		public string UserPrincipalName
		{ get; set; }

		public bool UseDefaultSettings
		{ get; set; }
		public string MailboxDatabase { get; set; }

		public override bool HasMailbox
		{
			get { return false; }
		}

		#region	PUBLIC Members
		public TargetMatchingUserModel(bool bIsActive, MigrationTargetMailboxNew target, MatchingDescription matching)
			: base(bIsActive, target, matching)
		{
			UserPrincipalName = target.UserPrincipalName;
			UseDefaultSettings = target.UseDefaultSettings;
			MailboxDatabase = target.MailboxDatabase;
			EmailAddress = target.EmailAddress;

			// Unlike the other constructors, licensing comes from the target's stored plan. A null
			// plan yields an empty Guid through the plan option's null handling.
			LicensingOption = new LicensingOptionPlanModel(target.LicensingPlan);
		}

		public TargetMatchingUserModel()
		{
			UserPrincipalName = string.Empty;
			UseDefaultSettings = true;
			MailboxDatabase = string.Empty;
			IsActive = true;
		}
		#endregion	PUBLIC Members

		public override MigrationTarget GetMigrationTarget()
		{
			// Passes false to the target constructor and leaves out the password and the names.
			MigrationTargetMailboxNew target = new MigrationTargetMailboxNew(false)
			{
				EmailAddress = EmailAddress,
				DisplayName = Name,

				UseDefaultSettings = UseDefaultSettings,
				UserPrincipalName = UserPrincipalName,
				MailboxDatabase = MailboxDatabase

			};

			LicensingOptionPlanModel licPlan = LicensingOption as LicensingOptionPlanModel;
			if (licPlan != null)
				target.LicensingPlan = new LicensePlan(licPlan.PlanID, licPlan.PlanName);
			else
				target.LicensingPlan = new LicensePlan(Guid.Empty, string.Empty);

			return target;
		}
	}
}
