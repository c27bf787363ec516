/*
 * Drives the WiFi, LAN, USB disk and key checks against this machine through the stubs, and
 * asserts what each form shows and the byte it leaves in its status slot: 1 for a pass, 2 for a
 * fail, 0 while none is written. Each test shows MainForm first and then the check's form from its
 * Entity property.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace Tools.ScreenCheck.Tests
{
    public class DeviceChecksTests
    {
        /// <summary>
        /// This machine's interface that stands in for the device's adapters.
        /// </summary>
        private static NetworkInterface Adapter()
        {
            // First throws when no interface qualifies, so these tests need one; the filter is
            // that of the Net stub's FirstUp(true), except that FirstUp also skips an interface
            // whose first IPv4 address is 0.0.0.0.
            return NetworkInterface.GetAllNetworkInterfaces().First(nic =>
                nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback
                && nic.GetIPProperties().UnicastAddresses.Any(a => a.Address.AddressFamily == AddressFamily.InterNetwork));
        }

        [Fact]
        public void WiFiShowsTheAccessPointAddressAndPasses()
        {
            Ui.Run(() =>
            {
                MainForm.Entity.Show();
                WiFiTestForm check = WiFiTestForm.Entity;
                check.Show();
                // With WLAN off in the host's settings the check fails, whatever the radio reads.
                Assert.True(Ui.Pump(() => Ui.Status()[4] == 2));

                // The check runs again on the form Entity gives after this dispose, now with
                // WLANEnable true; slot 4 is DpcItemEnum.DPC_WIFI.
                check.Dispose();
                Ui.Setting("WLANEnable", "true");
                check = WiFiTestForm.Entity;
                check.Show();
                Assert.True(Ui.Pump(() => Ui.Status()[4] == 1));
                // Bytes go to lowercase hex without padding, joined by dots: 00-1A-2B-03-04-05 is
                // expected as 0.1a.2b.3.4.5. The Laird stub reads the first up, non-loopback
                // interface with or without IPv4, so this holds when that interface is also
                // Adapter's.
                string mac = string.Join(".", Adapter().GetPhysicalAddress().GetAddressBytes().Select(b => Convert.ToString(b, 16)));
                Assert.Equal("MacInfo：" + mac, Ui.Label(check, "lblMacInfo"));
            });
        }

        [Fact]
        public void LanShowsTheAddressesAndPingPassesOnlyWithAnAddress()
        {
            Ui.Run(() =>
            {
                MainForm.Entity.Show();
                LANTestForm check = LANTestForm.Entity;
                check.Show();
                IPInterfaceProperties properties = Adapter().GetIPProperties();
                Assert.Equal("IP:" + properties.UnicastAddresses.First(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Address, Ui.Label(check, "lblIP"));
                Assert.Equal("Gateway:" + properties.GatewayAddresses.First(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Address, Ui.Label(check, "lblGateway"));
                Ui.OnScreen(check, check.Controls["btnPing"]);
                Ui.Tap(check, "btnPing");
                Assert.Equal(1, Ui.Status()[5]);

                // Only the label changes, not the adapter, so the fail in slot 5 (SELFTEST.LAN)
                // shows that the ping is expected to use the address the label shows.
                check.Controls["lblIP"].Text = "IP:0.0.0.0";
                Ui.Tap(check, "btnPing");
                Assert.Equal(2, Ui.Status()[5]);
            });
        }

        [Fact]
        public void UsbDiskCheckRunsWhenTheDiskAppearsAndFailedRecordsFailure()
        {
            string folder = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory("/");
            // The finally block restores the working directory and removes the folder even when an
            // assertion throws, so no later test sees a disk.
            try
            {
                Ui.Run(() =>
                {
                    MainForm.Entity.Show();
                    // A file on the disk that another program holds open fails the check.
                    Directory.CreateDirectory("/Hard Disk");
                    File.WriteAllText("/Hard Disk/TUSB.txt", "");
                    using (new FileStream("/Hard Disk/TUSB.txt", FileMode.Open, FileAccess.Read, FileShare.None))
                    {
                        USBMemoryTestForm.Entity.Show();
                        Assert.True(Ui.Pump(() => Ui.Status()[7] == 2));
                    }
                    USBMemoryTestForm.Entity.Dispose();
                    Directory.Delete("/Hard Disk", true);

                    USBMemoryTestForm check = USBMemoryTestForm.Entity;
                    check.Show();
                    Assert.Equal("USBRemoved", Ui.Label(check, "lblMSG"));
                    // The DeviceMonitor stub polls every 500 ms while anyone is subscribed and
                    // raises the attach off the UI thread; slot 7 is SELFTEST.USBMEMORY.
                    Directory.CreateDirectory("/Hard Disk");
                    Assert.True(Ui.Pump(() => Ui.Status()[7] == 1));
                    Assert.Equal("USBTEST", File.ReadAllText("/Hard Disk/TUSB.txt"));

                    check.Dispose();
                    check = USBMemoryTestForm.Entity;
                    check.Show();
                    Assert.Equal("Exporting", Ui.Label(check, "lblMSG"));
                    Ui.Tap(check, "btnFailed");
                    Assert.Equal(2, Ui.Status()[7]);
                });
            }
            finally
            {
                Directory.SetCurrentDirectory(folder);
                if (Directory.Exists("/Hard Disk")) Directory.Delete("/Hard Disk", true);
            }
        }

        [Fact]
        public void KeysTurnTheirTilesGreenAndPassWhenNoneIsLeft()
        {
            Ui.Run(() =>
            {
                MainForm.Entity.Show();
                KeyTestForm check = KeyTestForm.Entity;
                check.Show();
                Control[] tiles = check.Controls["panel1"].Controls.Cast<Control>().ToArray();
                foreach (Control control in tiles.Append(check.Controls["btnClose"])) Ui.OnScreen(check, control);
                Keys[] keys =
                {
                    Keys.F2, Keys.F3, Keys.F4, Keys.F5, Keys.F6, Keys.F7, Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5,
                    Keys.D6, Keys.D7, Keys.D8, Keys.D9, Keys.Add, Keys.Decimal, Keys.Up, Keys.Left, Keys.Down, Keys.Right, Keys.Escape, Keys.Enter
                };
                Ui.Press(check, Keys.F12);
                Assert.DoesNotContain(tiles, tile => tile.BackColor == Color.Green);
                foreach (Keys key in keys.Take(23)) Ui.Press(check, key);
                Assert.Equal(23, tiles.Count(tile => tile.BackColor == Color.Green));
                Assert.Equal(0, Ui.Status()[8]);
                Ui.Press(check, Keys.Enter);
                Assert.Equal(1, Ui.Status()[8]);

                // Closing after a pass writes 2 over the 1, so the last write to a slot stands.
                Ui.Tap(check, "btnClose");
                Assert.Equal(2, Ui.Status()[8]);
            });
        }
    }
}
