// Stand-in for the device maker's XmasCE.Application.Core.DeviceMonitor: the USB disk counts as
// attached while its mount folder \Hard Disk exists, polled while anyone is subscribed.
using System.IO;
using System.Threading;

namespace XmasCE.Application.Core
{
    public delegate void OnUSBDetectNotificatonHandler(object sender, string diskName, bool bAttached);

    public static class DeviceMonitor
    {
        private const string DiskFolder = @"\Hard Disk";
        private static readonly object sync = new object();
        private static OnUSBDetectNotificatonHandler handlers;
        private static Timer poll;
        private static bool attached;

        public static bool IsUsbDiskAttached
        {
            get { return Directory.Exists(DiskFolder); }
        }

        /// <summary>
        /// Raised, off the UI thread, when the disk is attached or removed.
        /// </summary>
        public static event OnUSBDetectNotificatonHandler OnUSBDetectNotificaton
        {
            add
            {
                lock (sync)
                {
                    if (handlers == null)
                    {
                        attached = IsUsbDiskAttached;
                        poll = new Timer(Poll, null, 500, 500);
                    }
                    handlers += value;
                }
            }
            remove
            {
                lock (sync)
                {
                    handlers -= value;
                    if (handlers == null && poll != null)
                    {
                        poll.Dispose();
                        poll = null;
                    }
                }
            }
        }

        private static void Poll(object state)
        {
            OnUSBDetectNotificatonHandler notify;
            bool now = IsUsbDiskAttached;
            lock (sync)
            {
                if (now == attached) return;
                attached = now;
                notify = handlers;
            }
            if (notify != null) notify(null, "Hard Disk", now);
        }
    }
}
