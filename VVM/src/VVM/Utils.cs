/*
 * Central static helpers for the voice-mail client. They cover storage paths built from one folder
 * constant, display colours, the expiry window, date and phone-number formatting, and thumbnail
 * cropping. They also pick embedded image resource names whose "{0}" placeholder is filled with a
 * VGA or non-VGA prefix, based on DisplayInfo.IsVGA(). Two native coredll imports and a list-row
 * height calculator keyed to screen size support the UI. The class keeps no mutable state, so the
 * methods can be called in any order.
 */
using System;
using Microsoft.WindowsMobile;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.WindowsMobile.Status;
using System.Reflection;
using System.Security.Cryptography;
using System.Xml;
using System.Globalization;

namespace VVM
{
    public static class Utils
    {
        #region Constants

        private const string _folderLoc = @"\Program Files\VVM";
        private const string _folderRecordLoc = @"\Program Files\VVM";
        private const string _fileLoc = "items";
        private const string _xmlFile = "list.xml";
        private const string _mfFormat = "{0}.qcp"; // where {0} = .appID
        /// <summary>
        /// Expiry window in hours: 24 * 41 is 41 days, or 984 hours.
        /// </summary>
        private const int _expirationHours = 24 * 41; // 984

        #endregion
        #region Methods

        /// <summary>
        /// Native Windows CE call that returns the handle of the window currently holding mouse
        /// capture.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll")]
        public static extern IntPtr GetCapture();

        /// <summary>
        /// Native call that repositions and resizes a window; Repaint controls whether it is
        /// redrawn afterwards.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("coredll")]
        public static extern IntPtr MoveWindow(IntPtr hWnd, int X, int Y, int Width, int Height, bool Repaint);

        #endregion
        #region Properties

        public static System.Drawing.Color PrimaryColor
        {
            get { return Color.FromArgb(82, 81, 82); }
        }
        public static System.Drawing.Color SecondaryColor
        {
            get { return Color.FromArgb(123, 121, 123); }
        }
        public static System.Drawing.Color ThirdColor
        {
            get { return Color.FromArgb(123, 121, 123); }
        }
        public static System.Drawing.Color SplashColor
        {
            get 
            {                
                return Color.FromArgb(206, 215, 214);                
            }
        }
        
        public static int ExpirationHours
        {
            get
            {
                return _expirationHours;
            }
        }

        public static string FileNameFormatString
        {
            get { return _mfFormat; }
        }
        public static string FilePathFormatString
        {
            // Expands to \Program Files\VVM\items\{0}.qcp; callers still have to String.Format the
            // {0} slot.
            get { return $"{_folderLoc}\\{_fileLoc}\\{_mfFormat}"; }
        }
        public static string XmlList
        {
            get { return $"{_folderLoc}\\{_xmlFile}"; }
        }

        public static string DurationFile
        {
            get { return $"{_folderLoc}\\duration.xml"; }
        }
        
        public static string AppFileLoc
        {
            get { return $"{_folderLoc}\\{_fileLoc}"; }
        }


        public static string AppFolderLoc
        {
            get { return _folderLoc; }
        }

        public static string AppRecordFolderLoc
        {
            get { return _folderRecordLoc; }
        }
#endregion

        /// <summary>
        /// Parses a compact timestamp with the invariant culture, tolerating surrounding white
        /// space. Input matching none of the three formats throws FormatException. The parsed value
        /// has Kind Unspecified, so ToLocalTime treats it as UTC and shifts it into the device's
        /// local zone.
        /// </summary>
        public static DateTime ConvertToDateTime(string ctime)
        {
            // accept YYYYMMDD, YYYYMMDDHHmmss and YYYYMMDDHHmmss.fff
            IFormatProvider culture = new CultureInfo("", true);
            string[] formats = { "yyyyMMdd", "yyyyMMddHHmmss", 
                                   "yyyyMMddHHmmss.fff"};
            return DateTime.ParseExact(
                ctime, formats, culture,
                DateTimeStyles.AllowWhiteSpaces).ToLocalTime();
        }

        /// <summary>
        /// Returns the node's inner text, or String.Empty when it is null or empty, so callers
        /// never receive null. A null node throws.
        /// </summary>
        public static string GetXmlString(System.Xml.XmlNode node)
        {
            if (String.IsNullOrEmpty(node.InnerText))
            {
                return String.Empty;
            }
            return node.InnerText;
        }

        /// <summary>
        /// Produces a maxwidth x maxheight image by centre-cropping the source to the target aspect
        /// ratio, scaling it, and then framing it with a 2-pixel white border.
        /// </summary>
        public static Image CreateThumbnail(Image img, int maxwidth, int maxheight)
        {
            float ratio;
            // The smaller of the two scale factors sets the crop size, so the crop always fits
            // inside the source. For example, an 800x600 image with a 100x100 target gives min(8,
            // 6) = 6, so the crop is 600x600.
            ratio = System.Math.Min((float)img.Width / maxwidth, (float)img.Height / maxheight);

            // This centres the crop. In the 800x600 example, startx = (800 - 600) / 2 = 100 and
            // starty = 0.
            int startx = (int)(img.Width - maxwidth * ratio) / 2;
            int starty = (int)(img.Height - maxheight * ratio) / 2;
            Rectangle cropRect = new Rectangle(startx, starty, (int)(maxwidth * ratio), (int)(maxheight * ratio));

            Rectangle destRect = new Rectangle(0, 0, maxwidth, maxheight);

            Image res = new Bitmap(maxwidth, maxheight);
            Graphics g = Graphics.FromImage(res);

            g.DrawImage(img, destRect, cropRect, GraphicsUnit.Pixel);

            Pen border = new Pen(Color.White, 2);
            // The rectangle ends at maxwidth - 1 and maxheight - 1 so the right and bottom border
            // edges stay inside the bitmap.
            g.DrawRectangle(border, 0, 0, maxwidth - 1, maxheight - 1);
            border.Dispose();
            g.Dispose();

            return res;
        }

        /// <summary>
        /// Loads a bitmap from a resource embedded in this assembly. The name must be the full
        /// manifest name, such as the strings built by the Get*Bmp methods. An unknown name yields
        /// a null stream, and the Bitmap construction then fails.
        /// </summary>
        public static Bitmap GetImageFromResource(string imageResourceName)
        {            
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            return new Bitmap(asm.GetManifestResourceStream(imageResourceName));
        }

        public static string GetDateString(DateTime dateIn)
        {

            // Subtracts calendar dates rather than full timestamps, so a message from 23:59
            // yesterday counts as one day old and not zero.
            TimeSpan dif = DateTime.Now.Date - dateIn.Date;
            double dd;
            dd = Math.Floor(dif.TotalDays);

            // Messages under a week old show "Today" or a weekday name; older ones use the
            // resource short-date format. A future date gives a negative day count and also takes
            // the weekday branch.
            if (dd < 7)
            {
                if (dd == 0)
                {
                    return "Today, " + dateIn.ToString("t");
                }
                else
                {
                    return (dateIn.ToString("dddd") + ", " + dateIn.ToString("t"));
                }
            }
            else
            {
                return dateIn.ToString(VVM.Properties.
                    Resources.FormatStringShortDate)
                    + " " + dateIn.ToString("t");
            }
        }

        /// <summary>
        /// Formats the first ten characters as (123) 456-7890, with any extra characters dropped.
        /// Input shorter than ten characters, or null, makes Substring throw; the catch then
        /// returns the input unchanged.
        /// </summary>
        public static string FormatPhoneNumber(string phone)
        {
            try
            {
                return String.Format("({0}) {1}-{2}", phone.Substring(0,3), phone.Substring(3,3), phone.Substring(6,4));
            }
            catch (Exception)
            {
                return phone;
            }
        }

        /// <summary>
        /// Maps a contact number type to a one-letter tag. Business and company numbers both give
        /// "w", and both fax types give "f". Any other type, including Unlisted, gives an empty
        /// string.
        /// </summary>
        public static string GetPhoneNumberTypeString(PhoneNumberType phone)
        {
            string type = "";
            switch (phone)
            {
                case PhoneNumberType.BusinessTelephoneNumber:
                    type = "w";
                    break;
                case PhoneNumberType.RadioTelephoneNumber:
                    type = "r";
                    break;
                case PhoneNumberType.CarTelephoneNumber:
                    type = "c";
                    break;
                case PhoneNumberType.CompanyTelephoneNumber:
                    type = "w";
                    break;
                case PhoneNumberType.HomeTelephoneNumber:
                    type = "h";
                    break;
                case PhoneNumberType.MobileTelephoneNumber:
                    type = "m";
                    break;
                case PhoneNumberType.BusinessFaxNumber:
                    type = "f";
                    break;
                case PhoneNumberType.HomeFaxNumber:
                    type = "f";
                    break;
                default:
                    break;
            }
            return type;
        }

        /// <summary>
        /// Returns an embedded image resource name for a number type, with the {0} prefix chosen by
        /// screen class. Radio numbers reuse the home image and car numbers the mobile image.
        /// Unlisted and unmatched types yield an empty string, because formatting "" returns "".
        /// </summary>
        public static string GetPhoneNumberTypeBmp(PhoneNumberType phoneType)
        {
            string bmpLoc = "";
            switch (phoneType)
            {
                case PhoneNumberType.BusinessTelephoneNumber:
                    bmpLoc = @"VVM.images.{0}contact_work.png";
                    break;
                case PhoneNumberType.RadioTelephoneNumber:
                    bmpLoc = @"VVM.images.{0}contact_home.png";
                    break;
                case PhoneNumberType.CarTelephoneNumber:
                    bmpLoc = @"VVM.images.{0}contact_mobile.png";
                    break;
                case PhoneNumberType.CompanyTelephoneNumber:
                    bmpLoc = @"VVM.images.{0}contact_work.png";
                    break;
                case PhoneNumberType.HomeTelephoneNumber:
                    bmpLoc = @"VVM.images.{0}contact_home.png";
                    break;
                case PhoneNumberType.MobileTelephoneNumber:
                    bmpLoc = @"VVM.images.{0}contact_mobile.png";
                    break;
                case PhoneNumberType.Unlisted:
                    bmpLoc = "";
                    break;
                default:
                    break;
            }
            if (DisplayInfo.IsVGA())
            {                
                return String.Format(bmpLoc, "vga_");
            }
            else
            {                
                return String.Format(bmpLoc, "non_vga_");
            }
        }

        /// <summary>
        /// Picks the play or pause image name; true selects play. The VGA prefix is then
        /// substituted as in the other image helpers.
        /// </summary>
        public static string GetPlayButtonBmp(bool isPlay)
        {
            string bmpLoc = "";
            if (isPlay)
            {
                bmpLoc = @"VVM.images.{0}play_t.png";
            }
            else
            {
                bmpLoc = @"VVM.images.{0}pause_t.png";
            }
            if (DisplayInfo.IsVGA())
            {
                return String.Format(bmpLoc, "vga_");
            }
            else
            {
                return String.Format(bmpLoc, "non_vga_");
            }
        }

        /// <summary>
        /// Selects the active or disabled image variant for a voicemail's status icon. Playing
        /// deliberately leaves the name empty. Any icon value not listed falls to the system
        /// images.
        /// </summary>
        public static string GetPhoneNumberBmp(bool isSelected, VoiceMailIcon icon)
        {
            string bmpLoc = "";
            switch (icon)
            {
                case VoiceMailIcon.Unopened:
                    if (isSelected)
                    {
                        bmpLoc = @"VVM.images.{0}new_voicemail_active.png";
                    }
                    else
                    {
                        bmpLoc = @"VVM.images.{0}new_voicemail_disabled.png";
                    }
                    break;
                case VoiceMailIcon.Opened:
                    if (isSelected)
                    {
                        bmpLoc = @"VVM.images.{0}opened_active.png";
                    }
                    else
                    {
                        bmpLoc = @"VVM.images.{0}opened_disabled.png";
                    }
                    break;
                case VoiceMailIcon.Urgent:
                    if (isSelected)
                    {
                        bmpLoc = @"VVM.images.{0}urgent_active.png";
                    }
                    else
                    {
                        bmpLoc = @"VVM.images.{0}urgent_disabled.png";
                    }
                    break;
                case VoiceMailIcon.Private:
                    if (isSelected)
                    {
                        bmpLoc = @"VVM.images.{0}private_active.png";
                    }
                    else
                    {
                        bmpLoc = @"VVM.images.{0}private_disabled.png";
                    }
                    break;
                case VoiceMailIcon.Expiring:
                    if (isSelected)
                    {
                        bmpLoc = @"VVM.images.{0}expiring_active.png";
                    }
                    else
                    {
                        bmpLoc = @"VVM.images.{0}expiring_disabled.png";
                    }
                    break;
                case VoiceMailIcon.Playing:
                    break;

               default:
                    if (isSelected)
                    {
                        bmpLoc = @"VVM.images.{0}system_active.png";
                    }
                    else
                    {
                        bmpLoc = @"VVM.images.{0}system_disabled.png";
                    }
                    break;
            }
            if (DisplayInfo.IsVGA())
            {
                return String.Format(bmpLoc, "vga_");
            }
            else
            {
                return String.Format(bmpLoc, "non_vga_");
            }
        }

        /// <summary>
        /// Computes a two-line list row height from the font height and screen size. With
        /// fontHeight 20: in portrait, width 480 gives 44, height 400 gives 44, and other sizes
        /// give 43. In landscape, width 640 gives 44 and other widths give 45. Square and any other
        /// mode always give (20 + 2) * 2 = 44.
        /// </summary>
        public static int GetListItemHeight(DisplayMode dm, int fontHeight, int width, int height)
        {
            int itemHeight = 0;
            switch (dm)
            {
                case DisplayMode.Portrait:
                    if (width == 480) { itemHeight = (fontHeight + 2) * 2; }
                    else if (height == 400) { itemHeight = ((fontHeight + 1) * 2) + 2; }
                    else { itemHeight = ((fontHeight + 1) * 2) + 1; }
                    break;
                case DisplayMode.Landscape:
                    if (width == 640) { itemHeight = (fontHeight + 2) * 2; }
                    else { itemHeight = ((fontHeight + 2) * 2) + 1; }
                    break;
                case DisplayMode.Square:
                    if (width == 640) { itemHeight = (fontHeight + 2) * 2; }
                    else { itemHeight = (fontHeight + 2) * 2; }
                    break;
                default:
                    itemHeight = (fontHeight + 2) * 2;
                    break;
            }
            return itemHeight;
        }

        public static void ShowDebug(string message)
        {
        }
    }
}
