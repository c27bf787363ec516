using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tools.ScreenCheck.Tests
{
    /// <summary>
    /// Runs each test on one thread that owns every form, as the program's UI thread does, and
    /// taps the forms' controls the way the device's touch screen raises their events.
    /// </summary>
    static class Ui
    {
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable()) action();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs the body on the UI thread, then closes every form it left.
        /// </summary>
        public static void Run(Action body)
        {
            Finish(Begin(body));
        }

        public static Task Begin(Action body)
        {
            TaskCompletionSource<bool> done = new TaskCompletionSource<bool>();
            work.Add(() =>
            {
                Exception error = null;
                try
                {
                    MainForm.TestType = SELFTEST.MASTER;
                    body();
                }
                catch (Exception e) { error = e; }
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                if (error == null) done.SetResult(true);
                else done.SetException(error);
            });
            return done.Task;
        }

        public static void Finish(Task body)
        {
            Assert.True(Task.WaitAny(new[] { body }, 60000) == 0, "the UI thread did not finish the test");
            body.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Waits, off the UI thread, until the program shows its form of type T.
        /// </summary>
        public static T Shown<T>() where T : Form
        {
            FieldInfo entity = typeof(T).GetField("_entity", BindingFlags.Static | BindingFlags.NonPublic);
            T form = null;
            Assert.True(SpinWait.SpinUntil(() => (form = (T)entity.GetValue(null)) != null && form.Visible, 10000));
            return form;
        }

        /// <summary>
        /// Handles the UI thread's messages until the condition holds or five seconds pass.
        /// </summary>
        public static bool Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return until();
        }

        public static void Tap(Control form, string button)
        {
            Raise(form.Controls[button], "OnClick", EventArgs.Empty);
        }

        public static void Raise(Control control, string handler, EventArgs e)
        {
            control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Presses a key the way the message loop delivers it: a key-down message goes to the
        /// focused control through PreProcessMessage, then to its window procedure unless that
        /// handled it.
        /// </summary>
        public static void Press(Form form, Keys key)
        {
            Control focused = form.ActiveControl ?? form;
            Message message = Message.Create(focused.Handle, 0x0100, (IntPtr)key, IntPtr.Zero);
            if (focused.PreProcessMessage(ref message)) return;
            typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(focused, new object[] { message });
        }

        /// <summary>
        /// Sets one of the host's settings in the appSettings that Mono has loaded for this process.
        /// </summary>
        public static void Setting(string key, string value)
        {
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Configuration config = (Configuration)system.GetType().GetField("cfg", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(system);
            config.AppSettings.Settings.Add(key, value);
        }

        /// <summary>
        /// Asserts that the control lies wholly inside the form's client area, where it can be seen
        /// and tapped.
        /// </summary>
        public static void OnScreen(Form form, Control control)
        {
            Assert.True(form.ClientRectangle.Contains(form.RectangleToClient(control.RectangleToScreen(control.ClientRectangle))), control.Name);
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// The nine status bytes, read from the shared memory's file as another program would.
        /// </summary>
        public static byte[] Status()
        {
            string path = Path.Combine(Path.GetTempPath(), "DPC_Screen_Audio_Check_Memory");
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                byte[] status = new byte[9];
                file.Read(status, 0, status.Length);
                return status;
            }
        }

        public static string Label(Control form, string name)
        {
            return form.Controls[name].Text;
        }
    }
}
