/*
 * Holds the device id, PnP device id and description that GetUSBDevices reads from WMI. The
 * constructor sets them once, and they cannot be changed from outside.
 */
namespace Utils
{
    public class USBDeviceInfo
    {
        public USBDeviceInfo(string deviceID, string pnpDeviceID, string description)
        {
            this.DeviceID = deviceID;
            this.PnpDeviceID = pnpDeviceID;
            this.Description = description;
        }

        public string DeviceID { get; private set; }
        public string PnpDeviceID { get; private set; }
        public string Description { get; private set; }
    }
}
