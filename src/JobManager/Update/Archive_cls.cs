/*
 * Moves or deletes the folder of a previous installation under the root directory, creates
 * numbered archive folders and prunes old ones. The constructor finds the old folder by joining
 * the root path with the zip file's folderName and keeps it only if it exists; all later steps
 * read that one path. GetArchiveFolder builds a folder name under the application base directory
 * from a version read out of an ApplicationInfo.cmd file, adding a running number.
 * MoveOldFolderToArchive and CleanUpArchive both read the archive path from the shared object's
 * archiveFolder_DP, so that value has to be set before they are called. Failures are reported
 * through the shared infoSys_obj log and a red status bar, and some of them also set the shared
 * errorOnUpdate flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VALSALOR.Tools;
using Jf.InfoSys;

namespace JobManager.Update
{
    public class Archive_cls
    {
        /// <summary>
        /// Only its folderName is read, once, in SetOldFolder.
        /// </summary>
        private ZipFile_cls _zipFile;
        /// <summary>
        /// Stays null when the folder did not exist at construction time; it is set nowhere else,
        /// so it keeps its value even after the folder is moved or deleted.
        /// </summary>
        private string _oldFolder_DP;
        private string _root_DP;
        /// <summary>
        /// Derived from root_DP in the constructor; these two are the second and third places
        /// searched for the version file.
        /// </summary>
        private string _binServer_DP;
        private string _binClient_DP;

        /// <summary>
        /// The private properties below only pass through to their fields and add no checks.
        /// </summary>
        private ZipFile_cls zipFile
        {
            get
            {
                return _zipFile;
            }

            set
            {
                _zipFile = value;
            }
        }

        private string oldFolder_DP
        {
            get
            {
                return _oldFolder_DP;
            }

            set
            {
                _oldFolder_DP = value;
            }
        }

        private string root_DP
        {
            get
            {
                return _root_DP;
            }

            set
            {
                _root_DP = value;
            }
        }

        private string binServer_DP
        {
            get
            {
                return _binServer_DP;
            }

            set
            {
                _binServer_DP = value;
            }
        }

        private string binClient_DP
        {
            get
            {
                return _binClient_DP;
            }

            set
            {
                _binClient_DP = value;
            }
        }

        /// <summary>
        /// root_DP must be assigned first, because the two bin paths and SetOldFolder are all built
        /// from it. SetOldFolder reads zipFile.folderName, so a null zipFile_p throws here.
        /// </summary>
        public Archive_cls(ZipFile_cls zipFile_p, string root_DP_p)
        {
            zipFile = zipFile_p;
            root_DP = root_DP_p;
            binServer_DP = System.IO.Path.Combine(root_DP, "01-BinServer");
            binClient_DP = System.IO.Path.Combine(root_DP, "02-BinClient");
            SetOldFolder();
        }

        /// <summary>
        /// Does nothing when no old folder was found. The folder keeps its own name inside the
        /// shared archive folder.
        /// </summary>
        public  void MoveOldFolderToArchive() {
            if ( oldFolder_DP != null)
            {
                MoveFolderToArchive(Shared_cls.GetSharedObj().archiveFolder_DP);
            }
        }

        /// <summary>
        /// The existence check makes this a no-op after a successful MoveOldFolderToArchive,
        /// because MoveDirectory deletes the source at its end.
        /// </summary>
        public void DeleteOldFolder()
        {
            if (oldFolder_DP != null && Directory.Exists(oldFolder_DP))
            {
                try
                {
                    string sLog = "";
                    // Prints an empty line as a separator before the info line.
                    Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                    sLog = JF_ToolsString.StringFillToLengthR("Delete", 11, ".", ": ") + JF_ToolsFile.ParsePath_NE(oldFolder_DP);
                    Shared_cls.GetSharedObj().infoSys_obj.PrintInfoLine(ref sLog);

                    // Recursive delete: a single locked or protected file makes it throw, and the
                    // folder may then be left partly deleted.
                    Directory.Delete(oldFolder_DP, true);
                    sLog = JF_ToolsString.StringFillToLengthR("delete OK", 11, ".", ": ") + oldFolder_DP;
                    Shared_cls.GetSharedObj().infoSys_obj.Print(ref  sLog);
                }
                catch (Exception ex)
                {
                    // Logs the exception, turns status bar panels 1 and 3 red and sets
                    // errorOnUpdate so the rest of the update can see that this step failed.
                    JF_ErrHandler_cls.Appl_ErrMsg_Enum errMsg = JF_ErrHandler_cls.Appl_ErrMsg_Enum.err0001_NotSpec;
                    Shared_cls.GetSharedObj().infoSys_obj.PrintEx(ref ex, "", ref errMsg);
                    string sStatus = "Delete Folder ERR";
                    Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionInfo_Panel1(ref sStatus);
                    sStatus = string.Format("Error on deleting folder {0}", JF_ToolsFile.ParsePath_NE(oldFolder_DP));
                    Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel3(ref sStatus);
                    System.Drawing.Color color = System.Drawing.Color.Red;
                    Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel_1und3_BackColor(ref color);
                    Shared_cls.GetSharedObj().errorOnUpdate = true;
                }
            }
        }

        /// <summary>
        /// Leaving oldFolder_DP null disables moving and deleting, and skips the first source in
        /// the version lookup.
        /// </summary>
        private void SetOldFolder()
        {
            string sTemp = System.IO.Path.Combine(root_DP, zipFile.folderName);
            if (Directory.Exists(sTemp))
            {
                oldFolder_DP = sTemp;
            }
        }

        /// <summary>
        /// The folder is placed under the application's base directory, not under root_DP. With
        /// version "3.2" the base name is "Archiv_V3.2"; with no version it is just "Archiv", and
        /// the pattern "Archiv*" then also matches every versioned archive folder, so those raise
        /// the count too.
        /// </summary>
        public string GetArchiveFolder()
        {
            string sVersion = GetVersionFromApplicationInfoCMD();
            string sArchiveFolderDP = "Archiv";
            if (!sVersion.Equals("")) { sArchiveFolderDP = sArchiveFolderDP + "_V" + sVersion; }
            string sArchiveFolder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sArchiveFolderDP);
            string[] sFolders  = Directory.GetDirectories(AppDomain.CurrentDomain.BaseDirectory,
                                                          JF_ToolsFile.ParsePath_N(sArchiveFolder) + "*");
            // The suffix is one more than the number of existing folders the pattern matches, raised
            // past the highest suffix of this name that is left. For example, with version "3.2" and
            // existing "Archiv_V3.2_1" and "Archiv_V3.2_2", the new folder is "Archiv_V3.2_3"; after
            // cleanup left "Archiv_V3.2_3" to "Archiv_V3.2_7", it is "Archiv_V3.2_8".
            int i = 1;
            foreach(var s in sFolders)
            {
                i = i + 1;
            }
            foreach (var s in sFolders)
            {
                int n;
                // Directory.GetDirectories returns full paths under the base directory, so the
                // prefix test is made against the full path. Tails that are not a whole number are
                // skipped, for example "Archiv_V3.2_x"; "Archiv_V3.2_7" yields 7.
                if (s.StartsWith(sArchiveFolder + "_") && int.TryParse(s.Substring(sArchiveFolder.Length + 1), out n) && n >= i) { i = n + 1; }
            }
            sArchiveFolder = sArchiveFolder + "_" + i.ToString();
            // An existing folder is reused as it is. If creating it fails, the path is still
            // returned, so callers get a folder that does not exist.
            if (!Directory.Exists(sArchiveFolder)) {
                try
                {
                    Directory.CreateDirectory(sArchiveFolder);
                }
                catch (Exception ex)
                {
                    JF_ErrHandler_cls.Appl_ErrMsg_Enum errMsg = JF_ErrHandler_cls.Appl_ErrMsg_Enum.err0001_NotSpec;
                    Shared_cls.GetSharedObj().infoSys_obj.PrintEx(ref ex, "", ref errMsg);
                    string sStatus = "Archiv Folder ERR";
                    Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionInfo_Panel1(ref sStatus);
                    sStatus = "Error on creating archiv folder";
                    Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel3(ref sStatus);
                    System.Drawing.Color color = System.Drawing.Color.Red;
                    Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel_1und3_BackColor(ref color);
                    Shared_cls.GetSharedObj().errorOnUpdate = true; 
                }
            }
            return sArchiveFolder;
        }

        /// <summary>
        /// Tries three files in a fixed order (old folder, then server bin, then client bin) and
        /// stops at the first that gives a non-empty version. Any exception ends the search and
        /// returns what was found so far, often "", which leaves the archive name without a
        /// version.
        /// </summary>
        private string GetVersionFromApplicationInfoCMD()
        {
            string sRes = "";
            try
            {
                string sApplInfoDPNE;
                if (oldFolder_DP != null)
                {
                    sApplInfoDPNE = System.IO.Path.Combine(oldFolder_DP, "ApplicationInfo.cmd");
                    GetVersion(sApplInfoDPNE, ref sRes);
                }
                if (sRes.Equals(""))
                {
                    sApplInfoDPNE = System.IO.Path.Combine(binServer_DP, "ApplicationInfo.cmd");
                    GetVersion(sApplInfoDPNE, ref sRes);
                }
                if (sRes.Equals(""))
                {
                    sApplInfoDPNE = System.IO.Path.Combine(binClient_DP, "ApplicationInfo.cmd");
                    GetVersion(sApplInfoDPNE, ref sRes);
                }

            } 	catch (Exception ex)
			{
			}
            return sRes;
        }

        /// <summary>
        /// Leaves version_res_p unchanged when the file is missing, has no matching line or cannot
        /// be read. The prefix test is case-sensitive, and if several lines match, the last one
        /// wins. The value is the rest of the line, not trimmed, so "set JobMgr_VerNumber=3.2 "
        /// gives "3.2 ".
        /// </summary>
        private void GetVersion(string applInfo_DPNE_p, ref string version_res_p)
        {

            if (System.IO.File.Exists(applInfo_DPNE_p)) {
                try
                {
                    string[] sAppInfo = System.IO.File.ReadAllLines(applInfo_DPNE_p);
                    // Only lines that start with exactly this text count; leading spaces or
                    // different casing are not matched.
                    string sSearch = "set JobMgr_VerNumber=";
                    foreach (string s in sAppInfo)
                    {
                        if (s.StartsWith(sSearch)) { 
                            version_res_p = s.Substring(sSearch.Length);
                        }
                    }
                }
                catch (Exception ex) { }
            }
        }

        /// <summary>
        /// The caller has to make sure oldFolder_DP is not null. For archive
        /// "D:\Base\Archiv_V3.2_1" and old folder "C:\Root\App", the target is
        /// "D:\Base\Archiv_V3.2_1\App".
        /// </summary>
        private void MoveFolderToArchive(string targetDir_DP_p)
        {
            DirectoryInfo source = new DirectoryInfo(oldFolder_DP);
            string target = System.IO.Path.Combine(targetDir_DP_p, source.Name);

            try
            {
                string sLog = "";
                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                sLog = JF_ToolsString.StringFillToLengthR("Archiv", 11, ".", ": ") + source.Name;
                Shared_cls.GetSharedObj().infoSys_obj.PrintInfoLine(ref sLog);
                sLog = JF_ToolsString.StringFillToLengthR("From", 11, ".", ": ") + source.FullName;
                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                sLog = JF_ToolsString.StringFillToLengthR("To", 11, ".", ": ") + target;
                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                // A false result is logged only as a Result line; unlike an exception, it changes
                // neither the status bar nor errorOnUpdate.
                if (MoveDirectory(source.FullName, target))
                {
                    sLog = JF_ToolsString.StringFillToLengthR("Result", 11, ".", ": ") + "OK";
                    Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                }
                else {
                    sLog = JF_ToolsString.StringFillToLengthR("Result", 11, ".", ": ") + "ERR om move "+source.Name+" to archive";
                    Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                }
            }
            catch (Exception ex)
            {
                // This catch does not set errorOnUpdate, unlike the ones in DeleteOldFolder and
                // GetArchiveFolder.
                JF_ErrHandler_cls.Appl_ErrMsg_Enum errMsg = JF_ErrHandler_cls.Appl_ErrMsg_Enum.err0001_NotSpec;
                Shared_cls.GetSharedObj().infoSys_obj.PrintEx(ref ex, "", ref errMsg);
                string sStatus = "Archiv Folder ERR";
                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionInfo_Panel1(ref sStatus);
                sStatus = "Error on move folder to archive";
                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel3(ref sStatus);
                System.Drawing.Color color = System.Drawing.Color.Red;
                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel_1und3_BackColor(ref color);
            }
        }

        /// <summary>
        /// Moves the files one at a time instead of the whole directory, so one failing file does
        /// not stop the rest. Any failure sets the result to false but the loop goes on. Files
        /// found to be locked are renamed where they are instead of being moved.
        /// </summary>
        private bool MoveDirectory(string sourceFolder_DP_p, string targetFolder_DP_p)
        {
            bool bRes = true;
            try
            {
                if (!Directory.Exists(targetFolder_DP_p))
                {
                    Directory.CreateDirectory(targetFolder_DP_p);
                }

                // The file list is read once, across all subfolders. Empty subfolders are not
                // recreated in the target, because only the parent folders of moved files are
                // created.
                foreach (var sFile in Directory.GetFiles(sourceFolder_DP_p, "*.*", SearchOption.AllDirectories))
                {
                    try
                    {
                        var fi = new FileInfo(sFile);
                        if (FileInUse(fi))
                        {
                            try
                            {
                                // RenameFile takes a bare new name, so the file stays in its
                                // folder inside the source tree.
                                string sNewName = JF_ToolsFile.ParsePath_N(sFile) + "_" + JF_ToolsFile.ParsePath_E(sFile);
                                string sLog = JF_ToolsString.StringFillToLengthR("Rename", 11, ".", ": ") + "locked File " + JF_ToolsFile.ParsePath_NE(sFile);
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                                sLog = JF_ToolsString.StringFillToLengthR("From", 11, ".", ": ") + sFile;
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                                sLog = JF_ToolsString.StringFillToLengthR("To", 11, ".", ": ") + System.IO.Path.Combine(JF_ToolsFile.ParsePath_DP(sFile), sNewName);
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                                Microsoft.VisualBasic.FileIO.FileSystem.RenameFile(sFile, sNewName);
                                sLog = JF_ToolsString.StringFillToLengthR("Result", 11, ".", ": ") + "OK";
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                            }
                            catch (Exception x)
                            {
                                JF_ErrHandler_cls.Appl_ErrMsg_Enum errMsg = JF_ErrHandler_cls.Appl_ErrMsg_Enum.err0001_NotSpec;
                                Shared_cls.GetSharedObj().infoSys_obj.PrintEx(ref x, "", ref errMsg);
                                string sStatus = "Archiv Folder ERR";
                                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionInfo_Panel1(ref sStatus);
                                sStatus = "Error on renaming file that is in use";
                                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel3(ref sStatus);
                                System.Drawing.Color color = System.Drawing.Color.Red;
                                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel_1und3_BackColor(ref color);
                                // A failed rename counts as a failed move for the whole directory.
                                bRes = false;
                            }
                            

                        }
                        else
                        {
                            // The source path prefix is swapped for the target:
                            // "C:\Root\App\bin\a.dll" becomes
                            // "D:\Base\Archiv_V3.2_1\App\bin\a.dll". Replace changes every place
                            // where the source string occurs in the path, not only the start.
                            string sTargetFile = sFile.Replace(sourceFolder_DP_p, targetFolder_DP_p);
                            if (!Directory.Exists(JF_ToolsFile.ParsePath_DP(sTargetFile))) { 
                                Directory.CreateDirectory(JF_ToolsFile.ParsePath_DP(sTargetFile));
                            }
                            try
                            {
                                // Overwrite is true, so a file already in the target with the same
                                // name is replaced.
                                Microsoft.VisualBasic.FileIO.FileSystem.MoveFile(sFile, sTargetFile, true);
                            }
                            catch (Exception exFile)
                            {
                                string sLog = JF_ToolsString.StringFillToLengthR("Error", 11, ".", ": ") + "archive File " + sFile;
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                                sLog = JF_ToolsString.StringFillToLengthR("From", 11, ".", ": ") + sFile;
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                                sLog = JF_ToolsString.StringFillToLengthR("To", 11, ".", ": ") + sTargetFile;
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                                sLog = JF_ToolsString.StringFillToLengthR("Result", 11, ".", ": ") + "ERR Msg: " + exFile.Message;
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                                bRes = false;
                            }
                        }
                    }
                    catch (Exception exFile)
                    {
                        string sLog = JF_ToolsString.StringFillToLengthR("Error", 11, ".", ": ") + "archive File " + sFile;
                        Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                        JF_ErrHandler_cls.Appl_ErrMsg_Enum errMsg = JF_ErrHandler_cls.Appl_ErrMsg_Enum.err0001_NotSpec;
                        Shared_cls.GetSharedObj().infoSys_obj.PrintEx(ref exFile, "", ref errMsg);
                        bRes = false;
                    }
                }

                // Runs even after failures on single files, so files that could not be moved are
                // removed with the folder unless the delete itself throws. Renamed locked files
                // are still in the source at this point; if the delete throws, the outer catch
                // turns that into false.
                if (Directory.Exists(sourceFolder_DP_p)) { 
                    System.IO.Directory.Delete(sourceFolder_DP_p, true);
                }

            }
            catch (Exception ex)
            {
                JF_ErrHandler_cls.Appl_ErrMsg_Enum errMsg = JF_ErrHandler_cls.Appl_ErrMsg_Enum.err0001_NotSpec;
                Shared_cls.GetSharedObj().infoSys_obj.PrintEx(ref ex, "", ref errMsg);
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Treats a file as in use when it cannot be opened for exclusive read and write. Any
        /// exception counts, so a read-only file or missing access rights also return true and lead
        /// to a rename.
        /// </summary>
        private bool FileInUse(FileInfo file_p)
        {
            try
            {
                var fs = new FileStream(file_p.FullName, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                fs.Close();
            }
            catch (Exception ex)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Does nothing unless archiveFolder_DP is set and exists. The search is top-level only, in
        /// the folder that JF_ToolsFile.ParsePath_DP returns for archiveFolder_DP, so the current
        /// archive folder can be among those found.
        /// </summary>
        public void CleanUpArchive()
        {
            if (Shared_cls.GetSharedObj().archiveFolder_DP != null)
            {
                if (Directory.Exists(Shared_cls.GetSharedObj().archiveFolder_DP))
                {
                    string[] sDirs = Directory.GetDirectories(JF_ToolsFile.ParsePath_DP(Shared_cls.GetSharedObj().archiveFolder_DP),
                                                              "Archiv_*", SearchOption.TopDirectoryOnly);
                    // With five or fewer matching folders nothing is deleted and nothing is
                    // logged.
                    if (sDirs.Length > 5) {
                        string sLog = "";
                        Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                        sLog = JF_ToolsString.StringFillToLengthR("Archiv", 11, ".", ": ") + "Start cleanup";
                        Shared_cls.GetSharedObj().infoSys_obj.PrintInfoLine(ref sLog);
                        List<string> sSortedDirs = new List<string>();
                        sSortedDirs.AddRange(sDirs);
                        // String sort order, but within one version the suffix counts as a number:
                        // "Archiv_V3.2_9" comes before "Archiv_V3.2_10".
                        sSortedDirs.Sort((a, b) => a.Length != b.Length && a.Remove(a.LastIndexOf('_')) == b.Remove(b.LastIndexOf('_')) ? a.Length.CompareTo(b.Length) : string.Compare(a, b));
                        // Deletes every entry except the last five in that order. For example, with
                        // 8 matching folders i runs 0 to 2, so three are removed and five remain.
                        for (int i = 0; i <= (sSortedDirs.Count - 6); i++)
                        {
                            try
                            {
                                Directory.Delete(sSortedDirs[i], true);
                                sLog = JF_ToolsString.StringFillToLengthR("Deleted", 11, ".", ": ") + sSortedDirs[i];
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);

                            }
                            catch (Exception ex)
                            {
                                sLog = "Error on deleting " + sSortedDirs[i];
                                Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);
                                JF_ErrHandler_cls.Appl_ErrMsg_Enum errMsg = JF_ErrHandler_cls.Appl_ErrMsg_Enum.err0001_NotSpec;
                                Shared_cls.GetSharedObj().infoSys_obj.PrintEx(ref ex, "", ref errMsg);
                                string sStatus = "Clean Archiv ERR";
                                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionInfo_Panel1(ref sStatus);
                                sStatus = "Error on cleaning up archiv";
                                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel3(ref sStatus);
                                System.Drawing.Color color = System.Drawing.Color.Red;
                                Shared_cls.GetSharedObj().infoSys_obj.StatusBarSetCurrActionStatusInfo_Panel_1und3_BackColor(ref color);

                            }


                        }
                        // Logged even when some deletions failed.
                        sLog = JF_ToolsString.StringFillToLengthR("Archiv", 11, ".", ": ") + "End cleanup";
                        Shared_cls.GetSharedObj().infoSys_obj.Print(ref sLog);

                    }

                }

            }
        }
    }

    

}
