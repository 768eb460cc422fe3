/*
 * Passes display queries through to the controls library's DisplayInfo, casting between VVM's
 * DisplayMode and DisplayFont enums and the library's, so callers need only VVM's types.
 */
using System.Drawing;
using Library = Dalradex.WindowsMobile.Controls;

namespace VVM
{
    /// <summary>
    /// The display information of the controls library, in VVM's own enums.
    /// </summary>
    internal static class DisplayInfo
    {
        public static DisplayMode GetDisplayMode()
        {
            return (DisplayMode)Library.DisplayInfo.GetDisplayMode();
        }

        public static bool IsVGA()
        {
            return Library.DisplayInfo.IsVGA();
        }

        public static Font GetFont(DisplayMode displayMode, DisplayFont fontSize, bool isBold)
        {
            // Both casts map enum members by numeric value, not by name, so each VVM enum must
            // keep the same values as its library counterpart.
            return Library.DisplayInfo.GetFont((Library.DisplayMode)displayMode, (Library.DisplayFont)fontSize, isBold);
        }
    }
}
