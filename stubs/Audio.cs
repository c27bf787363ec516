// Stand-in for the device maker's XmasCE.Media.Audios: the wave file is read as on the device,
// and the speaker plays nothing.
using System.IO;

namespace XmasCE.Media.Audios
{
    public interface IAudio
    {
        void PlaySound();
    }

    public class Wave : IAudio
    {
        public Wave(string path)
        {
            File.ReadAllBytes(path);
        }

        public void PlaySound()
        {
        }
    }
}
