using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace PATConfigurator.Tests
{
    /// <summary>Drives the configurator as a user would: private controls and handlers by name, modal windows answered as they open.</summary>
    internal static class Ui
    {
        internal static T Field<T>(object owner, string name)
        {
            // Walks the base types, because private fields of a base class are not returned for
            // the derived type.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            // Fails with the type and field name when a control has been renamed.
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        internal static void Click(object owner, string handler)
        {
            // Handlers are called with a null sender and empty arguments, so this only works for
            // handlers that ignore sender.
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Runs start; each modal window that opens meanwhile is handed, in order, to the next answer (run from the window's message loop, so that it may open windows itself).</summary>
        internal static void Modal(Action start, params Action<Form>[] answers)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            HashSet<Form> seen = new HashSet<Form>();
            // A Windows Forms timer ticks on the UI thread, including inside the modal loops that
            // start opens.
            Timer timer = new Timer() { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // seen makes sure each window gets only one answer while it stays open. Once
                    // the queue is empty, further windows are left alone.
                    if (form.Modal && form.Visible && queue.Count > 0 && seen.Add(form))
                    {
                        Action<Form> answer = queue.Dequeue();
                        // BeginInvoke lets the tick return first. The answer then runs from the
                        // window's own loop and may itself open modal windows.
                        form.BeginInvoke(new Action(() => answer(form)));
                    }
                }
            };
            timer.Start();
            try
            {
                start();
            }
            finally
            {
                // Disposed even when start throws, so the timer cannot answer windows belonging to
                // later tests.
                timer.Dispose();
            }
            // Fewer windows than answers fails the test. Extra windows go unanswered.
            if (queue.Count > 0)
                throw new InvalidOperationException(queue.Count + " expected window(s) did not open");
        }
    }
}
