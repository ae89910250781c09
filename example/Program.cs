// The host driver's part and no more: it loads SimulaDisplay, shows the display on the second
// screen and hands each command read from standard input to the matching public member.
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SimulaDisplay;
using SimulaDisplay.UControls;

static class Program
{
    static Simula sim;
    /// <summary>
    /// Posts to the main thread's message loop; Send blocks the reader until the call has run
    /// there.
    /// </summary>
    static SynchronizationContext ui;

    [STAThread]
    static void Main(string[] args)
    {
        Console.InputEncoding = Encoding.UTF8;
        sim = new Simula(args.Length > 0 ? args[0] : null);
        sim.Show();
        // Created on the main thread before the reader starts, because ReadCommands uses it.
        ui = new WindowsFormsSynchronizationContext();
        // As a background thread it does not keep the process alive after the loop ends.
        new Thread(ReadCommands) { IsBackground = true }.Start();
        // There is no main form, so ReadCommands ends the loop with Application.Exit.
        Application.Run();
    }

    static void ReadCommands()
    {
        string line;
        // Stops at end of input, when ReadLine returns null, or at the line quit.
        while ((line = Console.ReadLine()) != null && line != "quit")
        {
            // A failing command prints its message and the next line is read.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
        ui.Send(_ => Application.Exit(), null);
    }

    // VTM2 needs LINE_COUNT entries, so a short list is padded with "".
    static string[] Padded(string list)
    {
        // A list longer than LINE_COUNT is kept whole; Math.Max keeps the pad count from going
        // negative.
        string[] texts = list.Split('|');
        return texts.Concat(Enumerable.Repeat("", Math.Max(0, VTM2.LINE_COUNT - texts.Length))).ToArray();
    }

    static void Run(string line)
    {
        string[] cmd = line.Split(new char[] { ' ' }, 2);
        string arg = cmd.Length > 1 ? cmd[1] : "";
        // "N text" of line, xline and linestyle.
        string[] numbered = arg.Split(new char[] { ' ' }, 2);
        string text = numbered.Length > 1 ? numbered[1] : "";
        SimulaForm form = sim.form;
        // An unknown command name does nothing.
        switch (cmd[0])
        {
            case "show": ui.Send(_ => sim.Show(), null); break;
            case "setup": ui.Send(_ => sim.ShowSetup(), null); break;
            case "idle": sim.SetIdle(arg == "on"); break;
            case "line": form.SetLine(int.Parse(numbered[0]), text); break;
            case "xline": form.SetxLine(int.Parse(numbered[0]), text); break;
            case "lines": form.SetLines(Padded(arg)); break;
            case "xlines": form.SetxLines(Padded(arg)); break;
            case "linestyle": form.SetLineStyle(int.Parse(numbered[0]), text); break;
            case "resetstyles": form.ResetLineStyles(); break;
            case "drawstyle": form.SetDrawStyle(arg); break;
            case "image": form.ShowImage(arg); break;
            case "photo": form.ShowPhoto(arg); break;
            case "textfile": form.ShowTextFile(arg); break;
            case "clear": form.ClearAll(); break;
            case "feedback":
                // Needs six |-separated fields, the last two integers; with fewer fields the index
                // throws and ReadCommands prints the message.
                string[] f = arg.Split('|');
                form.AskforFeedback(f[0], f[1], f[2], f[3], int.Parse(f[4]), int.Parse(f[5]));
                Console.WriteLine(form.fb_result);
                break;
        }
    }
}
