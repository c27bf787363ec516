// Stand-in for the device maker's platform library DPC.Core: the speaker volume and the
// backlight are levels held in memory, the host's settings come from the program's appSettings,
// and there is no host to notify when the program ends.
using System;
using System.Configuration;
using System.IO;

namespace DPC
{
    public static class FilePath
    {
        /// <summary>
        /// The folder of the wave files, beside the program.
        /// </summary>
        public static string Waves
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Waves"); }
        }
    }
}

namespace DPC.Core
{
    public static class Platform
    {
        public static class Multimedia
        {
            private static uint volume = 50;

            public static uint GetWaveOutVolumePercent() { return volume; }

            public static void SetWaveOutVolumePercent(uint percent) { volume = percent; }
        }

        public static class BackLight
        {
            private static uint level = 50;

            public static uint GetBackLightPercent() { return level; }

            public static void SetBackLightPercent(uint percent) { level = percent; }
        }
    }

    public static class ApplicationEx
    {
        public static void Exit(bool sendConfigUpdateEvent)
        {
            System.Windows.Forms.Application.Exit();
        }
    }
}

namespace DPC.Core.Settings
{
    public static class DPCHost
    {
        public static bool BTEnable { get { return Read("BTEnable"); } }

        public static bool WLANEnable { get { return Read("WLANEnable"); } }

        private static bool Read(string key)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out value) && value;
        }
    }
}
