using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace fenvilin.Ingenico.Tests
{
    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<App>
    {
    }

    /// <summary>
    /// Runs the main window on its own UI thread, as Program.Main does. Tests begin behind the licence check:
    /// the window's Load handler (the check) is taken off, and the fixture does what Form1_Load does after
    /// the check has passed: LoadInterfaces, GetCashRegisterInit, Listen.
    /// </summary>
    public sealed class App : IDisposable
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public Form1 Form { get; private set; }

        /// <summary>Texts of the message boxes that the harness answered, in order.</summary>
        public readonly List<string> Messages = new List<string>();

        readonly Queue<Action<Form>> dialogs = new Queue<Action<Form>>();
        readonly HashSet<Form> answered = new HashSet<Form>();

        public App()
        {
            var ready = new ManualResetEventSlim();
            Exception failure = null;
            var ui = new Thread(() =>
            {
                Form = new Form1();
                var load = typeof(Form1).GetMethod("Form1_Load", Members);
                Form.Load -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Form, load);
                Form.Load += (s, e) =>
                {
                    try
                    {
                        Form.LoadInterfaces();
                        Form.GetCashRegisterInit(false);
                        Form.Listen("");
                    }
                    catch (Exception ex)
                    {
                        failure = ex;
                    }
                    var timer = new System.Windows.Forms.Timer { Interval = 50 };
                    timer.Tick += (o, a) => AnswerDialogs();
                    timer.Start();
                    ready.Set();
                };
                Application.Run(Form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            if (!ready.Wait(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("the main window did not start");
            }
            if (failure != null)
            {
                throw failure;
            }
            Thread.Sleep(300);
        }

        /// <summary>
        /// Closes the window on its own thread, so that its tray icon and balloon are let go while the
        /// message loop still runs: left to the finalizer at exit, Mono's tray icon writes to the closed
        /// loop's socket and the run ends with an unhandled exception.
        /// </summary>
        public void Dispose()
        {
            Ui(() => Form.Close());
        }

        /// <summary>Runs code on the UI thread.</summary>
        public void Ui(Action action)
        {
            Form.Invoke(action);
        }

        public T Ui<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        /// <summary>A designer field or other member of Form1, read on the UI thread.</summary>
        public T Get<T>(string name)
        {
            return Ui(() =>
            {
                var field = typeof(Form1).GetField(name, Members);
                if (field != null)
                {
                    return (T)field.GetValue(field.IsStatic ? null : Form);
                }
                var property = typeof(Form1).GetProperty(name, Members);
                return (T)property.GetValue(Form);
            });
        }

        /// <summary>
        /// Clicks a menu item or button of the window as a person would (its tab page is brought up first).
        /// Each dialog that the click opens is handed, in order, to the next of <paramref name="answers"/>;
        /// a message box is answered with OK and its text kept in <see cref="Messages"/>.
        /// </summary>
        public void Click(string name, params Action<Form>[] answers)
        {
            lock (dialogs)
            {
                dialogs.Clear();
                foreach (var answer in answers)
                {
                    dialogs.Enqueue(answer);
                }
            }
            Ui(() =>
            {
                var field = typeof(Form1).GetField(name, Members);
                var item = field.GetValue(Form);
                if (item is ToolStripItem menuItem)
                {
                    menuItem.PerformClick();
                    return;
                }
                var button = (Button)item;
                for (Control c = button; c != null; c = c.Parent)
                {
                    if (c is TabPage page)
                    {
                        ((TabControl)page.Parent).SelectedTab = page;
                    }
                }
                button.PerformClick();
            });
        }

        /// <summary>The last message box text, or "" when none was shown since <paramref name="count"/>.</summary>
        public string MessageSince(int count)
        {
            lock (Messages)
            {
                return Messages.Count > count ? Messages[Messages.Count - 1] : "";
            }
        }

        void AnswerDialogs()
        {
            foreach (var open in Application.OpenForms.Cast<Form>().ToList())
            {
                if (open == Form || !open.Visible || answered.Contains(open))
                {
                    continue;
                }
                answered.Add(open);
                var text = open.GetType().GetField("msgbox_text", Members);
                if (text != null)
                {
                    lock (Messages)
                    {
                        Messages.Add((string)text.GetValue(open));
                    }
                    open.DialogResult = DialogResult.OK;
                    continue;
                }
                Action<Form> answer = null;
                lock (dialogs)
                {
                    if (dialogs.Count > 0)
                    {
                        answer = dialogs.Dequeue();
                    }
                }
                if (answer != null)
                {
                    answer(open);
                }
                else
                {
                    open.DialogResult = DialogResult.Cancel;
                }
            }
        }

        /// <summary>Answers a dialog: fills it, then presses OK.</summary>
        public static Action<Form> Ok<TForm>(Action<TForm> fill = null) where TForm : Form
        {
            return f =>
            {
                fill?.Invoke((TForm)f);
                if (f.AcceptButton != null)
                {
                    f.AcceptButton.PerformClick();
                }
                else
                {
                    f.DialogResult = DialogResult.OK;
                }
            };
        }

        /// <summary>Answers a GetInputForm with a text and OK.</summary>
        public static Action<Form> Input(string text)
        {
            return Ok<GetInputForm>(f => f.textBox1.Text = text);
        }

        /// <summary>Sends one message to the gateway as the POS does and answers the reply ("" when none).</summary>
        public string Send(string message)
        {
            using (var client = new TcpClient())
            {
                client.Connect(Dns.GetHostEntry(Dns.GetHostName()).AddressList[0], 11000);
                var stream = client.GetStream();
                stream.ReadTimeout = 120000;
                var bytes = Encoding.GetEncoding(1254).GetBytes(message);
                stream.Write(bytes, 0, bytes.Length);
                var reply = new byte[256];
                int count = stream.Read(reply, 0, reply.Length);
                return Encoding.GetEncoding(1254).GetString(reply, 0, count);
            }
        }

        public static string PaperPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "okc-paper.txt"); }
        }

        /// <summary>Where the paper ends now; <see cref="PaperSince"/> reads what is printed after it.</summary>
        public static long PaperMark()
        {
            return File.Exists(PaperPath) ? new FileInfo(PaperPath).Length : 0;
        }

        public static string PaperSince(long mark)
        {
            if (!File.Exists(PaperPath))
            {
                return "";
            }
            var all = File.ReadAllBytes(PaperPath);
            return Encoding.UTF8.GetString(all, (int)mark, all.Length - (int)mark);
        }

        /// <summary>The window's log (a line per device call, and the errors): its length now, and what was written after it.</summary>
        public static long LogMark()
        {
            return File.Exists("zenvofenIngenicolog.txt") ? new FileInfo("zenvofenIngenicolog.txt").Length : 0;
        }

        public static string LogSince(long mark)
        {
            byte[] all = File.ReadAllBytes("zenvofenIngenicolog.txt");
            return Encoding.UTF8.GetString(all, (int)mark, all.Length - (int)mark);
        }

        /// <summary>The lines of the transaction list (tabPage1).</summary>
        public string ListText()
        {
            return Ui(() => string.Join("\n", Get<ListBox>("m_listTransaction").Items.Cast<object>()));
        }
    }
}
