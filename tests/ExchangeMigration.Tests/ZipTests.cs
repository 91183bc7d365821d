using System;
using System.IO;
using C2Zip2.Native.Interop;
using Xunit;

namespace ExchangeMigration.Tests
{
    public class ZipTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder, removed
        /// recursively by Dispose.
        /// </summary>
        readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "ziptests-" + Guid.NewGuid().ToString("N"));

        public ZipTests()
        {
            Directory.CreateDirectory(m_strRoot);
        }

        public void Dispose()
        {
            Directory.Delete(m_strRoot, true);
        }

        string MakeFolder(string name, params string[] files)
        {
            var folder = Path.Combine(m_strRoot, name);
            foreach (var file in files)
            {
                var path = Path.Combine(folder, file);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, "content of " + file);
            }
            // Created after the files, so a call without files still returns an existing, empty
            // folder.
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void RoundTripKeepsNestedFilesAndEmptyFolders()
        {
            var source = MakeFolder("logs", "job.log", "Mailboxes/a/mailbox.log", "Mailboxes/b/other.log");
            // A folder with no files checks that empty directories survive the round trip.
            Directory.CreateDirectory(Path.Combine(source, "Empty"));
            var archive = Path.Combine(m_strRoot, "logs.zip");
            var target = Path.Combine(m_strRoot, "out", "logs");

            Zip.CompressDirectory(source, archive);
            Zip.UncompressArchive(archive, target);

            Assert.Equal("content of job.log", File.ReadAllText(Path.Combine(target, "job.log")));
            Assert.Equal("content of Mailboxes/a/mailbox.log", File.ReadAllText(Path.Combine(target, "Mailboxes", "a", "mailbox.log")));
            Assert.Equal("content of Mailboxes/b/other.log", File.ReadAllText(Path.Combine(target, "Mailboxes", "b", "other.log")));
            Assert.True(Directory.Exists(Path.Combine(target, "Empty")));
        }

        [Fact]
        public void AnExistingArchiveIsReplaced()
        {
            var archive = Path.Combine(m_strRoot, "logs.zip");
            Zip.CompressDirectory(MakeFolder("first", "old.log"), archive);
            // Compressing onto an existing archive must replace it rather than add to it, so
            // old.log must not come back.
            Zip.CompressDirectory(MakeFolder("second", "new.log"), archive);

            var target = Path.Combine(m_strRoot, "out");
            Zip.UncompressArchive(archive, target);

            Assert.True(File.Exists(Path.Combine(target, "new.log")));
            Assert.False(File.Exists(Path.Combine(target, "old.log")));
        }

        [Fact]
        public void MissingFolderOrArchiveFailsBeforeTheNativeCall()
        {
            // These argument failures are raised as .NET file exceptions, not as the
            // InvalidOperationException of a native failure.
            Assert.Throws<DirectoryNotFoundException>(() => Zip.CompressDirectory(Path.Combine(m_strRoot, "none"), Path.Combine(m_strRoot, "a.zip")));
            Assert.Throws<FileNotFoundException>(() => Zip.UncompressArchive(Path.Combine(m_strRoot, "none.zip"), m_strRoot));
        }

        [Fact]
        public void ANativeFailureBecomesInvalidOperationException()
        {
            var notAnArchive = Path.Combine(m_strRoot, "broken.zip");
            File.WriteAllText(notAnArchive, "not a zip");
            var error = Assert.Throws<InvalidOperationException>(() => Zip.UncompressArchive(notAnArchive, Path.Combine(m_strRoot, "out")));
            // The message must name the archive, so a failure can be traced to its file.
            Assert.Contains("broken.zip", error.Message);
        }
    }
}
