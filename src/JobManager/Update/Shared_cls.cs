using Jf.InfoSys;

namespace JobManager.Update
{
    /// <summary>
    /// The state one update run shares: its window, its archive folder and whether any step failed.
    /// </summary>
    public class Shared_cls
    {
        private static Shared_cls _sharedObj = new Shared_cls();

        public InfoSys_cls infoSys_obj;
        public string archiveFolder_DP;
        public bool errorOnUpdate;

        public static Shared_cls GetSharedObj()
        {
            return _sharedObj;
        }
    }
}
