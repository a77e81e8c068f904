// Stand-in for the NuGet package Serilog.Sinks.WinForms (not served here): WriteToSimpleAndRichTextBox()
// sends log events to SimpleLogTextBox / RichTextBoxLogControl, controls a log window can host.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Display;

namespace Serilog.Sinks.WinForms
{
    public static class WinFormsSinkExtensions
    {
        public static LoggerConfiguration WriteToSimpleAndRichTextBox(this LoggerConfiguration configuration, ITextFormatter formatter = null)
            => configuration.WriteTo.Sink(new WinFormsSink(formatter ?? new MessageTemplateTextFormatter(
                "{Timestamp:yyyy-MM-dd HH:mm:ss} [{Level:u3}] {Message:lj}{NewLine}{Exception}", null)));
    }

    /// <summary>Formats each event and hands it to the log controls; keeps the last lines for controls created later.</summary>
    public class WinFormsSink : ILogEventSink
    {
        private const int Kept = 2000;
        private static readonly Queue<KeyValuePair<LogEventLevel, string>> recent = new Queue<KeyValuePair<LogEventLevel, string>>();
        private static event Action<LogEventLevel, string> Written;
        private readonly ITextFormatter formatter;

        public WinFormsSink(ITextFormatter formatter) { this.formatter = formatter; }

        public void Emit(LogEvent logEvent)
        {
            var writer = new StringWriter();
            formatter.Format(logEvent, writer);
            string text = writer.ToString();
            Action<LogEventLevel, string> handlers;
            lock (recent)
            {
                recent.Enqueue(new KeyValuePair<LogEventLevel, string>(logEvent.Level, text));
                if (recent.Count > Kept) recent.Dequeue();
                handlers = Written;
            }
            handlers?.Invoke(logEvent.Level, text);
        }

        /// <summary>Replays the kept lines to the control, then sends it each new one on its UI thread.</summary>
        internal static void Attach(Control control, Action<LogEventLevel, string> append)
        {
            Action<LogEventLevel, string> onWritten = (level, text) =>
            {
                if (control.IsHandleCreated && !control.IsDisposed)
                    control.BeginInvoke(new Action(() => append(level, text)));
            };
            bool attached = false;
            control.HandleCreated += (s, e) =>
            {
                lock (recent)
                {
                    if (attached) return;
                    attached = true;
                    foreach (var line in recent) append(line.Key, line.Value);
                    Written += onWritten;
                }
            };
            control.Disposed += (s, e) => { lock (recent) Written -= onWritten; };
        }
    }

    /// <summary>Read-only multi-line text box showing the log.</summary>
    public class SimpleLogTextBox : TextBox
    {
        public SimpleLogTextBox()
        {
            Multiline = true; ReadOnly = true; ScrollBars = ScrollBars.Both; WordWrap = false;
            WinFormsSink.Attach(this, (level, text) => AppendText(text));
        }
    }

    /// <summary>Read-only rich text box showing the log, coloured by level.</summary>
    public class RichTextBoxLogControl : RichTextBox
    {
        public RichTextBoxLogControl()
        {
            ReadOnly = true; WordWrap = false;
            WinFormsSink.Attach(this, (level, text) =>
            {
                SelectionStart = TextLength;
                SelectionLength = 0;
                SelectionColor = level >= LogEventLevel.Error ? Color.Red : level == LogEventLevel.Warning ? Color.DarkOrange
                    : level <= LogEventLevel.Debug ? Color.Gray : ForeColor;
                AppendText(text);
                ScrollToCaret();
            });
        }
    }
}
