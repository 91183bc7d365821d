using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ExchangeMigration.Tests.Forms
{
    /// <summary>
    /// WinForms tests share one thread at a time.
    /// </summary>
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection
    {
    }

    static class Ui
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Any).GetValue(owner);
        }

        /// <summary>
        /// A click as the mouse gives it: press and release at one point of the control.
        /// </summary>
        public static void Click(Control control, int x, int y)
        {
            var args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(control, new object[] { args });
            typeof(Control).GetMethod("OnMouseUp", Any).Invoke(control, new object[] { args });
        }

        /// <summary>
        /// Shows the control on a form until disposed, so that its Load has run.
        /// </summary>
        public static Form Host(Control control)
        {
            var form = new Form { ClientSize = new System.Drawing.Size(480, 340) };
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Runs start (which may show a modal dialog) while a timer, once per tick, answers any
        /// message box that is up or else posts the next step to the message loop (so that a step
        /// may show a message box itself). Returns the message boxes' texts.
        /// </summary>
        public static List<string> Drive(Action start, DialogResult answer, params Action[] steps)
        {
            var texts = new List<string>();
            int next = 0;
            int idle = 0;
            bool bBusy = false;
            Exception failure = null;
            using (var poster = new Control())
            using (var timer = new Timer { Interval = 20 })
            {
                poster.CreateControl();
                timer.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (box != null)
                    {
                        texts.Add(Field<string>(box, "msgbox_text"));
                        box.DialogResult = answer;
                    }
                    else if (next < steps.Length && !bBusy)
                    {
                        Action step = steps[next++];
                        bBusy = true;
                        poster.BeginInvoke((Action)(() =>
                        {
                            try
                            {
                                step();
                            }
                            catch (Exception x)
                            {
                                failure = failure ?? x;
                                next = steps.Length;
                            }
                            bBusy = false;
                        }));
                    }
                    else if (next >= steps.Length && !bBusy && ++idle > 100)
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                            form.DialogResult = DialogResult.Cancel;
                };
                timer.Start();
                start();
            }
            if (failure != null)
                throw new InvalidOperationException("A step failed.", failure);
            return texts;
        }
    }
}
