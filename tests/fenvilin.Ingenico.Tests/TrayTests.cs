using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace fenvilin.Ingenico.Tests
{
    [Collection("app")]
    public class TrayTests
    {
        readonly App app;

        public TrayTests(App app)
        {
            this.app = app;
        }

        [DllImport("libX11.so.6")]
        static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);

        [DllImport("libX11.so.6")]
        static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, IntPtr[] data, int count);

        [DllImport("libX11.so.6")]
        static extern int XDeleteProperty(IntPtr display, IntPtr window, IntPtr property);

        [DllImport("libX11.so.6")]
        static extern int XSync(IntPtr display, bool discard);

        /// <summary>
        /// Xvfb has no window manager, so nothing minimises the window. This does what a window
        /// manager does when the user minimises the window: it sets the window's
        /// _NET_WM_STATE_HIDDEN, which Mono reads as WindowState and answers with Resize; and once
        /// the window is withdrawn (hidden), it removes the state again.
        /// </summary>
        void WindowManager(bool minimised)
        {
            app.Ui(() =>
            {
                const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
                var swf = typeof(Form).Assembly;
                var display = (IntPtr)swf.GetType("System.Windows.Forms.XplatUIX11").GetField("DisplayHandle", Members).GetValue(null);
                var hwnd = swf.GetType("System.Windows.Forms.Hwnd");
                var window = (IntPtr)hwnd.GetField("whole_window", Members).GetValue(hwnd.GetMethod("ObjectFromHandle").Invoke(null, new object[] { app.Form.Handle }));
                var state = XInternAtom(display, "_NET_WM_STATE", false);
                if (minimised)
                {
                    XChangeProperty(display, window, state, (IntPtr)4 /* XA_ATOM */, 32, 0, new[] { XInternAtom(display, "_NET_WM_STATE_HIDDEN", false) }, 1);
                }
                else
                {
                    XDeleteProperty(display, window, state);
                }
                // Waits for the server's answer, then lets the window handle it.
                XSync(display, false);
                Application.DoEvents();
            });
        }

        bool Visible()
        {
            return app.Ui(() => app.Form.Visible);
        }

        [Fact]
        public void MinimiseHidesToTheTrayAndShowBringsTheWindowBack()
        {
            var icon = app.Get<NotifyIcon>("notify_Icon");
            app.Ui(() => icon.Visible = false);

            WindowManager(true);
            bool hidden = !Visible(), inTray = app.Ui(() => icon.Visible);
            WindowManager(false);
            app.Click("gösterToolStripMenuItem");
            // Lets the harness see the tray balloon before another test queues its answers.
            Thread.Sleep(200);

            Assert.True(hidden, "hidden");
            Assert.True(inTray, "tray");
            Assert.True(Visible(), "shown");
            Assert.Equal(FormWindowState.Normal, app.Ui(() => app.Form.WindowState));
        }

        [Fact]
        public void ExitAsksTheProgramToExit()
        {
            // Application.Exit asks each open window to close; this one refuses, so the run goes on.
            var reasons = new List<CloseReason>();
            FormClosingEventHandler refuse = (s, e) =>
            {
                reasons.Add(e.CloseReason);
                e.Cancel = true;
            };
            app.Ui(() => app.Form.FormClosing += refuse);

            app.Click("çıkışToolStripMenuItem1");

            app.Ui(() => app.Form.FormClosing -= refuse);
            Assert.Equal(CloseReason.ApplicationExitCall, Assert.Single(reasons));
            Assert.True(Visible());
        }
    }
}
