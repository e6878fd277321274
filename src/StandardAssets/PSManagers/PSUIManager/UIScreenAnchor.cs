namespace Ixlaria
{
    // Where on the screen a dialog starts or ends its transition; None takes the UI manager's default.
    public enum UIScreenAnchor
    {
        None,
        Inside,
        Center,
        Top,
        Right,
        Bottom,
        Left
    }

    // How a dialog moves on and off the screen; None takes the UI manager's default.
    public enum UITransitionStyle
    {
        None,
        Grow,
        Zoom
    }
}
