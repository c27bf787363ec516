/*
 * Five tests open a check from its MainForm button, step through the form and assert the button's
 * new caption and the slot's byte, 1 for a pass and 2 for a fail; the last test calls
 * WriteTestStatus directly to pin its range of slots 0 to 8.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DPC.Core;
using Xunit;

namespace Tools.ScreenCheck.Tests
{
    public class MenuChecksTests
    {
        [Fact]
        public void DeadPixelsShowsFiveColoursThenSucceedPasses()
        {
            Ui.Run(() =>
            {
                MainForm menu = MainForm.Entity;
                menu.Show();
                Ui.Tap(menu, "btnDeadPixels");
                DeadPixelsForm check = DeadPixelsForm.Entity;
                Assert.True(check.Visible);
                Assert.True(Ui.Pump(() => Color.White.Equals(Ui.Field(check, "enableColor"))));
                // Each click moves enableColor one step through White, Red, Green, Black, Blue and
                // back to White; btnPassed stays hidden until the colour is back to White, when
                // both verdict buttons show.
                foreach (Color colour in new[] { Color.Red, Color.Green, Color.Black, Color.Blue })
                {
                    Ui.Raise(check, "OnClick", EventArgs.Empty);
                    check.Refresh();
                    Assert.Equal(colour, Ui.Field(check, "enableColor"));
                    Assert.False(check.Controls["btnPassed"].Visible);
                }
                Ui.Raise(check, "OnClick", EventArgs.Empty);
                check.Refresh();
                Assert.Equal(Color.White, Ui.Field(check, "enableColor"));
                Assert.True(check.Controls["btnPassed"].Visible && check.Controls["btnFailed"].Visible);

                Ui.Tap(check, "btnPassed");
                // The caption gains (PASS) on a pass and (Fail) on a fail, as Light(Fail) and
                // Drawer(Fail) show; slot 0 is DpcItemEnum.DeadPixels.
                Assert.Equal("DeadPixel(PASS)", Ui.Label(menu, "btnDeadPixels"));
                Assert.Equal(1, Ui.Status()[0]);
            });
        }

        [Fact]
        public void DrawerListsTapsClearsAndRecordsFailure()
        {
            Ui.Run(() =>
            {
                MainForm menu = MainForm.Entity;
                menu.Show();
                Ui.Tap(menu, "btnDrawer");
                DrawerForm check = DrawerForm.Entity;
                Assert.True(check.Visible);
                Ui.Raise(check, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 12, 34, 0));
                // One tap at (12,34) adds one line ending in CR LF.
                Assert.Equal("Coordinate:(12,34)\r\n", Ui.Field(check, "text"));
                Ui.Tap(check, "btnClear");
                Assert.Equal("", Ui.Field(check, "text"));
                // The 20th tap since the last wipe or Clear empties the list, its own line included.
                for (int tap = 1; tap <= 20; tap++)
                    Ui.Raise(check, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, tap, tap, 0));
                Assert.Equal("", Ui.Field(check, "text"));

                Ui.Tap(check, "btnFailed");
                Assert.Equal("Drawer(Fail)", Ui.Label(menu, "btnDrawer"));
                // Slot 1 is DpcItemEnum.DPC_Touch_BT.
                Assert.Equal(2, Ui.Status()[1]);
            });
        }

        [Fact]
        public void AudioStepsTheVolumeWithinItsRangeThenPasses()
        {
            Ui.Run(() =>
            {
                MainForm menu = MainForm.Entity;
                menu.Show();
                Ui.Tap(menu, "btnAudio");
                AudioTestForm check = AudioTestForm.Entity;
                Assert.True(check.Visible);
                // Each tap steps the volume by 10, as the single btnDown from 100 to 90 shows;
                // from the stub's start of 50 five taps reach 100 and the other six stay there,
                // and 11 taps reach 100 from any start.
                for (int tap = 0; tap < 11; tap++) Ui.Tap(check, "btnUp");
                Assert.Equal(100u, Platform.Multimedia.GetWaveOutVolumePercent());
                Ui.Raise(check.Controls["btnUp"], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                // Holding btnUp at the top must leave mousePressTimer stopped; the 90 below also
                // proves the hold left the volume at 100.
                Assert.True(Ui.Pump(() => !((Timer)Ui.Field(check, "mousePressTimer")).Enabled));
                Ui.Tap(check, "btnDown");
                Assert.Equal(90u, Platform.Multimedia.GetWaveOutVolumePercent());

                Ui.Tap(check, "btnPassed");
                Assert.Equal("Audio(PASS)", Ui.Label(menu, "btnAudio"));
                Assert.Equal(1, Ui.Status()[2]);
            });
        }

        [Fact]
        public void LightStepsTheBacklightWithinItsRangeThenPasses()
        {
            Ui.Run(() =>
            {
                MainForm menu = MainForm.Entity;
                menu.Show();
                Ui.Tap(menu, "btnLight");
                LightForm check = LightForm.Entity;
                Assert.True(check.Visible);
                // Eleven taps of btnDown reach 0 from any start up to 110, and neither the extra
                // taps nor the held btnDown go below it: one btnUp then gives 10.
                for (int tap = 0; tap < 11; tap++) Ui.Tap(check, "btnDown");
                Assert.Equal(0u, Platform.BackLight.GetBackLightPercent());
                Ui.Raise(check.Controls["btnDown"], "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
                Assert.True(Ui.Pump(() => !((Timer)Ui.Field(check, "mousePressTimer")).Enabled));
                Ui.Tap(check, "btnUp");
                Assert.Equal(10u, Platform.BackLight.GetBackLightPercent());

                Ui.Tap(check, "btnPassed");
                Assert.Equal("Light(PASS)", Ui.Label(menu, "btnLight"));
                Assert.Equal(1, Ui.Status()[3]);
            });
        }

        [Fact]
        public void BleCloseRecordsFailure()
        {
            Ui.Run(() =>
            {
                MainForm menu = MainForm.Entity;
                menu.Show();
                Ui.Tap(menu, "btnBle");
                BleTestForm check = BleTestForm.Entity;
                Assert.True(check.Visible);

                // Closing without a verdict counts as a fail in slot 6.
                Ui.Tap(check, "btnClose");
                Assert.Equal("Ble(Fail)", Ui.Label(menu, "btnBle"));
                Assert.Equal(2, Ui.Status()[6]);
            });
        }

        [Fact]
        public void WriteTestStatusRelabelsAndWritesOnlySlotsZeroToEight()
        {
            Ui.Run(() =>
            {
                MainForm menu = MainForm.Entity;
                // Nine zero bytes before any write: slots 0 to 8, none written yet.
                Assert.Equal(new byte[9], Ui.Status());
                menu.WriteTestStatus(3, false);
                Assert.Equal("Light(Fail)", Ui.Label(menu, "btnLight"));
                menu.WriteTestStatus(8, true);
                Assert.Equal(new byte[] { 0, 0, 0, 2, 0, 0, 0, 0, 1 }, Ui.Status());

                // Indexes 9 and -1 are ignored, so the bytes stay as they were.
                menu.WriteTestStatus(9, true);
                menu.WriteTestStatus(-1, true);
                Assert.Equal(new byte[] { 0, 0, 0, 2, 0, 0, 0, 0, 1 }, Ui.Status());
            });
        }
    }
}
