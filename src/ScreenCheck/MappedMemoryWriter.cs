    /*
     * Writes a byte array into a 9-byte named shared memory region through a static writer, so
     * other processes that open the same name can read it.
     */
    using XmasCE.OS.IPC;
namespace Tools.ScreenCheck
{
    public class MappedMemoryWriter
    {
         /// <summary>
       /// Í¨¹ýÄÚ´æ¹²ÏíÌåÐ´Ò»¸ö²¼¶ûÖµ
        /// </summary>
       private static string ScreenAudioCheckMemoryMappedFileName = "DPC_Screen_Audio_Check_Memory";
       /// <summary>
       /// The writer covers all 9 bytes from offset 0.
       /// </summary>
       private static MemoryMappedFile memFile = new MemoryMappedFile(ScreenAudioCheckMemoryMappedFileName, 9);
       /// <summary>
       /// Ô­x = 7
       /// ÐÂx = 9
       /// </summary>
       private static MemoryMappedWriter stateValueWriter = new MemoryMappedWriter(memFile, 0, 9);
        public static void Write(byte[] state)
        {
            stateValueWriter.Write(state);
        }
    }
}
