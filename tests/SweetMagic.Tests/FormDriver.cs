using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace SweetMagic.Tests
{
    /// <summary>
    /// Drives the program's forms as a person would: sets their controls, calls their own
    /// handlers, and answers the dialogs they open.
    /// </summary>
    static class FormDriver
    {
        private const BindingFlags Member = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(object form, string field)
        {
            for (Type type = form.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, Member);
                if (info != null)
                {
                    return (T)info.GetValue(form);
                }
            }
            throw new MissingFieldException(form.GetType().Name, field);
        }

        public static void SetText(object form, string field, string text)
        {
            Get<Control>(form, field).Text = text;
        }

        /// <summary>
        /// Calls the form's own event handler, as a click on its control does.
        /// </summary>
        public static void Click(object form, string handler)
        {
            MethodInfo method = null;
            for (Type type = form.GetType(); method == null; type = type.BaseType)
            {
                method = type.GetMethod(handler, Member);
            }
            try
            {
                method.Invoke(form, new object[] { null, EventArgs.Empty });
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        /// <summary>
        /// An OK button: DialogResult OK as the button gives it, then its handler, which may
        /// keep the dialog open.
        /// </summary>
        public static void ClickOK(Form form, string handler)
        {
            form.DialogResult = DialogResult.OK;
            Click(form, handler);
        }

        /// <summary>
        /// Answers a message box with its Yes or OK button and returns its text.
        /// </summary>
        public static string AnswerMessageBox(Form box)
        {
            MessageBoxButtons buttons = Get<MessageBoxButtons>(box, "msgbox_buttons");
            box.DialogResult = buttons == MessageBoxButtons.YesNo || buttons == MessageBoxButtons.YesNoCancel ? DialogResult.Yes : DialogResult.OK;
            return Get<string>(box, "msgbox_text");
        }

        public static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>
        /// Runs action while a timer hands each form that opens, once, to answer. A failed
        /// answer, or a form still open ten seconds after its answer, closes every open form and
        /// fails the run.
        /// </summary>
        public static void WithDialogs(Action action, Action<Form> answer)
        {
            Dictionary<Form, int> answered = new Dictionary<Form, int>();
            Exception failure = null;
            int ticks = 0;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                ticks++;
                foreach (Form form in new List<Form>(OpenForms()))
                {
                    if (!form.Visible)
                    {
                        continue;
                    }
                    if (!answered.ContainsKey(form))
                    {
                        answered[form] = ticks;
                        // Posted, so that a dialog the answer opens runs outside this tick.
                        form.BeginInvoke((MethodInvoker)delegate
                        {
                            try
                            {
                                answer(form);
                            }
                            catch (Exception ex)
                            {
                                failure = failure ?? ex;
                            }
                        });
                    }
                    else if (ticks - answered[form] > 200)
                    {
                        failure = failure ?? new InvalidOperationException(form.GetType().Name + " stayed open: " + form.Text);
                    }
                }
                if (failure != null)
                {
                    foreach (Form form in new List<Form>(OpenForms()))
                    {
                        form.Close();
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            if (failure != null)
            {
                throw failure;
            }
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms)
            {
                yield return form;
            }
        }
    }
}
