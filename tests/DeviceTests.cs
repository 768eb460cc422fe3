/*
 * Checks the device wrappers by setting the environment variables read by the SIM calls, and by
 * catching what phone, shell and MMS calls write to standard error through DeviceOutput. Each test
 * compares that text exactly.
 */
using System;
using Microsoft.Wireless;
using Mitevio.Mobile.MMS;
using VVM;
using VVM.Exceptions;
using Xunit;
using static Tests.Helpers;

namespace Tests
{
    public class DeviceTests
    {
        [Fact]
        public void SimGivesTheFirstTenDigitsOfTheDevicesNumber()
        {
            // Twelve digits give their first ten: "555123456789" becomes "5551234567".
            Environment.SetEnvironmentVariable("DEVICE_NUMBER", "555123456789");
            Assert.Equal("5551234567", Sim.GetPhoneNumber());

            // Six digits are too few for a ten-digit number, and an unset variable (null) fails
            // the same way.
            Environment.SetEnvironmentVariable("DEVICE_NUMBER", "555123");
            Assert.Throws<NoNumberFromSimException>(() => Sim.GetPhoneNumber());
            Environment.SetEnvironmentVariable("DEVICE_NUMBER", null);
            Assert.Throws<NoNumberFromSimException>(() => Sim.GetPhoneNumber());
        }

        [Fact]
        public void SimGivesTheServiceProvidersName()
        {
            Environment.SetEnvironmentVariable("DEVICE_PROVIDER", "Test Wireless");
            Assert.Equal("Test Wireless", Sim.GetServiceProvider());
            Environment.SetEnvironmentVariable("DEVICE_PROVIDER", null); // a SIM without the record
            // Assert.Throws wants exactly Exception, so a subclass thrown here would fail the
            // test.
            Assert.Throws<Exception>(() => Sim.GetServiceProvider());
        }

        [Fact]
        public void PhoneMakesTheCall()
        {
            string output = DeviceOutput(() =>
            {
                Phone.MakeCall("5551234567");
                // The second argument true turns prompt=no into prompt=yes; each call writes one
                // line, in call order.
                Phone.MakeCall("5550001111", true);
            });
            Assert.Equal("phone: PhoneMakeCall number=5551234567 prompt=no\nphone: PhoneMakeCall number=5550001111 prompt=yes\n", output);
        }

        [Fact]
        public void ShellOpensTheFile()
        {
            Assert.Equal("coredll: ShellExecuteEx verb=Open file=message.wav\n", DeviceOutput(() => Shell.LaunchApp("message.wav")));
        }

        [Fact]
        public void MMSUtilHandsTheMessageToTheComposer()
        {
            // cAttachments is 1, matching the one name in pszAttachments.
            VZW_MAILCOMPOSEFIELDS fields = new VZW_MAILCOMPOSEFIELDS { pszTo = "5551234567", pszSubject = "Hello", pszAttachments = "photo.jpg", cAttachments = 1 };
            int[] results = null;
            // The results are set inside the action so both calls run while standard error is
            // redirected, Attach first, then SendVideo.
            string output = DeviceOutput(() => results = new[] { MMSUtil.Attach(ref fields), MMSUtil.SendVideo(ref fields) });
            Assert.Equal(new[] { 0, 0 }, results);
            // Fields left unset print as (null); both calls print the same field line.
            string message = " to=5551234567 cc=(null) bcc=(null) subject=Hello body=(null) attachments=photo.jpg count=1 account=(null) class=(null)\n";
            Assert.Equal("MMSLite: LaunchByCommand" + message + "MMSLite: LaunchByCommandVideo" + message, output);
        }
    }
}
