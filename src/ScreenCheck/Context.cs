namespace Tools.ScreenCheck
{
    public class Context
    {
        /// <summary>
        /// Status slots of the checks, the indexes of MainForm.WriteTestStatus.
        /// </summary>
        public enum DpcItemEnum
        {
            DeadPixels = 0,
            DPC_Touch_BT = 1,
            DPC_WIFI = 4
        }
    }
}
