using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace IXVATO.Tests
{
    /// <summary>
    /// Plays a user's part while a modal dialog runs: each step is tried on a timer tick until it
    /// succeeds, then the next one.
    /// </summary>
    static class Ui
    {
        public static void During(Action modal, params Func<bool>[] steps)
        {
            int next = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                if (next >= steps.Length)
                    return;
                int step = next++;
                if (!steps[step]())
                    next = step;
            };
            timer.Start();
            try
            {
                modal();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            Assert.Equal(steps.Length, next);
        }

        static Form Open(string caption)
        {
            return Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Text == caption);
        }

        /// <summary>
        /// Closes the open dialog with this caption by the given button.
        /// </summary>
        public static Func<bool> Answer(string caption, DialogResult result)
        {
            return () =>
            {
                Form dialog = Open(caption);
                if (dialog == null)
                    return false;
                dialog.DialogResult = result;
                return true;
            };
        }

        /// <summary>
        /// Types into the named boxes of the open form with this caption and clicks a button.
        /// </summary>
        public static Func<bool> Fill(string caption, string button, params string[] nameValuePairs)
        {
            return () =>
            {
                Form form = Open(caption);
                if (form == null)
                    return false;
                for (int i = 0; i < nameValuePairs.Length; i += 2)
                    form.Controls[nameValuePairs[i]].Text = nameValuePairs[i + 1];
                // Clicked from the message queue, not inside this tick: a dialog that the click
                // opens then runs while the timer goes on ticking.
                Button target = (Button)form.Controls[button];
                form.BeginInvoke(new Action(target.PerformClick));
                return true;
            };
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }
    }
}
