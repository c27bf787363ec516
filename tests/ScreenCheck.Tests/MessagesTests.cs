/*
 * Tests that commands sent through MainForm.SendNativeMessage switch which check form is visible,
 * and that closing or exiting ends the program. Each test runs on the single UI thread from Ui,
 * which disposes any forms left open afterwards. The menu-command test and the exit test send
 * messages directly, while the chained test starts the program's entry point and taps its forms
 * from the test thread. Log captures console output so the closing line can be asserted.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Tools.Forms;
using Xunit;

namespace Tools.ScreenCheck.Tests
{
    public class MessagesTests
    {
        /// <summary>
        /// Gives the exit test its own ucWndProcForm instance, with no behavior added.
        /// </summary>
        private class NotifiedForm : ucWndProcForm
        {
        }

        /// <summary>
        /// Points Console.Out at a StringWriter while the body runs and restores it in finally, so
        /// a failing assertion cannot leave later tests writing into this log.
        /// </summary>
        private static string Log(Action body)
        {
            TextWriter stdout = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try { body(); }
            finally { Console.SetOut(stdout); }
            return log.ToString();
        }

        [Fact]
        public void CommandsOpenTheirChecksReturnToTheMenuAndClose()
        {
            Ui.Run(() =>
            {
                MainForm menu = MainForm.Entity;
                menu.Show();
                MainForm.SendNativeMessage("DEAD_PIXEL_TEST");
                Assert.True(DeadPixelsForm.Entity.Visible);
                MainForm.SendNativeMessage("DRAWER_TEST");
                Assert.True(DrawerForm.Entity.Visible);
                // Opening one check hides the previous one.
                Assert.False(DeadPixelsForm.Entity.Visible);
                MainForm.SendNativeMessage("AUDIO_TEST");
                Assert.True(AudioTestForm.Entity.Visible);
                MainForm.SendNativeMessage("LIGHT_TEST");
                Assert.True(LightForm.Entity.Visible);
                MainForm.SendNativeMessage("BLE_TEST");
                Assert.True(BleTestForm.Entity.Visible);

                // Returning to the menu and then sending an unknown command must leave the menu as
                // the only visible form.
                MainForm.SendNativeMessage("MainForm");
                MainForm.SendNativeMessage("NO_SUCH_TEST");
                Assert.Equal(new Form[] { menu }, Application.OpenForms.Cast<Form>().Where(form => form.Visible).ToArray());

                string log = Log(() => MainForm.SendNativeMessage("CLOSE_TEST"));
                Assert.Contains("INFO Close ScreenAndAudioTesterExt", log);
                Assert.True(menu.IsDisposed);
                // With no window of that caption nothing is sent.
                MainForm.SendNativeMessage("DEAD_PIXEL_TEST");
                Assert.False(DeadPixelsForm.Entity.Visible);
            });
        }

        [Fact]
        public void FriendRunChainsDeadPixelsAndDrawerThenEnds()
        {
            string log = Log(() =>
            {
                // Main runs on the UI thread with its own message loop, so the test thread waits
                // with Ui.Shown and reaches the forms only through Invoke.
                Task program = Ui.Begin(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "1;" } }));
                DeadPixelsForm dead = Ui.Shown<DeadPixelsForm>();
                MainForm menu = MainForm.Entity;
                Assert.False(menu.Controls["btnLight"].Visible || menu.Controls["btnBle"].Visible || menu.Controls["btnAudio"].Visible);
                // Taps are sent only after enableColor becomes White, waiting at most five
                // seconds.
                Assert.True(SpinWait.SpinUntil(() => Color.White.Equals(Ui.Field(dead, "enableColor")), 5000));
                dead.Invoke(new Action(() =>
                {
                    // Five taps on the form itself are expected to turn btnPassed into "Next" and
                    // hide btnFailed.
                    for (int tap = 0; tap < 5; tap++) Ui.Raise(dead, "OnClick", EventArgs.Empty);
                }));
                Assert.Equal("Next", Ui.Label(dead, "btnPassed"));
                Assert.True(dead.Controls["btnPassed"].Visible);
                Assert.False(dead.Controls["btnFailed"].Visible);
                dead.Invoke(new Action(() => Ui.Tap(dead, "btnPassed")));

                DrawerForm drawer = Ui.Shown<DrawerForm>();
                Assert.False(drawer.Controls["btnFailed"].Visible);
                drawer.Invoke(new Action(() => Ui.Tap(drawer, "btnPassed")));
                Ui.Finish(program);
            });
            Assert.Contains("INFO Close ScreenAndAudioTesterExt", log);
            // After both checks pass, the first two status bytes are 1 and the other seven are 0.
            Assert.Equal(new byte[] { 1, 1, 0, 0, 0, 0, 0, 0, 0 }, Ui.Status());
        }

        [Fact]
        public void ExitNotifyEndsTheProgramAndOtherTextDoesNot()
        {
            Ui.Run(() =>
            {
                NotifiedForm form = new NotifiedForm();
                form.Text = "ScreenAndAudioChecker";
                // Records whether the form is still visible after "EXIT_ATC_EXE", which must not
                // end it, before the notify message does.
                bool openAfterOtherText = false;
                form.Shown += delegate
                {
                    MainForm.SendNativeMessage("EXIT_ATC_EXE");
                    openAfterOtherText = form.Visible;
                    MainForm.SendNativeMessage("EXIT_ATC_EXE_NOTIFY");
                };
                Application.Run(form);
                Assert.True(openAfterOtherText);
                Assert.True(form.IsDisposed);
            });
        }
    }
}
