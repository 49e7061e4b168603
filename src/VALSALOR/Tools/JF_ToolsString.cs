namespace VALSALOR.Tools
{
    public static class JF_ToolsString
    {
        /// <summary>
        /// Fills text on the right with fill up to length, then adds suffix:
        /// ("Delete", 11, ".", ": ") gives "Delete.....: ". Longer text stays as it is.
        /// </summary>
        public static string StringFillToLengthR(string text_p, int length_p, string fill_p, string suffix_p)
        {
            string sRes = text_p;
            while (sRes.Length < length_p)
            {
                sRes = sRes + fill_p;
            }
            return sRes + suffix_p;
        }
    }
}
