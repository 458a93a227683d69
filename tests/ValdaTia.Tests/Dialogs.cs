using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

[assembly: Xunit.AssemblyFixture(typeof(UnexpectedDialogs))]

/// <summary>Closes a dialog that a call shows outside Dialogs.Answer, so that the test fails instead of waiting for a user.</summary>
public sealed class UnexpectedDialogs
{
    // A background thread, not a System.Threading.Timer: Mono aborts the timers' scheduler thread at exit,
    // and an abort while it sorts its timers ends the run with a fatal error after all tests passed.
    public UnexpectedDialogs()
    {
        // The thread runs for the life of the process. IsBackground lets the run exit anyway.
        new System.Threading.Thread(delegate ()
        {
            while (true)
            {
                System.Threading.Thread.Sleep(3000);
                // Forms an active Answer is handling are left alone. BeginInvoke is needed because
                // a form belongs to the thread that created it.
                if (!Dialogs.Answering)
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        form.BeginInvoke(new Action(() => { Console.WriteLine("Closed an unexpected dialog: " + Dialogs.Text(form)); form.Close(); }));
            }
        }) { IsBackground = true }.Start();
    }
}

/// <summary>Does what the user of the host does with the wrapper's modal dialogs: reads and closes them.</summary>
static class Dialogs
{
    /// <summary>
    /// The test thread writes this and the watcher thread reads it.
    /// </summary>
    public static volatile bool Answering;

    /// <summary>Runs the call; each dialog it shows is read, handed to answer (if any), then closed. Returns the text of each dialog.</summary>
    public static List<string> Answer(Action call, Action<Form> answer = null)
    {
        var shown = new List<string>();
        // A form that stays open across ticks is read only once.
        var handled = new HashSet<Form>();
        // A Forms timer ticks on the UI thread, even inside a modal dialog's own message loop, so
        // it can close dialogs that block call.
        var timer = new Timer { Interval = 50 };
        timer.Tick += delegate
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && handled.Add(f)).ToArray())
            {
                shown.Add(Text(form));
                answer?.Invoke(form);
                // answer may already have closed the form, for example by clicking a button.
                if (form.Visible)
                    form.Close();
            }
        };
        timer.Start();
        Answering = true;
        try
        {
            call();
        }
        finally
        {
            // This is in finally so a throwing call still stops the timer and hands dialogs back
            // to the watcher.
            Answering = false;
            timer.Dispose();
        }
        return shown;
    }

    public static string Text(Control control)
    {
        // Mono's message box paints its text, which it keeps in a field of its own.
        var painted = control.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var texts = new[] { control.Text, (string)painted?.GetValue(control) ?? "" };
        // The method recurses into child controls and drops empty texts.
        return string.Join("\n", texts.Concat(control.Controls.Cast<Control>().Select(Text)).Where(t => t != ""));
    }

    public static void Click(Form form, string button)
    {
        // Single throws unless exactly one button has this text.
        form.Controls.OfType<Button>().Single(b => b.Text == button).PerformClick();
    }
}
