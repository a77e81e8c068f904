// Stand-in for the NuGet package CircularProgressBar (not served here): a round progress indicator,
// an outer ring, a progress arc and an inner disc with centred text; value changes are animated.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WinFormAnimation;

namespace CircularProgressBar
{
    public class CircularProgressBar : Control
    {
        private int minimum, maximum = 100, value;
        private float animatedFrom;
        private readonly Stopwatch animation = new Stopwatch();

        public CircularProgressBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
        }

        public KnownAnimationFunctions AnimationFunction { get; set; } = KnownAnimationFunctions.Liner;
        /// <summary>Duration in milliseconds of the move to a new value.</summary>
        public int AnimationSpeed { get; set; } = 500;
        public int MarqueeAnimationSpeed { get; set; } = 100;
        public Color OuterColor { get; set; } = Color.Gray;
        public int OuterMargin { get; set; } = -25;
        public int OuterWidth { get; set; } = 26;
        public Color ProgressColor { get; set; } = Color.SeaGreen;
        public int ProgressWidth { get; set; } = 25;
        public Color InnerColor { get; set; } = Color.White;
        public int InnerMargin { get; set; } = 2;
        public int InnerWidth { get; set; } = -1;
        public int StartAngle { get; set; } = 270;
        public Font SecondaryFont { get; set; } = SystemFonts.DefaultFont;
        public Padding TextMargin { get; set; }
        public string SuperscriptText { get; set; } = "";
        public Color SuperscriptColor { get; set; } = Color.Gray;
        public Padding SuperscriptMargin { get; set; }
        public string SubscriptText { get; set; } = "";
        public Color SubscriptColor { get; set; } = Color.Gray;
        public Padding SubscriptMargin { get; set; }

        /// <summary>As ProgressBar.Minimum: a larger Maximum or Value follows it up.</summary>
        public int Minimum
        {
            get => minimum;
            set { if (value < 0) throw new ArgumentOutOfRangeException(nameof(Minimum)); minimum = value; if (maximum < value) maximum = value; if (this.value < value) this.value = value; Invalidate(); }
        }

        /// <summary>As ProgressBar.Maximum: a smaller Minimum or Value follows it down.</summary>
        public int Maximum
        {
            get => maximum;
            set { if (value < 0) throw new ArgumentOutOfRangeException(nameof(Maximum)); maximum = value; if (minimum > value) minimum = value; if (this.value > value) this.value = value; Invalidate(); }
        }

        /// <summary>As ProgressBar.Value: must lie between Minimum and Maximum.</summary>
        public int Value
        {
            get => value;
            set
            {
                if (value < minimum || value > maximum)
                    throw new ArgumentOutOfRangeException(nameof(Value), $"Value of '{value}' is not valid for 'Value'. 'Value' should be between 'minimum' and 'maximum'.");
                animatedFrom = ShownValue();
                this.value = value;
                animation.Restart();
                Invalidate();
            }
        }

        private float ShownValue()
        {
            float elapsed = animation.ElapsedMilliseconds;
            if (!animation.IsRunning || elapsed >= AnimationSpeed || AnimationFunction == KnownAnimationFunctions.None) return value;
            return AnimationFunctions.FromKnown(AnimationFunction)(elapsed, animatedFrom, value - animatedFrom, AnimationSpeed);
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            RectangleF r = new RectangleF(0, 0, Width, Height);
            r.Inflate(-2, -2);
            if (OuterWidth + OuterMargin < 0) r.Inflate(OuterWidth + OuterMargin, OuterWidth + OuterMargin);
            if (Visible(OuterColor) && OuterWidth != 0)
            {
                Fill(g, OuterColor, r);
                if (OuterWidth > 0) { r.Inflate(-OuterWidth, -OuterWidth); Fill(g, BackColor, r); r.Inflate(OuterWidth, OuterWidth); }
            }
            r.Inflate(-(OuterWidth + OuterMargin), -(OuterWidth + OuterMargin));
            float shown = ShownValue();
            float sweep = maximum > minimum ? (shown - minimum) / (maximum - minimum) * 360f : 0f;
            if (r.Width > 0 && r.Height > 0 && sweep > 0)
                using (var brush = new SolidBrush(ProgressColor)) g.FillPie(brush, r.X, r.Y, r.Width, r.Height, StartAngle, sweep);
            if (ProgressWidth >= 0) { r.Inflate(-ProgressWidth, -ProgressWidth); Fill(g, BackColor, r); }
            r.Inflate(-InnerMargin, -InnerMargin);
            if (Visible(InnerColor) && InnerWidth != 0)
            {
                Fill(g, InnerColor, r);
                if (InnerWidth > 0) { r.Inflate(-InnerWidth, -InnerWidth); Fill(g, BackColor, r); }
            }

            var centre = new RectangleF(TextMargin.Left - TextMargin.Right, TextMargin.Top - TextMargin.Bottom, Width, Height);
            var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            using (var brush = new SolidBrush(ForeColor)) g.DrawString(Text, Font, brush, centre, format);
            SizeF textSize = g.MeasureString(Text ?? "", Font);
            DrawSide(g, SuperscriptText, SuperscriptColor, SuperscriptMargin, textSize, -1);
            DrawSide(g, SubscriptText, SubscriptColor, SubscriptMargin, textSize, 1);

            if (shown != value) Invalidate();
        }

        private void DrawSide(Graphics g, string text, Color color, Padding margin, SizeF textSize, int side)
        {
            if (string.IsNullOrEmpty(text)) return;
            SizeF size = g.MeasureString(text, SecondaryFont);
            float x = (Width + textSize.Width) / 2 + margin.Left - margin.Right;
            float y = Height / 2f + side * textSize.Height / 2 - (side < 0 ? size.Height : 0) + margin.Top - margin.Bottom;
            using (var brush = new SolidBrush(color)) g.DrawString(text, SecondaryFont, brush, x, y);
        }

        private static bool Visible(Color c) => c != Color.Empty && c.A != 0;

        private static void Fill(Graphics g, Color color, RectangleF r)
        {
            if (!Visible(color) || r.Width <= 0 || r.Height <= 0) return;
            using (var brush = new SolidBrush(color)) g.FillEllipse(brush, r);
        }
    }
}
