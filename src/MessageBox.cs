using System;
using System.Windows.Forms;

namespace MivoNia
{
    /// <summary>
    /// The program's message boxes. Under Mono a box that a worker thread shows is drawn on that
    /// thread beside the window's own thread, which breaks the drawing library; so a worker's box
    /// is shown on the main window's thread, and the worker waits for the answer.
    /// </summary>
    internal static class MessageBox
    {
        public static DialogResult Show(string text)
        {
            return Run(() => System.Windows.Forms.MessageBox.Show(text));
        }

        public static DialogResult Show(string text, string caption)
        {
            return Run(() => System.Windows.Forms.MessageBox.Show(text, caption));
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return Run(() => System.Windows.Forms.MessageBox.Show(text, caption, buttons));
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return Run(() => System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon));
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return Run(() => System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton));
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, MessageBoxOptions options)
        {
            return Run(() => System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton, options));
        }

        private static DialogResult Run(Func<DialogResult> show)
        {
            Form main = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (main == null || !main.InvokeRequired)
                return show();
            return (DialogResult)main.Invoke(show);
        }
    }
}
