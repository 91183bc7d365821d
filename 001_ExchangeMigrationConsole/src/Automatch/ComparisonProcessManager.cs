/*
 * Pairs each source mailbox with a target user and adds one report record per mailbox to the
 * caller's list. Each record says whether to migrate into an existing object, create a new
 * mailbox, or skip. Proceed walks the source mailboxes, and FindTargetMailbox tests every target
 * user against every configured pattern. It resolves the source side with the shared
 * PatternsProcessor, and the target side through ResolveTargetCompareRecord, which yields records
 * built from the user's data and from each usable address. The deduplicated match count, the
 * user's kind and the settings then select one builder method that produces the record. A
 * PlaceholderResolver created from the target domain generates the email, display name and UPN
 * strings.
 */
namespace ExchangeMigration.Console.Automatch
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Linq;
	using System.Threading;
	using ExchangeMigration.Console.Models.MailboxMatching;
	using ExchangeMigration.Console.Properties;
	using ExchangeMigration.Console.ViewModels.MailboxMatching;
	using C2ExchangeMigration.Common;
	using C2ExchangeMigration.Common.Extensions;
	using C2ExchangeMigration.Common.Settings;
	using C2ExchangeMigration.Common.Settings.Automatch;

	internal class ComparisonProcessManager
	{
		/// <summary>
		/// Shared by every comparison of this instance; it resolves both the source and the target
		/// side of each pattern.
		/// </summary>
		private PatternsProcessor m_processor = new PatternsProcessor();
		private IEnumerable<MigrationSourceMailbox> m_source = null;
		private IEnumerable<UserDescription> m_target = null;
		private List<AutomatchPattern> m_patterns = null;
		private AutomatchProcessingData m_settings;
		private PlaceholderResolver m_emailGenerator = null;

		public ComparisonProcessManager(IEnumerable<MigrationSourceMailbox> source, IEnumerable<UserDescription> target, AutomatchProcessingData settings)
		{
			m_source = source;
			m_target = target;
			// The pattern list is read once here, so changes to the settings after construction do
			// not affect matching.
			m_patterns = settings.AutomatchSettings.Patterns;
			m_settings = settings;
			m_emailGenerator = new PlaceholderResolver(settings.DomainName);
		}

		/// <summary>
		/// Cancellation is checked only between mailboxes, so a stop request leaves the records
		/// already added in result and abandons the rest silently.
		/// </summary>
		public void Proceed(List<AutomatchReportRecord> result, CancellationToken token)
		{
			foreach (MigrationSourceMailbox mailbox in m_source)
			{
				if (token.IsCancellationRequested)
				{
					return;
				}

				FindTargetMailbox(result, mailbox);
			}
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Koniecznie trzeba to poprawić")]
		private void FindTargetMailbox(List<AutomatchReportRecord> result, MigrationSourceMailbox mailbox)
		{
			// Collects every user that matched through any pattern; a user can be added once per
			// matching pattern, which the grouping after the loops removes.
			List<UserDescription> listUsers = new List<UserDescription>();
			ComparisonData data = new ComparisonData(mailbox);

			foreach (var user in m_target)
			{
				foreach (AutomatchPattern pattern in m_patterns)
				{
					// The source record depends only on the mailbox and the pattern, yet it is
					// rebuilt for every target user.
					CompareRecord compareRecordSource = m_processor.ResolvePatterns(data, pattern.SentenceSource);
					if (compareRecordSource == null)
					{
						// A pattern whose source side cannot be resolved or validated is skipped
						// for this user, and the next pattern is tried.
						continue;
					}

					if (!compareRecordSource.Validate(mailbox.FirstName, mailbox.LastName))
					{
						continue;
					}

					foreach (CompareRecord compareRecord in ResolveTargetCompareRecord(user, pattern.SentenceTarget))
					{
						if (compareRecord == null)
						{
							continue;
						}

						if (!compareRecord.Validate(user.FirstName, user.LastName))
						{
							continue;
						}

						// Diacritics are stripped from the side facing an email-derived value. A
						// target pattern using an email placeholder cleans the source record, and
						// a source pattern using one cleans the target record.
						if (pattern.SentenceTarget.Any(p => p is PlaceholderEmail))
						{
							compareRecordSource.RemoveDiacritics();
						}

						if (pattern.SentenceSource.Any(p => p is PlaceholderEmail))
						{
							compareRecord.RemoveDiacritics();
						}

						if (compareRecordSource.Match(compareRecord))
						{
							listUsers.Add(user);
							// Breaks only out of the candidate-record loop, so the remaining
							// patterns are still tried for the same user and may add it again.
							break;
						}
						else
						{
							// The fallback ComplexPatternMatcher runs only when at least one of
							// the two records contains a PlaceholderComplex; otherwise the next
							// candidate record is tried.
							if (!compareRecordSource.Pattern.Any(p => p is PlaceholderComplex))
							{
								if (!compareRecord.Pattern.Any(p => p is PlaceholderComplex))
								{
									continue;
								}
							}

							ComplexPatternMatcher matcher = new ComplexPatternMatcher();
							if (matcher.Match(compareRecordSource, compareRecord))
							{
								listUsers.Add(user);
								break;
							}
						}
					}
				}
			}

			// Keeps the first entry per UserPrincipalName, so one user matched by three patterns
			// counts once and does not trigger the too-many-targets branch.
			listUsers = listUsers.GroupBy(x => x.UserPrincipalName).Select(y => y.FirstOrDefault()).ToList();

			Func<MigrationSourceMailbox, UserDescription, AutomatchReportRecord> func = null;
			UserDescription targetUser = null;
			// With exactly one match, a generated address fills an empty PrimarySmtpAddress on the
			// matched user object itself, so the change is visible through the target collection.
			// Generate can still return an empty string, which FuncMigrate reports as skipped.
			if (listUsers.Count == 1)
			{
				targetUser = listUsers[0];
				string strEmail = m_emailGenerator.Generate(mailbox, m_settings.MailboxCreationSettings.EmailFormat, true, true);
				if (string.IsNullOrEmpty(targetUser.PrimarySmtpAddress))
				{
					targetUser.PrimarySmtpAddress = strEmail;
				}

				if (targetUser.IsMailUser)
				{
					func = OnMailUserMatched;
				}
				else
				{
					// Mail users are reported separately. Archives, or any mailbox when creation
					// is disabled, migrate only into a user that already has a mailbox. With
					// creation enabled and a non-archive source, FuncMigrate is chosen even
					// without a mailbox and yields a user model keyed by UPN.
					if (!m_settings.AutomatchSettings.EnableMailboxCreation || mailbox is MigrationSourceMailboxArchive)
					{
						if (!targetUser.HasMailbox)
						{
							if (mailbox is MigrationSourceMailboxArchive)
							{
								func = (m, target) => FuncDontMigrateArchive(m, target);
							}
							else
							{
								func = (m, target) => FuncDontMigrate(m, target);
							}
						}
						else
						{
							func = (m, target) => FuncMigrate(m, target);
						}
					}
					else
					{
						func = (m, target) => FuncMigrate(m, target);
					}
				}
			}
			else if (listUsers.Count > 1)
			{
				func = (m, target) => FuncToManyTargets(m, target);
			}
			else if (m_settings.AutomatchSettings.EnableMailboxCreation && !(mailbox is MigrationSourceMailboxArchive))
			{
				// No match with creation enabled: all three strings must be non-empty, otherwise
				// targetUser stays null and FuncCreateNew records a skip.
				string strEmail = m_emailGenerator.Generate(mailbox, m_settings.MailboxCreationSettings.EmailFormat, true, true);
				string strDisplayName = m_emailGenerator.Generate(mailbox, m_settings.MailboxCreationSettings.DisplayNameFormat, false, false);
				string strUser = m_emailGenerator.Generate(mailbox, m_settings.MailboxCreationSettings.UserPrincipalNameFormat, true, true);

				if (!string.IsNullOrEmpty(strEmail) && !string.IsNullOrEmpty(strDisplayName) && !string.IsNullOrEmpty(strUser))
				{
					// The email and the UPN are normalised the same way, so both are limited to 64
					// characters before the '@'.
					strEmail = EnsureValidEmailAddress(strEmail);
					strUser = EnsureValidEmailAddress(strUser);

					targetUser = new UserDescription(strUser)
					{
						PrimarySmtpAddress = strEmail,
						DisplayName = strDisplayName,
						HasMailbox = false
					};
				}

				func = (m, target) => FuncCreateNew(m, target);
			}
			else if (mailbox is MigrationSourceMailboxArchive)
			{
				func = (m, target) => FuncDontMigrateArchive(m, target);
			}
			else
			{
				func = (m, target) => FuncDontMigrate(m, target);
			}

			// Every branch above assigns func, so it is set here. targetUser is null for the
			// many-targets and not-found cases, whose builders ignore it.
			var value = func(mailbox, targetUser);
			result.Add(value);
		}

		private AutomatchReportRecord OnMailUserMatched(MigrationSourceMailbox source, UserDescription target)
		{
			// A matched mail user is never migrated automatically; the record is a skip carrying
			// both a preview text and a longer description.
			TargetMatchingModel model = new TargetMatchingNoneModel();
			string strDescription = string.Empty;

			if (ApplicationInfo.IsOffice365)
			{
				// O365 CAN rename MailUser object, so we shouldn't modify UPN field with migration source user.
				strDescription = string.Format(Resources.IDS_FMT_MATCHING_DESCRIPTION_MAIL_USER_MATCHED_OFFICE365, target.UserPrincipalName);
			}
			else
			{
				// Exchange CANNOT rename MailUser object, so we need to modify UPN in that case.
				strDescription = string.Format(Resources.IDS_FMT_MATCHING_DESCRIPTION_MAIL_USER_MATCHED_EXCHANGE, target.UserPrincipalName);
			}

			string strPreviewDescription = string.Format(Resources.IDS_FMT_MATCHING_PREVIEW_MAIL_USER_MATCHED, target.UserPrincipalName);

			model.Description = new MatchingDescription(MatchingMode.Skipped, strPreviewDescription, strDescription);
			return new AutomatchReportRecord(source, model, bAlreadyMatch: false);
		}

		private AutomatchReportRecord FuncMigrate(MigrationSourceMailbox source, UserDescription target)
		{
			TargetMatchingModel model;
			// A missing address wins over every other state and turns the match into a skip.
			if (string.IsNullOrEmpty(target.PrimarySmtpAddress))
			{
				var skippedModel = new TargetMatchingNoneModel { Description = new MatchingDescription(MatchingMode.Skipped, Resources.IDS_AUTOMATCH_REPORT_REASON_CANNOT_GENERATE_UPN) };
				return new AutomatchReportRecord(source, skippedModel);
			}

			// Existing mailboxes are referenced by Guid, as an archive or a primary target
			// depending on the source type. Users without a mailbox are referenced by UPN.
			if (target.HasMailbox)
			{
				if (source is MigrationSourceMailboxArchive)
				{
					model = new TargetMatchingArchiveMailboxModel()
					{
						MailboxID = target.Guid
					};
				}
				else
				{
					model = new TargetMatchingMailboxModel()
					{
						MailboxID = target.Guid
					};
				}
			}
			else
			{
				model = new TargetMatchingUserModel()
				{
					UserPrincipalName = target.UserPrincipalName
				};
			}

			model.Description = new MatchingDescription(MatchingMode.Automatch);
			model.EmailAddress = target.PrimarySmtpAddress;
			model.Name = target.DisplayName;
			return new AutomatchReportRecord(source, model);
		}

		private AutomatchReportRecord FuncCreateNew(MigrationSourceMailbox source, UserDescription target)
		{
			TargetMatchingModel model;
			// A null target means one of the generated email, display name or UPN strings was
			// empty.
			if (target == null)
			{
				model = new TargetMatchingNoneModel { Description = new MatchingDescription(MatchingMode.Skipped, Resources.IDS_AUTOMATCH_REPORT_REASON_CANNOT_GENERATE_UPN) };
				return new AutomatchReportRecord(source, model);
			}

			TargetMatchingNewMailboxModel newMailboxModel = new TargetMatchingNewMailboxModel();

			if (ApplicationInfo.IsOffice365)
			{
				//NOTE: O365 uses UserPrincipalName as SMTP address, so in case we don't have email address, assign UPN to it.
				//New_UPN = customer_username@customer_companyname.onmicrosoft.com (email address pattern from the automatch option)
				//New_EmailAddress = customer_username@customer_companyname.onmicrosoft.com (email address pattern from the automatch option)
				newMailboxModel.EmailAddress = target.UserPrincipalName;
			}
			else
			{
				//NOTE: Exchange uses EmailAddress as SMTP address, so assign email address in case UPN is not valid.
				//New_UPN = customer_username@customerdomain.local (email address pattern from the automatch option without company name replacement)
				//New_EmailAddress = customer_username@customer_companyname.com (email address pattern from the automatch option)
				newMailboxModel.EmailAddress = target.PrimarySmtpAddress;
			}

			newMailboxModel.FirstName = source.FirstName;
			newMailboxModel.LastName = source.LastName;
			newMailboxModel.Name = target.DisplayName;
			newMailboxModel.UserPrincipalName = target.UserPrincipalName;
			newMailboxModel.Description = new MatchingDescription(MatchingMode.Automatch, Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND);
			// Every new mailbox gets the single password from the creation settings.
			newMailboxModel.Password = m_settings.MailboxCreationSettings.Password;
			return new AutomatchReportRecord(source, newMailboxModel);
		}

		private string EnsureValidEmailAddress(string strEmailAddress)
		{
			// usuniecie zbednych spacji i polskich znakow
			strEmailAddress = strEmailAddress.ResolveDiacritics().Trim().Replace(" ", string.Empty);

			// No '@' gives -1, so the address is returned unchanged.
			int index = strEmailAddress.IndexOf('@');

			// sprawdzenie czy nie przekroczono limitu znakow
			if (index < 64)
			{
				return strEmailAddress;
			}

			// generowanie adresu w limicie
			string localpart = strEmailAddress.Substring(0, 64);
			string domainpart = strEmailAddress.Remove(0, index);

			return localpart + domainpart;
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "target")]
		private AutomatchReportRecord FuncToManyTargets(MigrationSourceMailbox source, UserDescription target)
		{
			var model = new TargetMatchingNoneModel { Description = new MatchingDescription(MatchingMode.Skipped, Resources.IDS_AUTOMATCH_REPORT_REASON_MANY_RESULTS) };
			return new AutomatchReportRecord(source, model);
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "target")]
		private AutomatchReportRecord FuncDontMigrate(MigrationSourceMailbox source, UserDescription target)
		{
			var model = new TargetMatchingNoneModel { Description = new MatchingDescription(MatchingMode.Skipped, Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND) };
			return new AutomatchReportRecord(source, model);
		}

		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "target")]
		private AutomatchReportRecord FuncDontMigrateArchive(MigrationSourceMailbox source, UserDescription target)
		{
			var model = new TargetMatchingNoneModel { Description = new MatchingDescription(MatchingMode.Skipped, Resources.IDS_AUTOMATCH_REPORT_REASON_ARCHIVE_NOT_FOUND) };
			return new AutomatchReportRecord(source, model);
		}

		/// <summary>
		/// Lazy iterator; the caller evaluates each record as it is yielded, and the shared data
		/// object is overwritten on each loop step.
		/// </summary>
		private IEnumerable<CompareRecord> ResolveTargetCompareRecord(UserDescription user, PlaceholdersCollection pattern)
		{
			ComparisonData data = new ComparisonData(user);

			// A pattern without an email placeholder first yields one record from the user's own
			// data. It then falls through to the address loop like every other pattern.
			if (!pattern.Any(element => element is PlaceholderEmail))
			{
				yield return m_processor.ResolvePatterns(data, pattern);
			}

			// The primary address comes first, then the aliases, then the UPN if no entry already
			// equals it ignoring case. Empty entries are filtered out below.
			List<string> addresses = new List<string>();
			addresses.AddRange(user.Aliases);
			addresses.Insert(0, user.PrimarySmtpAddress);

			if (!addresses.Contains(user.UserPrincipalName, StringComparer.OrdinalIgnoreCase))
			{
				addresses.Add(user.UserPrincipalName);
			}

			foreach (string address in addresses.Where(element => !string.IsNullOrEmpty(element)))
			{
				data.EmailAddress = address;
				yield return m_processor.ResolvePatterns(data, pattern);
			}
		}
	}
}
