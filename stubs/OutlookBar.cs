// Stand-in for the outlook-style bar control, which no package source here serves: buttons stacked
// at the bottom of the bar, in the order they are added; a click raises ButtonClick.
namespace OutlookStyleControls;

public class OutlookBar : Panel
{
    public class ButtonClickEventArgs : EventArgs
    {
        public ButtonClickEventArgs(Control selectedButton) => SelectedButton = selectedButton;

        public Control SelectedButton { get; }
    }

    public event EventHandler<ButtonClickEventArgs> ButtonClick;

    public ControlCollection Buttons => Controls;

    /// <summary>
    /// Docking runs from the last control to the first, so with Bottom the first button added
    /// stands on top.
    /// </summary>
    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);
        e.Control.Dock = DockStyle.Bottom;
        e.Control.Click += (sender, args) => ButtonClick?.Invoke(this, new ButtonClickEventArgs((Control)sender));
    }
}
