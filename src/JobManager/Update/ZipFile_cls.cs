using VALSALOR.Tools;

namespace JobManager.Update
{
    /// <summary>
    /// One update package, a .zip file. Its name without extension is the installation folder it
    /// replaces under the root folder.
    /// </summary>
    public class ZipFile_cls
    {
        private string _folderName;

        public ZipFile_cls(string zipFile_DPNE_p)
        {
            _folderName = JF_ToolsFile.ParsePath_N(zipFile_DPNE_p);
        }

        public string folderName
        {
            get
            {
                return _folderName;
            }
        }
    }
}
