using System;
using Microsoft.Wireless;
using VVM.Exceptions;
using Xunit;

namespace Tests
{
    public class DeviceTests
    {
        [Fact]
        public void SimGivesTheFirstTenDigitsOfTheDevicesNumber()
        {
            Environment.SetEnvironmentVariable("DEVICE_NUMBER", "555123456789");
            Assert.Equal("5551234567", Sim.GetPhoneNumber());

            Environment.SetEnvironmentVariable("DEVICE_NUMBER", "555123");
            Assert.Throws<NoNumberFromSimException>(() => Sim.GetPhoneNumber());
            Environment.SetEnvironmentVariable("DEVICE_NUMBER", null);
            Assert.Throws<NoNumberFromSimException>(() => Sim.GetPhoneNumber());
        }
    }
}
