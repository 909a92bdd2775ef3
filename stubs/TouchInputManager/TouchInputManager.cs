// Stand-in for the Touch Input Manager plug-in and its generated LayoutID enum: it remembers the
// layout last rendered (null when hidden).
public enum LayoutID { BloodSport }

public static class TouchInputManager
{
    public static LayoutID? renderedLayout { get; private set; }
    public static void RenderLayout(LayoutID layout) { renderedLayout = layout; }
    public static void HideLayout(LayoutID layout) { if (renderedLayout == layout) renderedLayout = null; }
}
