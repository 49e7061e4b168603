namespace Jf.InfoSys
{
    public class JF_ErrHandler_cls
    {
        /// <summary>
        /// The error-message codes handed to InfoSys_cls.PrintEx.
        /// </summary>
        public enum Appl_ErrMsg_Enum
        {
            err0001_NotSpec = 1
        }
    }
}
