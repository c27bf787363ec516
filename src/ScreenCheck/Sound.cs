/*
 * Holds one shared tap sound, loaded from menusel.wav, that the screen forms play.
 */
using XmasCE.Media.Audios;
using DPC;
using DPC.Core;

namespace Tools.ScreenCheck
{
    public class Sound
    {
        public static IAudio touchSound = new Wave(FilePath.Waves + @"\menusel.wav");
    }
}
