namespace Ixlaria
{
    // Which pointer event makes a PSButtonAction perform its action.
    public enum PSButtonTrigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease
    }
}
