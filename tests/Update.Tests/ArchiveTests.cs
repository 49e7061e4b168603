using System;
using System.Drawing;
using System.IO;
using Jf.InfoSys;
using JobManager.Update;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Update.Tests
{
    /// <summary>
    /// All tests share the Shared_cls singleton and the Archiv* entries in the base directory,
    /// which is why parallel runs are disabled for the assembly.
    /// </summary>
    public class ArchiveTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own temp root.
        /// </summary>
        private readonly string root_DP = Path.Combine(Path.GetTempPath(), "UpdateTests_" + Guid.NewGuid().ToString("N"));
        private readonly InfoSys_cls infoSys = new InfoSys_cls();

        public ArchiveTests()
        {
            Directory.CreateDirectory(root_DP);
            // Clears leftovers from an earlier run that stopped before Dispose.
            RemoveArchives();
            Shared_cls shared = Shared_cls.GetSharedObj();
            // The singleton outlives each test, so its state is reset here.
            shared.infoSys_obj = infoSys;
            shared.archiveFolder_DP = null;
            shared.errorOnUpdate = false;
        }

        public void Dispose()
        {
            RemoveArchives();
            Directory.Delete(root_DP, true);
            infoSys.Dispose();
        }

        private static void RemoveArchives()
        {
            foreach (string s in Directory.GetFileSystemEntries(AppDomain.CurrentDomain.BaseDirectory, "Archiv*"))
            {
                if (Directory.Exists(s)) Directory.Delete(s, true); else File.Delete(s);
            }
        }

        private string MakeClientFolder()
        {
            string client_DP = Path.Combine(root_DP, "02-BinClient");
            Directory.CreateDirectory(Path.Combine(client_DP, "sub"));
            // The 3.2 in this file shows up in the expected archive name Archiv_V3.2_1.
            File.WriteAllText(Path.Combine(client_DP, "ApplicationInfo.cmd"), "@echo off\r\nset JobMgr_VerNumber=3.2\r\n");
            File.WriteAllText(Path.Combine(client_DP, "sub", "a.dll"), "a");
            return client_DP;
        }

        [Fact]
        public void UpdateArchivesTheOldFolderWithItsLayoutAndRemovesIt()
        {
            string client_DP = MakeClientFolder();

            Program_cls.RunUpdate(new[] { root_DP, "02-BinClient.zip" });

            string archive_DP = Shared_cls.GetSharedObj().archiveFolder_DP;
            // The suffix is 1 because the constructor removed every earlier archive.
            Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archiv_V3.2_1"), archive_DP);
            Assert.Equal("a", File.ReadAllText(Path.Combine(archive_DP, "02-BinClient", "sub", "a.dll")));
            Assert.True(File.Exists(Path.Combine(archive_DP, "02-BinClient", "ApplicationInfo.cmd")));
            Assert.False(Directory.Exists(client_DP));
            Assert.False(Shared_cls.GetSharedObj().errorOnUpdate);
        }

        [Fact]
        public void UpdateWithoutPackageArchivesNothingAndTellsTheUsage()
        {
            MakeClientFolder();

            Program_cls.RunUpdate(new[] { root_DP });

            Assert.Null(Shared_cls.GetSharedObj().archiveFolder_DP);
            Assert.Contains("Usage", infoSys.logBox_obj.Text);
            Assert.Contains("Usage", infoSys.panel3_obj.Text);
        }

        [Fact]
        public void CleanUpArchiveKeepsTheLastFiveInSortOrder()
        {
            string base_DP = AppDomain.CurrentDomain.BaseDirectory;
            // Seven folders against a limit of five, so only 1 and 2 should go.
            for (int i = 1; i <= 7; i++)
            {
                Directory.CreateDirectory(Path.Combine(base_DP, "Archiv_V1.0_" + i));
            }
            Shared_cls.GetSharedObj().archiveFolder_DP = Path.Combine(base_DP, "Archiv_V1.0_7");

            new Archive_cls(new ZipFile_cls("none.zip"), root_DP).CleanUpArchive();

            string[] sLeft = Directory.GetDirectories(base_DP, "Archiv_*");
            // A name sort matches numeric order only while the suffixes are single digits 1 to 7.
            // A suffix of 10 would sort before 2.
            Array.Sort(sLeft);
            Assert.Equal(new[] { "3", "4", "5", "6", "7" }, Array.ConvertAll(sLeft, s => s.Substring(s.Length - 1)));
        }

        [Fact]
        public void LockedFileIsRenamedRatherThanMoved()
        {
            string client_DP = MakeClientFolder();
            string archive_DP;
            // FileShare.None keeps the file locked for the whole move, so it cannot be moved.
            using (new FileStream(Path.Combine(client_DP, "sub", "a.dll"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Archive_cls archive = new Archive_cls(new ZipFile_cls("02-BinClient.zip"), root_DP);
                archive_DP = archive.GetArchiveFolder();
                Shared_cls.GetSharedObj().archiveFolder_DP = archive_DP;
                archive.MoveOldFolderToArchive();
            }

            // The locked file is renamed in place to a_.dll and logged, while the other files are
            // still archived.
            Assert.Contains("locked File a.dll", infoSys.logBox_obj.Text);
            Assert.Contains(Path.Combine(client_DP, "sub", "a_.dll"), infoSys.logBox_obj.Text);
            Assert.False(File.Exists(Path.Combine(archive_DP, "02-BinClient", "sub", "a.dll")));
            Assert.True(File.Exists(Path.Combine(archive_DP, "02-BinClient", "ApplicationInfo.cmd")));
        }

        [Fact]
        public void ArchiveFolderThatCannotBeCreatedMarksTheUpdateFailed()
        {
            // A file takes the name the archive folder would get, so creating the folder fails.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Archiv_1"), "");

            new Archive_cls(new ZipFile_cls("02-BinClient.zip"), root_DP).GetArchiveFolder();

            Assert.True(Shared_cls.GetSharedObj().errorOnUpdate);
            Assert.Equal(Color.Red, infoSys.panel1_obj.BackColor);
            Assert.Equal(Color.Red, infoSys.panel3_obj.BackColor);
            Assert.Equal("Archiv Folder ERR", infoSys.panel1_obj.Text);
        }
    }
}
