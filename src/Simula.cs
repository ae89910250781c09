/*
 * Loads the settings and, during construction, checks whether the comments path names a reachable
 * host. It switches that path to an HTTP URL or to a local file. It then opens the display form or
 * a modal setup form. The current display form is kept in form, which setup closes and idle
 * changes are forwarded to.
 */
using System;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;

namespace SimulaDisplay
{
    public class Simula
    {
        public Config Cfg;
        public SimulaForm form;

        public Simula(string cfgFile = null)
        {
            Cfg = new Config();
            Cfg.Load(cfgFile);
            form = null;

            TestRecpath();
        }

        bool Ping(string ip)
        {
            Ping pingSender = new Ping ();
            PingOptions options = new PingOptions();
            options.DontFragment = true;

            string data = "Test Data!";
            byte[] buffer = Encoding.ASCII.GetBytes(data);

            // Wait 'timeout' milliseconds for a reply.
            int timeout = 1000;

            // Sends one echo with a 1000 ms timeout; any status other than Success, including a
            // timeout, counts as unreachable.
            PingReply reply = pingSender.Send(ip, timeout, buffer, options);

            if (reply.Status == IPStatus.Success)
            {
                return true;
            }
            return false;
        }

        void TestRecpath()
        {
            // Takes the first four dotted groups of one to three digits anywhere in the path,
            // without range checks; with no match the path is left unchanged.
            Match m= Regex.Match(Cfg.CommentsRecPath, @"\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}");
            if (m.Success) { 
                if(Ping(m.Value)) { 
                    // Replaces the whole path, not just the matched part, with that host's
                    // comments.php URL.
                    Cfg.CommentsRecPath = String.Format("http://{0}/comments.php",m.Value);
                }
                else {
                    Cfg.CommentsRecPath = "comments.rec";
                    Config.SendMessage2Host(1026, 0, 0);
                }
            }
        }

        public void Show()
        {
            form = new SimulaForm(Cfg);
            form.ShowNormal();
        }

        public void ShowSetup()
        {
            // Closes and drops the display form so the setup dialog runs alone; a later Show
            // creates a new one.
            if (form != null)
            {
                form.Close();
                form.Dispose();
                form = null;
            }

            SimulaSetupForm sf = new SimulaSetupForm(this);
            sf.ShowDialog();
            // Settings are saved once the dialog returns, however it was closed.
            sf.SaveConfig();
            sf.Dispose();
        }

        public void SetIdle(bool idle)
        {
            // Ignored when no display form is open.
            if (form != null)
            {
                form.Idle = idle;
            }
        }


    }
}
