/*
 * Exercises the VVM app's static state and helpers with xUnit facts. UserState and RegistryStore
 * are checked for how the device number and PIN are chosen and kept, State for how phone
 * system-property changes turn into events and the Connected flag, Utils for formatting, sizing
 * and image names, VoiceMailException.Create for its code-to-type mapping, and the Login form
 * through its keypad and menu. Many facts touch process-wide state: environment variables,
 * DebugState flags, the current user's registry and static event handlers. So each fact sets what
 * it relies on first and turns debug flags back off once it is done with them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.WindowsMobile.Status;
using VVM;
using VVM.Classes;
using VVM.Exceptions;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class VVMTests
    {
        [Fact]
        public void UserStateTakesTheDevicesNumberAndStoresIt()
        {
            // Initialize takes the number from DEVICE_NUMBER and also writes it to the registry,
            // as the second assertion shows.
            Environment.SetEnvironmentVariable("DEVICE_NUMBER", "5557654321");
            UserState.Initialize();
            Assert.Equal("5557654321", UserState.Current.MobileDeviceNumber);
            Assert.Equal("5557654321", RegistryStore.GetPhoneNumber());

            // With HardCodeNumber set, Initialize uses DebugState.PhoneNumber instead of the
            // environment value. The flag is cleared right after so it cannot leak into later
            // steps.
            DebugState.HardCodeNumber = true;
            DebugState.PhoneNumber = "5550009999";
            UserState.Initialize();
            DebugState.HardCodeNumber = false;
            Assert.Equal("5550009999", UserState.Current.MobileDeviceNumber);

            Environment.SetEnvironmentVariable("DEVICE_NUMBER", null); // no number: the stored one
            UserState.Initialize();
            // The expected value is the debug number, so the previous Initialize also stored that
            // number in the registry.
            Assert.Equal("5550009999", UserState.Current.MobileDeviceNumber);
        }

        [Fact]
        public void IsPinValidWantsDigitsOnly()
        {
            UserState.Initialize();
            // The pin is passed as the assertion message, so a failure names the case that broke.
            foreach (string pin in new[] { "", "12a4" })
            {
                UserState.Current.Pin = pin;
                Assert.False(UserState.Current.IsPinValid(), pin);
            }
            // A ten-digit PIN with a leading zero must pass.
            UserState.Current.Pin = "0123456789";
            Assert.True(UserState.Current.IsPinValid());
        }

        [Fact]
        public void RegistryStoreKeepsThePinEncryptedAndItsCounts()
        {
            RegistryStore.SetPin("1234"); // the key exists once a value was stored
            RegistryStore.DeletePin();
            // After DeletePin, GetPin gives an empty string.
            Assert.Equal(string.Empty, RegistryStore.GetPin());
            RegistryStore.SetPin("4321");
            Assert.Equal("4321", RegistryStore.GetPin());
            // Reading the raw registry value shows that SetPin stores something other than the
            // plain PIN, and Rijndael.Decrypt turns it back into the PIN.
            string stored = (string)Registry.CurrentUser.OpenSubKey(@"Software\Dalradex\VVM").GetValue("Pin");
            Assert.NotEqual("4321", stored);
            Assert.Equal("4321", Rijndael.Decrypt(stored, true));

            // Deleting and then setting the count flips MessageCountExists from false to true.
            RegistryStore.DeleteMessageCount();
            Assert.False(RegistryStore.MessageCountExists());
            RegistryStore.SetMessageCount(3);
            Assert.True(RegistryStore.MessageCountExists());
        }

        [Fact]
        public void SetVmailNotificationAddsLineTwoToTheTotal()
        {
            // Line1 and Total start with no Count value, while Line2 holds 2.
            const string vmail = @"System\State\Messages\vmail\";
            Registry.CurrentUser.CreateSubKey(vmail + @"Line1\Unread").Close();
            Registry.CurrentUser.CreateSubKey(vmail + @"Line2\Unread").SetValue("Count", 2);
            Registry.CurrentUser.CreateSubKey(vmail + @"Total\Unread").Close();
            // SetVmailNotification(5) writes 5 to Line1 and 5 + 2 = 7 to Total, so Line2's count
            // is read and added.
            RegistryStore.SetVmailNotification(5);
            Assert.Equal(5, Registry.CurrentUser.OpenSubKey(vmail + @"Line1\Unread").GetValue("Count"));
            Assert.Equal(7, Registry.CurrentUser.OpenSubKey(vmail + @"Total\Unread").GetValue("Count"));
            // Removing the whole tree lets the next run start without stale counts.
            Registry.CurrentUser.DeleteSubKeyTree("System");
        }

        [Fact]
        public void StateRaisesThePhonesEventsAndConnectedFollowsThem()
        {
            // seen records which handlers fire and in what order.
            string seen = "";
            State.PhoneIncomingCall += (s, e) => seen += "incoming ";
            State.PhoneCallStarted += (s, e) => seen += "started ";
            State.PhoneCallEnded += (s, e) => seen += "ended ";
            State.FlightModeChanged += (s, e) => seen += "flight ";
            State.BluetoothChanged += (s, e) => seen += "bluetooth ";
            // Before any phone property changes, Connected is true.
            Assert.True(State.Connected);
            SystemState.Change(SystemProperty.PhoneIncomingCall, 1);
            SystemState.Change(SystemProperty.PhoneIncomingCall, 0);
            SystemState.Change(SystemProperty.PhoneCalls, 1);
            // During a call Connected is false, unless AllowFlightModeDataConnection is set.
            Assert.False(State.Connected);
            DebugState.AllowFlightModeDataConnection = true;
            Assert.True(State.Connected);
            DebugState.AllowFlightModeDataConnection = false;
            SystemState.Change(SystemProperty.PhoneCalls, 0);
            // A radio state of 1 also makes Connected false, and returning it to 0 restores it.
            SystemState.Change(SystemProperty.PhoneRadioState, 1);
            Assert.False(State.Connected);
            SystemState.Change(SystemProperty.PhoneRadioState, 0);
            SystemState.Change(SystemProperty.BluetoothState, 2);
            SystemState.Change(SystemProperty.BluetoothState, 0);
            // Two incoming-call changes give one event, and the call start and end give one each.
            // Each radio and each bluetooth change gives one.
            Assert.Equal("incoming started ended flight flight bluetooth bluetooth ", seen);
            Assert.True(State.Connected);
        }

        [Fact]
        public void UtilsFormatsNumbersAndDates()
        {
            // The eleven-digit input is formatted from its first ten digits. A six-digit input
            // comes back unchanged, and null stays null.
            Assert.Equal("(555) 123-4567", Utils.FormatPhoneNumber("55512345678"));
            Assert.Equal("555123", Utils.FormatPhoneNumber("555123"));
            Assert.Null(Utils.FormatPhoneNumber(null));

            // ConvertToDateTime reads its text as UTC and returns local time. A date alone gives
            // midnight, and seconds without a fraction drop the 120 ms that the ".120" form keeps.
            // Slash-separated text throws FormatException.
            DateTime utc = new DateTime(2026, 12, 14, 15, 30, 45, 120, DateTimeKind.Utc);
            Assert.Equal(utc.Date.ToLocalTime(), Utils.ConvertToDateTime("20261214"));
            Assert.Equal(utc.AddMilliseconds(-120).ToLocalTime(), Utils.ConvertToDateTime("20261214153045"));
            Assert.Equal(utc.ToLocalTime(), Utils.ConvertToDateTime("20261214153045.120"));
            Assert.Throws<FormatException>(() => Utils.ConvertToDateTime("14/12/2026"));

            // A time on the same day reads "Today", one six days back reads as a weekday name, and
            // one seven days back reads as a numeric date.
            DateTime now = DateTime.Now;
            Assert.Equal("Today, " + now.ToString("t"), Utils.GetDateString(now));
            DateTime week = now.AddDays(-6);
            Assert.Equal(week.ToString("dddd") + ", " + week.ToString("t"), Utils.GetDateString(week));
            DateTime older = now.AddDays(-7);
            Assert.Equal(older.ToString("MM/dd/yy") + " " + older.ToString("t"), Utils.GetDateString(older));
        }

        [Fact]
        public void UtilsListItemHeightAndThumbnail()
        {
            // With the same second argument, most screens give 44. Portrait 240x320 gives 43 and
            // landscape 320x240 gives 45.
            Assert.Equal(44, Utils.GetListItemHeight(DisplayMode.Portrait, 20, 480, 640));
            Assert.Equal(44, Utils.GetListItemHeight(DisplayMode.Portrait, 20, 240, 400));
            Assert.Equal(43, Utils.GetListItemHeight(DisplayMode.Portrait, 20, 240, 320));
            Assert.Equal(44, Utils.GetListItemHeight(DisplayMode.Landscape, 20, 640, 480));
            Assert.Equal(45, Utils.GetListItemHeight(DisplayMode.Landscape, 20, 320, 240));
            Assert.Equal(44, Utils.GetListItemHeight(DisplayMode.Square, 20, 240, 240));

            // The result is a 400x300 red image with a blue band from y 50 to 250.
            Bitmap photo = new Bitmap(400, 300);
            using (Graphics g = Graphics.FromImage(photo))
            {
                g.Clear(Color.Red);
                g.FillRectangle(Brushes.Blue, 0, 50, 400, 200); // the part that the crop keeps
            }
            // A 100x50 target has a 2:1 ratio. Cutting the 4:3 source to 2:1 at full width leaves
            // a 400x200 area, and centred that is y 50 to 250.
            using (Bitmap thumb = (Bitmap)Utils.CreateThumbnail(photo, 100, 50))
            {
                Assert.Equal(new Size(100, 50), thumb.Size);
                // The top-left pixel must be white, not red or blue. A point near the top in the
                // middle must be blue.
                Assert.Equal(Color.White.ToArgb(), thumb.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.Blue.ToArgb(), thumb.GetPixel(50, 4).ToArgb());
            }
        }

        [Fact]
        public void UtilsNamesTheImageOfAMessagesState()
        {
            // The image set in use is read from the play button's resource name, so the
            // expectations hold on either kind of screen.
            string images = "VVM.images." + (Utils.GetPlayButtonBmp(true).Contains(".vga_") ? "vga_" : "non_vga_"); // the screen's set
            Assert.Equal(images + "urgent_active.png", Utils.GetPhoneNumberBmp(true, VoiceMailIcon.Urgent));
            Assert.Equal(images + "new_voicemail_disabled.png", Utils.GetPhoneNumberBmp(false, VoiceMailIcon.Unopened));
            Assert.Equal(images + "system_active.png", Utils.GetPhoneNumberBmp(true, (VoiceMailIcon)99)); // any other icon
            // The Playing state has no image name.
            Assert.Equal("", Utils.GetPhoneNumberBmp(true, VoiceMailIcon.Playing));
            // The Expiring name has to resolve to an embedded resource that loads as a bitmap.
            using (Bitmap image = Utils.GetImageFromResource(Utils.GetPhoneNumberBmp(false, VoiceMailIcon.Expiring)))
                Assert.True(image.Width > 0);
        }

        [Fact]
        public void VoiceMailExceptionCreateMapsEachCode()
        {
            // Each pair is an error code and the exact exception type Create must return. 999 gets
            // the base VoiceMailException.
            var expected = new (int, Type)[]
            {
                (102, typeof(IMAPServerContactException)), (106, typeof(InvalidLoginException)), (110, typeof(MailBoxInUseException)),
                (111, typeof(NoSuchMessageException)), (112, typeof(InvalidVoiceMailLocationException)), (200, typeof(XMLParseException)),
                (201, typeof(NonProvisionedPhoneException)), (202, typeof(MailNotInitializedException)), (402, typeof(SelfProvisioningContactException)),
                (403, typeof(SelfProvisioningException)), (600, typeof(XmlParseRequestException)), (601, typeof(IncompleteXmlRequestException)),
                (602, typeof(VVMGatewayContactException)), (603, typeof(InvalidVersionNumberException)), (608, typeof(ProvisioningServerContactException)),
                (610, typeof(SessionExpiredException)), (620, typeof(TranscodingException)), (999, typeof(VoiceMailException)),
            };
            foreach (var (code, type) in expected)
            {
                VoiceMailError error = new VoiceMailError { ErrorCode = code, ErrorMessage = "m" };
                VoiceMailException exception = VoiceMailException.Create(error);
                Assert.Equal(type, exception.GetType());
                // The exception keeps the same error object, and its message is built as "VVM
                // Error: <code> - <message>".
                Assert.Same(error, exception.Error);
                Assert.Equal("VVM Error: " + code + " - m", exception.Message);
            }
        }

        [Fact]
        public void LoginTakesThePasswordFromTheKeypad()
        {
            // The number is set before the form is built, so lblPhone shows it formatted.
            Environment.SetEnvironmentVariable("DEVICE_NUMBER", "5551234567");
            UserState.Initialize();
            using (Login login = new Login())
            {
                login.Show();
                // DoEvents lets the shown form handle its pending messages before its controls are
                // read.
                DoEvents();
                Assert.Equal("Visual VM", login.Text);
                Assert.Equal("(555) 123-4567", ((Label)Field(login, "lblPhone")).Text);
                Assert.Equal("Password:", ((Label)Field(login, "lblPin")).Text);

                Control keypad = (Control)Field(login, "keyPad1");
                // key finds a keypad button by its caption. Single fails if no button or more than
                // one has that caption.
                Func<string, Button> key = text => keypad.Controls.Cast<Button>().Single(b => b.Text == text);
                MenuItem ok = (MenuItem)Field(login, "mnuLogin"), cancel = (MenuItem)Field(login, "mnuCancel");

                ok.PerformClick(); // no password yet: the dialog stays
                Assert.Equal(DialogResult.None, login.DialogResult);
                key("7").PerformClick();
                // "C" clears the 7, so only the digits after it make up the Pin.
                key("C").PerformClick();
                foreach (string digit in new[] { "1", "2", "0", "9" })
                    key(digit).PerformClick();
                Assert.Equal("1209", login.Pin);
                // With a PIN entered, OK sets DialogResult.OK. A later Cancel replaces that with
                // Cancel.
                ok.PerformClick();
                Assert.Equal(DialogResult.OK, login.DialogResult);
                cancel.PerformClick();
                Assert.Equal(DialogResult.Cancel, login.DialogResult);
            }
        }
    }
}
