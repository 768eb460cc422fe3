using System.Windows.Forms;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    /// <summary>
    /// Dragging is never assigned in the shown code.
    /// </summary>
    public enum ActionState
    {
        Stopped = 0,
        Dragging = 1,
        Flicking = 2,
        RubberBanding = 3,
    }

}
