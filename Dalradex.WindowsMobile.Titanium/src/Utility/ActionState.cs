/*
 * Names the phases of a drag: stopped, dragging, flicking, springing back.
 */
using System.Windows.Forms;

namespace Dalradex.WindowsMobile.Titanium.Utility
{
    public enum ActionState
    {
        Stopped = 0,
        Dragging = 1,
        Flicking = 2,
        RubberBanding = 3,
    }

}
