using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace oyvnInstall.Tests
{
    /// <summary>
    /// Drives the installer's form as a user does: each control gets its own Click, and the
    /// dialogs that open beside the form are answered by a WinForms Timer.
    /// </summary>
    public static class Ui
    {
        internal const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Get<T>(object owner, string field)
        {
            return (T)owner.GetType().GetField(field, Private).GetValue(owner);
        }

        public static void Click(Form form, string control)
        {
            typeof(Control).GetMethod("OnClick", Private).Invoke(Get<Control>(form, control), new object[] { EventArgs.Empty });
        }
    }

    /// <summary>
    /// While it lives, answers every other form that opens (message boxes, the folder browser)
    /// with one answer, and keeps the text of each message box.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly List<Form> answered = new List<Form>();
        public readonly List<string> Texts = new List<string>();
        public Action Tick = delegate { };

        public Dialogs(Form main, DialogResult answer)
        {
            timer.Tick += delegate
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f != main && !answered.Contains(f)).ToArray())
                {
                    answered.Add(dialog);
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", Ui.Private);
                    Texts.Add(text == null ? dialog.Text : (string)text.GetValue(dialog));
                    // The folder browser: pick the first folder under its root.
                    foreach (TreeView tree in All(dialog).OfType<TreeView>())
                        tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    if (answer == DialogResult.OK && dialog.AcceptButton != null)
                        dialog.AcceptButton.PerformClick();
                    else
                        dialog.DialogResult = answer;
                }
                Tick();
            };
            timer.Start();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
