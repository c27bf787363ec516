namespace Tools.ScreenCheck
{
    /// <summary>
    /// Test types, and the status slots of the checks that write by name. The slots are the
    /// indexes of MainForm.WriteTestStatus.
    /// </summary>
    public static class SELFTEST
    {
        public const int MASTER = 0;
        public const int FRIEND = 1;

        public const int SOUND = 2;
        public const int LAN = 5;
        public const int USBMEMORY = 7;
    }
}
