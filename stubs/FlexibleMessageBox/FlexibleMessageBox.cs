// Stand-in for the NuGet package FlexibleMessageBox (not served here): a message box dialog that grows
// with its text up to most of the screen and scrolls beyond, returning the button pressed.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace JR.Utils.GUI.Forms
{
    public static class FlexibleMessageBox
    {
        public static DialogResult Show(string text) => Show(text, string.Empty);
        public static DialogResult Show(string text, string caption) => Show(text, caption, MessageBoxButtons.OK);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons) => Show(text, caption, buttons, MessageBoxIcon.None);
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
            => Show(text, caption, buttons, icon, MessageBoxDefaultButton.Button1);

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            using (var form = new FlexibleMessageBoxForm(text ?? string.Empty, caption ?? string.Empty, buttons, icon, defaultButton))
                return form.ShowDialog();
        }

        private sealed class FlexibleMessageBoxForm : Form
        {
            private const double MaxWidthFactor = 0.7, MaxHeightFactor = 0.9;
            private static readonly bool French = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr";

            public FlexibleMessageBoxForm(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
            {
                Text = caption;
                FormBorderStyle = FormBorderStyle.Sizable;
                MinimizeBox = MaximizeBox = false;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterScreen;
                Font = SystemFonts.MessageBoxFont;

                var results = ResultsOf(buttons);
                var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(8) };
                var made = new Button[results.Length];
                for (int i = results.Length - 1; i >= 0; i--)
                {
                    made[i] = new Button { Text = Label(results[i]), DialogResult = results[i], MinimumSize = new Size(88, 26), AutoSize = true };
                    bar.Controls.Add(made[i]);
                }
                int def = Math.Min((int)defaultButton >> 8, made.Length - 1);
                AcceptButton = made[def];
                if (Array.IndexOf(results, DialogResult.Cancel) >= 0) CancelButton = made[Array.IndexOf(results, DialogResult.Cancel)];
                else if (results.Length == 1) CancelButton = made[0];
                Shown += (s, e) => made[def].Focus();

                var box = new TextBox { Text = text.Replace("\r\n", "\n").Replace("\n", "\r\n"), Multiline = true, ReadOnly = true, BorderStyle = BorderStyle.None,
                    BackColor = SystemColors.Control, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, TabStop = false };
                var body = new Panel { Dock = DockStyle.Fill, Padding = new Padding(12, 12, 12, 4) };
                body.Controls.Add(box);
                Icon systemIcon = IconOf(icon);
                if (systemIcon != null)
                    body.Controls.Add(new PictureBox { Image = systemIcon.ToBitmap(), Dock = DockStyle.Left, Width = 44, SizeMode = PictureBoxSizeMode.CenterImage });
                Controls.Add(body);
                Controls.Add(bar);

                Rectangle screen = Screen.FromPoint(Cursor.Position).WorkingArea;
                int maxWidth = (int)(screen.Width * MaxWidthFactor), maxHeight = (int)(screen.Height * MaxHeightFactor);
                int extraWidth = (systemIcon != null ? 44 : 0) + 24 + SystemInformation.VerticalScrollBarWidth;
                Size textSize = TextRenderer.MeasureText(box.Text, Font, new Size(maxWidth - extraWidth, 0), TextFormatFlags.WordBreak);
                int buttonsWidth = 0;
                foreach (var b in made) buttonsWidth += Math.Max(88, b.PreferredSize.Width) + 6;
                int width = Math.Min(maxWidth, Math.Max(Math.Max(textSize.Width + extraWidth, buttonsWidth + 16), 260));
                int height = textSize.Height + 32 + bar.PreferredSize.Height + 24;
                if (height <= maxHeight) box.ScrollBars = ScrollBars.None;
                ClientSize = new Size(width, Math.Max(Math.Min(height, maxHeight), 110));
            }

            private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
            {
                switch (buttons)
                {
                    case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                    case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                    case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                    case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                    case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                    default: return new[] { DialogResult.OK };
                }
            }

            private static string Label(DialogResult result)
            {
                switch (result)
                {
                    case DialogResult.Cancel: return French ? "Annuler" : "Cancel";
                    case DialogResult.Abort: return French ? "Abandonner" : "Abort";
                    case DialogResult.Retry: return French ? "Réessayer" : "Retry";
                    case DialogResult.Ignore: return French ? "Ignorer" : "Ignore";
                    case DialogResult.Yes: return French ? "Oui" : "Yes";
                    case DialogResult.No: return French ? "Non" : "No";
                    default: return "OK";
                }
            }

            private static Icon IconOf(MessageBoxIcon icon)
            {
                switch (icon)
                {
                    case MessageBoxIcon.Error: return SystemIcons.Error;
                    case MessageBoxIcon.Warning: return SystemIcons.Warning;
                    case MessageBoxIcon.Question: return SystemIcons.Question;
                    case MessageBoxIcon.Information: return SystemIcons.Information;
                    default: return null;
                }
            }
        }
    }
}
