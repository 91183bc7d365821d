/*
 * Matches source mailboxes to targets from a CSV file of already matched users and turns each
 * outcome into an automatch report record. MatchMailboxes parses the file once. For each source
 * entry, FindAssignment picks the first row of the same kind, archive or primary, matching by
 * login or email or else by first and last name, and CreateMigrationAssignment turns that row into
 * an assignment. The row's target address is looked up among the given target users, which yields
 * a new mailbox, a mailbox to enable, an existing mailbox, or no match with a reason. Public
 * folder entries skip the file.
 */
using ExchangeMigration.Console.Automatch;
using C2Common;
using ExchangeMigration.Console.Csv;
using ExchangeMigration.Console.Models.MailboxMatching;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ExchangeMigration.Console.Properties;

namespace ExchangeMigration.Console.Services.MailboxMatching
{
    class FileMailboxMatcher
    {
        /// <summary>
        /// Generates display names for mailboxes that are to be created; built once from the domain
        /// name.
        /// </summary>
        PlaceholderResolver m_formatter;
        /// <summary>
        /// Supplies the source entries, the automatch and mailbox creation settings, and the public
        /// folder and Exchange migration flags read during matching.
        /// </summary>
        AutomatchProcessingData m_data;

        /// <summary>
        /// The data object is dereferenced here for its domain name, so it cannot be null.
        /// </summary>
        public FileMailboxMatcher(AutomatchProcessingData data)
        {
            m_data = data;
            m_formatter = new PlaceholderResolver(data.DomainName);
        }

        /// <summary>
        /// Adds at most one record per source entry, in entry order. If the final branch is reached
        /// with an assignment whose target is not a MigrationTargetMailbox, that entry adds none.
        /// primaryTargets or archiveTargets is searched for the file's address, depending on
        /// whether the target is an archive.
        /// </summary>
        internal List<AutomatchReportRecord> MatchMailboxes(List<UserDescription> primaryTargets, List<UserDescription> archiveTargets, MigrationType migrationType, CancellationToken cancellation)
        {
            List<AutomatchReportRecord> reportRecords = new List<AutomatchReportRecord>();

            CsvAlreadyMatchedUsersLoader parser = new CsvAlreadyMatchedUsersLoader(m_data.AutomatchSettings.FileMatchingSettings, migrationType);
            // The file is parsed once per call, before the loop, and each entry then scans the
            // parsed rows.
            parser.ParseCsvFile();

            foreach (var sourceModel in m_data.SourceMailboxes)
            {
                // Checked once per entry. A cancellation throws, and the records gathered so far
                // are not returned.
                cancellation.ThrowIfCancellationRequested();

                if (sourceModel.MigrationSource is MigrationSourcePublicFolders)
                {
                    // Public folder entries never consult the file.
                    reportRecords.Add(MatchPublicFolders());
                }
                else
                {
                    // Null covers two cases: no matching row, and, in an Exchange migration, a
                    // source ID that is not a GUID. Both are reported as no source.
                    MigrationAssignment assignment = FindAssignment(sourceModel, parser.Result);
                    //If we couldn't find source
                    if (assignment == null)
                    {
                        AutomatchReportRecord sourceNotFoundRecord = new AutomatchReportRecord(sourceModel.MigrationSource, new TargetMatchingNoneModel(), false);
                        sourceNotFoundRecord.TargetMailbox.Description = new MatchingDescription(MatchingMode.None, Resources.IDS_AUTOMATCH_REPORT_REASON_NO_SOURCE);
                        reportRecords.Add(sourceNotFoundRecord);
                    }
                    else if (assignment.MigrationTarget is MigrationTargetNone)
                    {
                        // A row matched but had no target address, which CreateMigrationAssignment
                        // turns into MigrationTargetNone.
                        AutomatchReportRecord notMatchedRecord = new AutomatchReportRecord(sourceModel.MigrationSource, new TargetMatchingNoneModel(), false);
                        notMatchedRecord.TargetMailbox.Description = new MatchingDescription(MatchingMode.None, Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND);
                        reportRecords.Add(notMatchedRecord);
                    }
                    //Not using rematch and target already set
                    else if (!m_data.AutomatchSettings.RematchMailboxes && !(sourceModel.TargetMatching is TargetMatchingNoneModel))
                    {
                        // This check runs only after the file lookup. An entry that already has a
                        // target is therefore still reported as unmatched when the file has no
                        // usable row for it. This is the only record in this class built with true
                        // as its third argument.
                        AutomatchReportRecord previousMatchRecord = new AutomatchReportRecord(sourceModel.MigrationSource, sourceModel.TargetMatching, true);
                        reportRecords.Add(previousMatchRecord);
                    }
                    else
                    {
                        MigrationTargetMailbox targetFound = assignment.MigrationTarget as MigrationTargetMailbox;
                        if (targetFound != null)
                        {
                            TargetMatchingModel targetModel = null;
                            // The archive flag picks which target list is searched, and later
                            // prevents a mailbox from being created or enabled.
                            bool bArchive = (assignment.MigrationTarget is MigrationTargetSmtpArchive);
                            // The file address may hold either the primary SMTP address or the
                            // UPN, so both are compared without regard to case; a user without a
                            // mailbox has no primary address.
                            UserDescription targetUser = (bArchive ? archiveTargets : primaryTargets).FirstOrDefault(mailbox => String.Equals(mailbox.PrimarySmtpAddress, targetFound.EmailAddress, StringComparison.OrdinalIgnoreCase) || String.Equals(mailbox.UserPrincipalName, targetFound.EmailAddress, StringComparison.OrdinalIgnoreCase));


                            if (targetUser == null)
                            {
                                // An archive target is never created. A missing archive is
                                // reported as not found even when mailbox creation is enabled.
                                if (!m_data.AutomatchSettings.EnableMailboxCreation || bArchive)
                                {
                                    targetModel = new TargetMatchingNoneModel();
                                    targetModel.Description = new MatchingDescription(MatchingMode.None, Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND);
                                    AutomatchReportRecord userNotFoundRecord = new AutomatchReportRecord(sourceModel.MigrationSource, targetModel, false);
                                    reportRecords.Add(userNotFoundRecord);

                                    continue;
                                }

                                MigrationSourceMailbox mailboxSource = sourceModel.MigrationSource as MigrationSourceMailbox;
                                // The display name comes from the configured format applied to the
                                // source mailbox, while the UPN is the file's target address as
                                // written.
                                string dn = m_formatter.Generate(mailboxSource, m_data.MailboxCreationSettings.DisplayNameFormat, false, false);
                                string upn = targetFound.EmailAddress;

                                if (String.IsNullOrEmpty(dn) || String.IsNullOrEmpty(upn))
                                {
                                    targetModel = new TargetMatchingNoneModel();
                                    targetModel.Description = new MatchingDescription(MatchingMode.None, Resources.IDS_AUTOMATCH_REPORT_REASON_CANNOT_GENERATE_UPN);
                                    AutomatchReportRecord cannotGenerateUpnRecordRecord = new AutomatchReportRecord(sourceModel.MigrationSource, targetModel, false);
                                    reportRecords.Add(cannotGenerateUpnRecordRecord);

                                    continue;
                                }

                                // A new mailbox takes its password and mailbox database from the
                                // creation settings. Its reason still says the user was not found,
                                // but its mode is direct.
                                targetModel = new TargetMatchingNewMailboxModel()
                                {
                                    UserPrincipalName = upn,
                                    Password = m_data.MailboxCreationSettings.Password,
                                    MailboxDatabase = m_data.MailboxCreationSettings.MailboxDatabase
                                };
                                targetModel.Description = new MatchingDescription(MatchingMode.Direct, Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND);
                                targetModel.Name = dn;
                                targetModel.EmailAddress = targetFound.EmailAddress;
                            }
                            else if (!targetUser.HasMailbox)
                            {
                                // The user exists without a mailbox, and enabling one needs the
                                // user's UPN.
                                if (String.IsNullOrEmpty(targetUser.UserPrincipalName))
                                {
                                    targetModel = new TargetMatchingNoneModel();
                                    targetModel.Description = new MatchingDescription(MatchingMode.None, Resources.IDS_AUTOMATCH_REPORT_REASON_CANNOT_GENERATE_UPN);
                                    AutomatchReportRecord cannotGenerateUpnRecordRecord = new AutomatchReportRecord(sourceModel.MigrationSource, targetModel, false);
                                    reportRecords.Add(cannotGenerateUpnRecordRecord);
                                    continue;
                                }

                                // An archive cannot be attached to a user that has no mailbox.
                                if (bArchive)
                                {
                                    targetModel = new TargetMatchingNoneModel();
                                    targetModel.Description = new MatchingDescription(MatchingMode.None, Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND);
                                    AutomatchReportRecord archiveNotFoundRecord = new AutomatchReportRecord(sourceModel.MigrationSource, targetModel, false);
                                    reportRecords.Add(archiveNotFoundRecord);

                                    continue;
                                }

                                targetModel = new TargetMatchingUserModel()
                                {
                                    MailboxDatabase = m_data.MailboxCreationSettings.MailboxDatabase,
                                    UserPrincipalName = targetUser.UserPrincipalName
                                };

                                targetModel.Description = new MatchingDescription(MatchingMode.Direct, Resources.IDS_AUTOMATCH_REPORT_REASON_MAILBOX_NOT_ENABLE);

                                // On Office 365 the model's email address is the user's UPN;
                                // elsewhere it is the address from the file.
                                if (ApplicationInfo.IsOffice365)
                                {
                                    targetModel.EmailAddress = targetUser.UserPrincipalName;
                                }
                                else
                                {
                                    targetModel.EmailAddress = targetFound.EmailAddress;
                                }
                            }
                            else
                            {
                                // The user already has a mailbox. It is referenced by the user's
                                // GUID, and the address and name come from the directory user
                                // rather than the file.
                                if (bArchive)
                                {
                                    targetModel = new TargetMatchingArchiveMailboxModel()
                                    {
                                        MailboxID = targetUser.Guid
                                    };
                                }
                                else
                                {
                                    targetModel = new TargetMatchingMailboxModel()
                                    {
                                        MailboxID = targetUser.Guid
                                    };
                                }

                                targetModel.Description = new MatchingDescription(MatchingMode.Direct);
                                targetModel.EmailAddress = targetUser.PrimarySmtpAddress;
                                targetModel.Name = targetUser.DisplayName;
                            }

                            // Reached by the new-mailbox, enable-mailbox and existing-mailbox
                            // outcomes; the other branches added their record and continued.
                            AutomatchReportRecord sourceMatchRecord = new AutomatchReportRecord(sourceModel.MigrationSource, targetModel, false);
                            reportRecords.Add(sourceMatchRecord);
                        }
                    }
                }
            }

            return reportRecords;
        }

        AutomatchReportRecord MatchPublicFolders()
        {
            // The outcome depends only on whether the target has public folders, and a new source
            // object is built instead of reusing the entry's.
            if (m_data.IsPublicFoldersOnTarget)
            {
                TargetMatchingPublicFoldersModel pfTarget = new TargetMatchingPublicFoldersModel(true, new MatchingDescription(MatchingMode.Direct));
                return new AutomatchReportRecord(new MigrationSourcePublicFolders(), pfTarget, false);
            }
            else
            {
                TargetMatchingNoneModel notFoundRecord = new TargetMatchingNoneModel();
                notFoundRecord.Description = new MatchingDescription(MatchingMode.None, Resources.IDS_AUTOMATCH_REPORT_REASON_USER_NOT_FOUND);

                return new AutomatchReportRecord(new MigrationSourcePublicFolders(), notFoundRecord, false);
            }
        }

        /// <summary>
        /// Rows are tried in file order, and the first match wins. Within a row the login or email
        /// is compared first, then first and last name. A name match on an earlier row therefore
        /// beats an email match on a later one.
        /// </summary>
        MigrationAssignment FindAssignment(MailboxMatchingEntryModel entry, List<CsvRowDescriptor> rows)
        {
            bool bEntryArchive = (entry.MigrationSource is MigrationSourceMailboxArchive);

            foreach (var row in rows)
            {
                // Only a SourceType equal to Archive, ignoring case, marks an archive row. Empty
                // or any other value means primary, and rows of the other kind are skipped.
                bool bTypeArchive = !String.IsNullOrEmpty(row.SourceType) && String.Equals(row.SourceType, "Archive", StringComparison.OrdinalIgnoreCase);

                if (bEntryArchive != bTypeArchive)
                {
                    continue;
                }

                // Compared without regard to case; a blank login never matches.
                if (!String.IsNullOrWhiteSpace(row.LoginOrEmail) && StringComparer.OrdinalIgnoreCase.Equals(row.LoginOrEmail, entry.EmailAddress))
                {
                    return CreateMigrationAssignment(entry, row);
                }

                //Mailbox was not matched, let's try to match it based on name
                if (!String.IsNullOrWhiteSpace(row.FirstName) && !String.IsNullOrWhiteSpace(row.LastName)
                    && StringComparer.OrdinalIgnoreCase.Equals(row.FirstName, entry.FirstName)
                    && StringComparer.OrdinalIgnoreCase.Equals(row.LastName, entry.LastName))
                {
                    // Both row names must be non-blank, and each must equal the entry's name
                    // ignoring case. A row with only a last name never matches by name.
                    return CreateMigrationAssignment(entry, row);
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the assignment from the row and keeps the entry's AssignmentID. The source
        /// address is the row's login or email, not the entry's.
        /// </summary>
        MigrationAssignment CreateMigrationAssignment(MailboxMatchingEntryModel entry, CsvRowDescriptor row)
        {
            MigrationSourceMailbox source = null;
            bool bSourceArchive = !String.IsNullOrEmpty(row.SourceType) && String.Equals(row.SourceType, "Archive", StringComparison.OrdinalIgnoreCase);
            bool bTargetArchive = !String.IsNullOrEmpty(row.TargetType) && String.Equals(row.TargetType, "Archive", StringComparison.OrdinalIgnoreCase);

            if (m_data.IsExchangeMigration)
            {
                Guid temp = Guid.Empty;

                // Exchange sources are keyed by the entry's source ID, which must parse as a GUID;
                // otherwise no assignment is built.
                if (!Guid.TryParse(entry.MigrationSource.SourceID, out temp))
                {
                    return null;
                }

                if (bSourceArchive)
                {
                    source = new MigrationSourceMailboxArchive(temp, row.LoginOrEmail);
                }
                else
                {
                    source = new MigrationSourceMailboxExchange(temp, row.LoginOrEmail);
                }
            }
            else
            {
                // Other migrations build an IMAP source from the row's login and password.
                source = new MigrationSourceMailboxImap(row.LoginOrEmail, row.Password);
            }

            source.FirstName = row.FirstName;
            source.LastName = row.LastName;

            MigrationTarget target = null;

            // An empty target address means no target. Otherwise a TargetType of Archive, ignoring
            // case, selects an archive target, and any other value selects a primary mailbox
            // target.
            if (String.IsNullOrEmpty(row.MatchedToEmail))
            {
                target = new MigrationTargetNone();
            }
            else if (bTargetArchive)
            {
                target = new MigrationTargetSmtpArchive(row.MatchedToEmail);
            }
            else
            {
                target = new MigrationTargetSmtpMailbox(row.MatchedToEmail);
            }

            return new MigrationAssignment(entry.AssignmentID, source, target);
        }

    }
}
