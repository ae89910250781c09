using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SimulaDisplay.UControls;
using Xunit;

// One display, one message loop at a time, as under the host driver.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimulaDisplay.Tests
{
    /// <summary>
    /// Writes the configurations the tests run on and drives the forms as a person at the screen
    /// would. The tests run from the build folder, under a two-screen display.
    /// </summary>
    static class Support
    {
        public static readonly string Root = Path.GetDirectoryName(typeof(Simula).Assembly.Location);
        static int files;

        public static string Temp(string ext)
        {
            return Path.Combine(Path.GetTempPath(), string.Format("simula-{0}-{1}{2}", Process.GetCurrentProcess().Id, files++, ext));
        }

        public static string Area(string type, int left, int top, int width, int height, string extra = "")
        {
            return string.Format("<Widget><Type>WIDGET_TYPE_{0}</Type><Left>{1}</Left><Top>{2}</Top><Width>{3}</Width><Height>{4}</Height>{5}</Widget>",
                type, left, top, width, height, extra);
        }

        /// <summary>A quote area, a photo area and a slow scrolling text on 1024 x 600.</summary>
        public static readonly string Display = Area("MAIN", 10, 20, 700, 400, "<FontSize>32</FontSize><ForeColor>Navy</ForeColor>")
            + Area("PHOTO", 760, 20, 240, 320) + Area("SCROLL", 0, 520, 1024, 80, "<Speed>Low</Speed><DefaultText>请核对</DefaultText>");

        /// <summary>Writes a configuration file, with the marker line that Config.Load requires.</summary>
        public static string Config(string widgets, bool fullscreen = false, string recPath = "comments.rec")
        {
            string path = Temp(".xml");
            File.WriteAllText(path, "<!--CYREVO Simula Display Configuration File-->\n<Configuration><Width>1024</Width><Height>600</Height>"
                + "<BackColor>Ivory</BackColor><BackImage></BackImage><Widgets>" + widgets + "</Widgets><ScreenSaver><Fullscreen>"
                + fullscreen.ToString().ToLower() + "</Fullscreen><AdSourcePath>resource/ads</AdSourcePath></ScreenSaver><CommentsRecPath>"
                + recPath + "</CommentsRecPath></Configuration>");
            return path;
        }

        /// <summary>Shows the display as the host does, runs act on it and closes it.</summary>
        public static void Run(string cfg, Action<Simula> act)
        {
            Simula sim = new Simula(cfg);
            sim.Show();
            try
            {
                Pump(100);
                act(sim);
            }
            finally
            {
                sim.form.Close();
            }
        }

        /// <summary>
        /// Opens the editor on cfg, runs act on it, saves as the editor does and reads the saved
        /// file back. The editor saves to SimulaConfig.xml beside the assembly, which is restored.
        /// </summary>
        public static Config Edit(string cfg, Action<SimulaSetupForm> act)
        {
            string shipped = Path.Combine(Root, "SimulaConfig.xml");
            byte[] original = File.ReadAllBytes(shipped);
            try
            {
                SimulaSetupForm setup = new SimulaSetupForm(new Simula(cfg));
                setup.Show();
                act(setup);
                setup.SaveConfig();
                setup.Close();
                Config saved = new Config();
                saved.Load(shipped);
                return saved;
            }
            finally
            {
                File.WriteAllBytes(shipped, original);
            }
        }

        public static ToolStripItem Item(ContextMenuStrip menu, string text)
        {
            return menu.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        public static VTM2 Quote(Form form)
        {
            return form.Controls.OfType<VTM2>().Single();
        }

        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>Pads texts with "" to the LINE_COUNT lines that VTM2 needs.</summary>
        public static string[] Lines(params string[] texts)
        {
            return texts.Concat(Enumerable.Repeat("", VTM2.LINE_COUNT - texts.Length)).ToArray();
        }

        public static void Pump(int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Answers the first visible form of type T (with the title text, if given) from a timer
        /// started now, so that a modal dialog opened next is answered inside its own loop. The
        /// returned check fails the test when the form never opened or the answer threw.
        /// </summary>
        public static Action WhenOpen<T>(Action<T> answer, string text = null) where T : Form
        {
            Exception failure = null;
            bool answered = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (text == null || f.Text == text));
                if (form == null || answered)
                    return;
                answered = true;
                timer.Stop();
                try
                {
                    answer(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    form.Close();
                }
            };
            timer.Start();
            return () =>
            {
                timer.Dispose();
                if (failure != null)
                    throw new Exception("answering " + typeof(T).Name + " failed", failure);
                Assert.True(answered, typeof(T).Name + " never opened");
            };
        }
    }
}
