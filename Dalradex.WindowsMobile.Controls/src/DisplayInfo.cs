/*
 * Reads the primary screen and a control's graphics DPI to describe the device display: its shape
 * (portrait, landscape or square), whether one side matches a VGA dimension, and how the current
 * DPI scales against a 96 DPI baseline. GetFont turns a display shape and a size step into a
 * Tahoma font, so callers usually pass it the result of GetDisplayMode. The class keeps no state.
 * The screen queries read the screen or the control afresh on each call, and GetFont reads
 * neither.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dalradex.WindowsMobile.Controls
{
    /// <summary>
    /// Screen shape returned by GetDisplayMode; GetFont uses it to pick point sizes, and Square
    /// gets fonts one point smaller than the other two.
    /// </summary>
    public enum DisplayMode
    {
        Portrait = 0,
        Landscape,
        Square
    }

    /// <summary>
    /// Size steps from largest to smallest. GetFont maps them to Tahoma point sizes, for example
    /// XXXLarge to 14 points and Small to 8 in portrait or landscape.
    /// </summary>
    public enum DisplayFont
    {
        XXXLarge = 0,
        XXLarge,
        XLarge,
        Large,
        Medium,
        Small,
    }

    internal class DisplayInfo
    {
        /// <summary>
        /// Baseline DPI that GetDisplayRatios divides by, so a 96 DPI screen yields ratios of 1.0.
        /// </summary>
        private const float designDpiX = 96f;
        private const float designDpiY = 96f;

        #region Public method

        /***************************************************
         * The method is used to obtain the display mode 
         * (Currently this DLL runs in, portrait, square or landscape)
         ****************************************************/
        public static DisplayMode GetDisplayMode()
        {
            // The three tests below exclude each other, so exactly one assignment runs and the
            // Portrait default is always overwritten. For example, 240x320 gives Portrait, 320x240
            // Landscape and 240x240 Square.
            DisplayMode displayMode = DisplayMode.Portrait;
            Rectangle rect = Screen.PrimaryScreen.Bounds;
            if (rect.Height == rect.Width)
            {
                displayMode = DisplayMode.Square;
            }
            if (rect.Height > rect.Width)
            {
                displayMode = DisplayMode.Portrait;
            }
            if (rect.Height < rect.Width)
            {
                displayMode = DisplayMode.Landscape;
            }

            return displayMode;
        }


        /***************************************************
         * The method is used to obtain whether current device is VGA device
         ****************************************************/
        public static bool IsVGA()
        {
            Rectangle rect = Screen.PrimaryScreen.Bounds;
            // Only exact matches count: a side of 640 or 800 pixels returns true, so 480x640 is
            // VGA, while 240x320 and 480x480 are not.
            if ((rect.Height == 640) || (rect.Width == 640) || (rect.Height == 800) || (rect.Width == 800))
            {
                return true;
            }
            return false;
        }        

        /***************************************************
         * The method is used to obtain the display ratios, they are
         * current display DPI Y/X divided by PIE's 96 DPI.
         * In the set PIE will change these ratios properly.
         ****************************************************/
        public static void GetDisplayRatios(Control ctrl, ref float widthRatio, ref float heightRatio)
        {
            float dpi_x = 0;
            float dpi_y = 0;

            // The DPI comes from a Graphics object made for the control, and the using block
            // disposes it as soon as both values are read. The control must be able to create
            // graphics at this point.
            using (Graphics g = ctrl.CreateGraphics())
            {
                dpi_x = g.DpiX;
                dpi_y = g.DpiY;
            }

            // Each ratio is the current DPI over 96, so 192 DPI gives 2.0 and 96 DPI gives 1.0.
            // The axes are kept apart, so a screen with unequal DPI gets two different ratios.
            widthRatio = dpi_x / designDpiX;
            heightRatio = dpi_y / designDpiY;
        }

        /***************************************************
         * The method is used to obtain a font instance
         ****************************************************/
        public static Font GetFont(DisplayMode displayMode, DisplayFont fontSize, bool isBold)
        {
            // Stays null when the mode or size matches no case, such as an integer cast to an enum
            // value outside its members. It is reset to null if building the font throws, so
            // callers must handle a null result.
            Font displayFont = null;

            try
            {
                switch (displayMode)
                {
                    case DisplayMode.Portrait:
                        switch (fontSize)
                        {
                            // Portrait sizes run 14, 12, 11, 10, 9 and 8 points from XXXLarge to
                            // Small; isBold only chooses between the Bold and Regular styles.
                            case DisplayFont.XXXLarge:
                                displayFont = new Font("Tahoma", 14, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.XXLarge:
                                displayFont = new Font("Tahoma", 12, isBold ? FontStyle.Bold : FontStyle.Regular);                                
                                break;
                            case DisplayFont.XLarge:
                                displayFont = new Font("Tahoma", 11, isBold ? FontStyle.Bold : FontStyle.Regular);                                
                                break;
                            case DisplayFont.Large:
                                displayFont = new Font("Tahoma", 10, isBold ? FontStyle.Bold : FontStyle.Regular);                                
                                break;
                            case DisplayFont.Medium:
                                displayFont = new Font("Tahoma", 9, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.Small:
                                displayFont = new Font("Tahoma", 8, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                        }
                        break;
                    case DisplayMode.Landscape:
                        switch (fontSize)
                        {
                            // Landscape uses the same point sizes as Portrait.
                            case DisplayFont.XXXLarge:
                                displayFont = new Font("Tahoma", 14, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.XXLarge:
                                displayFont = new Font("Tahoma", 12, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.XLarge:
                                displayFont = new Font("Tahoma", 11, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.Large:
                                displayFont = new Font("Tahoma", 10, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.Medium:
                                displayFont = new Font("Tahoma", 9, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.Small:
                                displayFont = new Font("Tahoma", 8, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                        }
                        break;
                    case DisplayMode.Square:
                        switch (fontSize)
                        {
                            // Square sizes are each one point smaller: 13, 11, 10, 9, 8 and 7. For
                            // example, GetFont(Square, Medium, true) returns bold Tahoma at 8
                            // points.
                            case DisplayFont.XXXLarge:
                                displayFont = new Font("Tahoma", 13, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.XXLarge:
                                displayFont = new Font("Tahoma", 11, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.XLarge:
                                displayFont = new Font("Tahoma", 10, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.Large:
                                displayFont = new Font("Tahoma", 9, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.Medium:
                                displayFont = new Font("Tahoma", 8, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                            case DisplayFont.Small:
                                displayFont = new Font("Tahoma", 7, isBold ? FontStyle.Bold : FontStyle.Regular);
                                break;
                        }
                        break;
                }
            }
            catch (Exception)
            {
                displayFont = null;
            }

            return displayFont;
        }

        #endregion
    }
}
