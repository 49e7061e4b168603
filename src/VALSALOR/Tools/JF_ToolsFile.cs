using System.IO;

namespace VALSALOR.Tools
{
    /// <summary>
    /// Splits a path: _DP the folder part, _N the name without extension, _E the extension,
    /// _NE the name with extension.
    /// </summary>
    public static class JF_ToolsFile
    {
        public static string ParsePath_DP(string path_p)
        {
            return Path.GetDirectoryName(path_p);
        }

        public static string ParsePath_N(string path_p)
        {
            return Path.GetFileNameWithoutExtension(path_p);
        }

        public static string ParsePath_E(string path_p)
        {
            return Path.GetExtension(path_p);
        }

        public static string ParsePath_NE(string path_p)
        {
            return Path.GetFileName(path_p);
        }
    }
}
