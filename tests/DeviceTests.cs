/*
 * Checks the device lookups in OsUtils against ManagementObject entries that the test registers,
 * not against attached hardware. USB lookups read DeviceID from Win32_USBHub entries and name
 * lookups read Name from Win32_PnPEntity entries. The registry is cleared before the fact and
 * again in finally, so its entries don't carry over into other tests.
 */
using System.Collections.Generic;
using System.Management;
using Xunit;

namespace Utils.Tests
{
    public class WmiDeviceTests
    {
        private static void Register(string class_name, string property, string value)
        {
            ManagementObject.Register(new ManagementObject(class_name, new Dictionary<string, object> { { property, value } }));
        }

        [Fact]
        public void UsbAndPnpDevices_FoundByIdAndName()
        {
            ManagementObject.ClearRegistered();
            // DeviceID holds the VID and PID in hex, so UsbDeviceFound(0x403, 0x6001) matches this
            // entry.
            Register("Win32_USBHub", "DeviceID", @"USB\VID_0403&PID_6001\A1");
            Register("Win32_USBHub", "DeviceID", @"USB\VID_1234&PID_0001\B2");
            // A device with no name is skipped, and those after it are still found.
            Register("Win32_PnPEntity", "Name", null);
            Register("Win32_PnPEntity", "Name", "USB Serial Port (COM3)");
            try
            {
                Assert.Equal(2, OsUtils.GetUSBDevices().Count);
                Assert.True(OsUtils.UsbDeviceFound(0x403, 0x6001));
                // VID of one device and PID of another is no match.
                Assert.False(OsUtils.UsbDeviceFound(0x403, 0x1));
                // The entry with a null name is left out of the list.
                Assert.Equal(new List<string> { "USB Serial Port (COM3)" }, OsUtils.GetSystemDevices());
                // The name match ignores case but needs the whole name; a prefix alone does not
                // match.
                Assert.True(OsUtils.DeviceIsConnected("usb serial port (com3)"));
                Assert.False(OsUtils.DeviceIsConnected("USB Serial Port"));
            }
            finally
            {
                ManagementObject.ClearRegistered();
            }
        }
    }
}
