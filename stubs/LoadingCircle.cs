// Stand-in for the loading-circle control, which no package source here serves: twelve dots in a
// ring whose bright one moves round while Active is set.
using System.Drawing.Drawing2D;

namespace LoadingControls;

public class LoadingCircle : Control
{
    private const int Dots = 12;
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 80 };
    private int step;

    public LoadingCircle()
    {
        DoubleBuffered = true;
        timer.Tick += (sender, e) =>
        {
            step = (step + 1) % Dots;
            Invalidate();
        };
    }

    public bool Active
    {
        get => timer.Enabled;
        set
        {
            timer.Enabled = value;
            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        if (!Active)
        {
            return;
        }
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        float radius = Math.Min(Width, Height) / 2f - 4;
        for (int i = 0; i < Dots; i++)
        {
            double angle = 2 * Math.PI * i / Dots;
            int fade = (step - i + Dots) % Dots * 255 / Dots;
            using var brush = new SolidBrush(Color.FromArgb(255 - fade, ForeColor));
            e.Graphics.FillEllipse(brush, Width / 2f + radius * (float)Math.Cos(angle) - 3, Height / 2f + radius * (float)Math.Sin(angle) - 3, 6, 6);
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            timer.Dispose();
        }
        base.Dispose(disposing);
    }
}
