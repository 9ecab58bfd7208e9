/*
 * Gathers machine and process facts. It reads PE headers from files on disk to get an image's
 * machine type and link time, queries WMI for USB hubs, Plug and Play device names and USB drive
 * letters, lists the registry uninstall entries, and does tick-count and memory arithmetic. Every
 * method is static and keeps no state between calls. UsbDeviceFound builds on GetUSBDevices,
 * DeviceIsConnected on GetSystemDevices, SecondAssemblyIsNewer on GetLinkerTime, and
 * SysTickCountGetElapsed on SysTickCountGetDifference.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Utils
{
    public class OsUtils
    {
        /// <summary>
        /// Values of the two-byte Machine field in a PE file's COFF header. The ushort base type
        /// matches that field, so GetDllMachineType can cast the raw value straight in, and a value
        /// with no name here still casts without error.
        /// </summary>
        public enum MachineType : ushort
        {
            IMAGE_FILE_MACHINE_UNKNOWN = 0x0,
            IMAGE_FILE_MACHINE_AM33 = 0x1d3,
            IMAGE_FILE_MACHINE_AMD64 = 0x8664,
            IMAGE_FILE_MACHINE_ARM = 0x1c0,
            IMAGE_FILE_MACHINE_EBC = 0xebc,
            IMAGE_FILE_MACHINE_I386 = 0x14c,
            IMAGE_FILE_MACHINE_IA64 = 0x200,
            IMAGE_FILE_MACHINE_M32R = 0x9041,
            IMAGE_FILE_MACHINE_MIPS16 = 0x266,
            IMAGE_FILE_MACHINE_MIPSFPU = 0x366,
            IMAGE_FILE_MACHINE_MIPSFPU16 = 0x466,
            IMAGE_FILE_MACHINE_POWERPC = 0x1f0,
            IMAGE_FILE_MACHINE_POWERPCFP = 0x1f1,
            IMAGE_FILE_MACHINE_R4000 = 0x166,
            IMAGE_FILE_MACHINE_SH3 = 0x1a2,
            IMAGE_FILE_MACHINE_SH3DSP = 0x1a3,
            IMAGE_FILE_MACHINE_SH4 = 0x1a6,
            IMAGE_FILE_MACHINE_SH5 = 0x1a8,
            IMAGE_FILE_MACHINE_THUMB = 0x1c2,
            IMAGE_FILE_MACHINE_WCEMIPSV2 = 0x169,
        }

        //-------------------------------------------------------------

        public static bool GetDllMachineType(string dllPath, out MachineType machine_type)
        {
            // Reads a PE image's header from disk. The four-byte pointer at 0x3c locates the PE
            // signature, and the Machine field follows it. Returns true only when that signature
            // is found.
            bool success = false;

            // Assigned before any check, so the out value is UNKNOWN on every path that returns
            // false, including a null, empty or missing path.
            machine_type = MachineType.IMAGE_FILE_MACHINE_UNKNOWN;
            
            if (!string.IsNullOrEmpty(dllPath) && File.Exists(dllPath))
            {
                // Disposed at the end of the block even when a short file makes a read throw.
                using FileStream fs = new FileStream(dllPath, FileMode.Open,FileAccess.Read);
                using BinaryReader br = new BinaryReader(fs);

                fs.Seek(0x3c, SeekOrigin.Begin); //jump to offset 0x3c

                Int32 peOffset = br.ReadInt32(); //read e_lfanew field from header

                fs.Seek(peOffset, SeekOrigin.Begin); //jump to the PE header (beginning with 0x50450000)

                UInt32 peHead = br.ReadUInt32();

                // The bytes 'P','E',0,0 read as a little-endian UInt32 give 0x00004550. Any other
                // value leaves success false and the type UNKNOWN.
                if (peHead == 0x00004550)
                {
                    machine_type = (MachineType)br.ReadUInt16(); //read Machine property to check architecture

                    success = true;
                }

                br.Close();
                fs.Close();
            }

            return success;
        }

        //-------------------------------------------------------------

        public static bool MachineIs64Bit(MachineType machine_type)
        {
            // Only IA64 and AMD64 count as 64-bit; every other value, UNKNOWN included, gives
            // false. So false alone does not tell a 32-bit image from one whose header could not
            // be read.
            bool is_64_b = false;

            switch(machine_type)
            {
                case OsUtils.MachineType.IMAGE_FILE_MACHINE_IA64:
                case OsUtils.MachineType.IMAGE_FILE_MACHINE_AMD64:
                    is_64_b = true;
                    break;
                default:
                    break;
            }

            return is_64_b;
        }

        //-------------------------------------------------------------

        public static string GetUserFolder()
        {
            // Unix and MacOSX take HOME, which is null when unset. Any other platform joins
            // HOMEDRIVE and HOMEPATH, e.g. C: and \Users\name give C:\Users\name; a variable that
            // is not set stays in the result as its literal %NAME% text.
            return (((Environment.OSVersion.Platform == PlatformID.Unix) ||
                    (Environment.OSVersion.Platform == PlatformID.MacOSX))
                    ? Environment.GetEnvironmentVariable("HOME")
                    : Environment.ExpandEnvironmentVariables("%HOMEDRIVE%%HOMEPATH%"));
        }

        //-------------------------------------------------------------

        public static void GetInstalledApps()
        {
            // Writes the DisplayName of every subkey under the machine-wide uninstall key to the
            // console, one line each, and returns nothing.
            string uninstall_key = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

            using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(uninstall_key))
            {
                foreach (string skName in rk.GetSubKeyNames())
                {
                    using (Microsoft.Win32.RegistryKey sk = rk.OpenSubKey(skName))
                    {
                        // A subkey without DisplayName yields null from GetValue, which prints as
                        // an empty line.
                        Console.WriteLine(sk.GetValue("DisplayName"));
                    }
                }
            }
        }
        
        //-------------------------------------------------------------
        
        public static List<USBDeviceInfo> GetUSBDevices()
        {
            // Lists Win32_USBHub objects from WMI as USBDeviceInfo items, in the order WMI returns
            // them.
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            System.Management.ManagementObjectCollection collection;
            using (var searcher = new System.Management.ManagementObjectSearcher(@"Select * From Win32_USBHub"))
                collection = searcher.Get();      

            foreach (var device in collection)
            {
                // Each property is cast to string, so one that WMI leaves unset comes through as
                // null.
                devices.Add(new USBDeviceInfo(
                (string)device.GetPropertyValue("DeviceID"),
                (string)device.GetPropertyValue("PNPDeviceID"), 
                (string)device.GetPropertyValue("Description")
                ));
            }

            // The result collection outlives the searcher's using block and is disposed here,
            // after every item has been copied out.
            collection.Dispose();
            return devices;
        }

        //-------------------------------------------------------------

        public static bool UsbDeviceFound(uint vid, uint pid)
        {
            // Runs a fresh WMI query on each call and matches the vendor and product ids against
            // the device id strings.
            bool found = false;

            List<USBDeviceInfo> devices = GetUSBDevices();

            // X4 gives at least four uppercase hex digits, e.g. vid 0x403 becomes VID_0403.
            // Contains is case-sensitive, so a device id written with lowercase hex would not
            // match.
            string device_id_vid = "VID_" + vid.ToString("X4");
            string device_id_pid = "PID_" + pid.ToString("X4");

            // Both parts must occur in the same device id. The loop stops at the first device that
            // has them.
            for (int i = 0; !found && i < devices.Count; i++)
                found = (devices[i].DeviceID.Contains(device_id_vid) 
                            && devices[i].DeviceID.Contains(device_id_pid));
            
            return found;
        }

        //-------------------------------------------------------------

        public static List<string> GetSystemDevices()
        {
            // Collects the Name of every Plug and Play entity that WMI reports.
            List<string> device_list = new List<string>();
            
            try
            {
                using var searcher = new System.Management.ManagementObjectSearcher("Select Name from Win32_PnPEntity");

                if (searcher != null)
                {
                    using var collection = searcher.Get();
                    foreach (System.Management.ManagementObject queryObj in collection)
                    {
                        // A device with no name is skipped, and the scan goes on.
                        string device_name = queryObj.GetPropertyValue("Name")?.ToString();
                        if (device_name != null)
                            device_list.Add(device_name);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not thrown, and names gathered before the failure are still
                // returned. An empty list can therefore mean either no devices or an early
                // failure.
                Logging.Logger.Error(ex);
            }

            return device_list;
        }

        //-------------------------------------------------------------

        public static bool DeviceIsConnected(string device_name)
        {
            List<string> device_list = GetSystemDevices();
            bool found = false;

            for (int i = 0; !found && i < device_list.Count; i++)
                if (string.Compare(device_name, device_list[i], true) == 0)
                    found = true;

            return found;
        }

        //-------------------------------------------------------------

        public static DateTime GetLinkerTime(Assembly assembly, TimeZoneInfo target = null)
        {
            // Reads the TimeDateStamp from the assembly's PE file on disk and converts it to the
            // given zone.
            var filePath = assembly.Location;

            // 60 is 0x3c, the same e_lfanew pointer that GetDllMachineType reads.
            const int c_PeHeaderOffset = 60;
            // Skips the 4-byte signature, the 2-byte Machine field and the 2-byte NumberOfSections
            // field to reach TimeDateStamp.
            const int c_LinkerTimestampOffset = 8;

            // Only the first 2048 bytes are read. The PE header has to begin inside them, or
            // BitConverter throws when reading past the buffer.
            var buffer = new byte[2048];

            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read)) stream.Read(buffer, 0, 2048);

            var offset = BitConverter.ToInt32(buffer, c_PeHeaderOffset);
            var secondsSince1970 = BitConverter.ToInt32(buffer, offset + c_LinkerTimestampOffset);
            // TimeDateStamp counts seconds from the Unix epoch in UTC.
            var linker_time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(secondsSince1970);
            // A null target means the machine's local zone.
            var tz = target ?? TimeZoneInfo.Local;
            var localTime = TimeZoneInfo.ConvertTimeFromUtc(linker_time, tz);

            return localTime;
        }

        //-------------------------------------------------------------

        public static bool SecondAssemblyIsNewer(Assembly old_assembly, Assembly new_assembly)
        {
            // Both times go through the same zone, so their difference is the difference in link
            // time. Equal times give false.
            var new_linker_time = GetLinkerTime(new_assembly);
            var old_linker_time = GetLinkerTime(old_assembly);

            return ((new_linker_time - old_linker_time).TotalMilliseconds > 0);
        }

        //-------------------------------------------------------------

        public static string GetAssemblyDirectory()
        {
            // Location is already a file path, so it is not read as a URI, which would cut it at a
            // '#' or decode a '%'.
            string path = Assembly.GetExecutingAssembly().Location;

            return Path.GetDirectoryName(path);
        }

        //-------------------------------------------------------------

        public static IEnumerable<DriveInfo> GetUsbDrives()
        {
            // A logical disk name such as E: gets a backslash appended, so it compares equal to a
            // RootDirectory.Name such as E:\.
            var usbDrivesLetters = 
                from drive in new System.Management.ManagementObjectSearcher("select * from Win32_DiskDrive WHERE InterfaceType='USB'").Get().Cast<System.Management.ManagementObject>()
                from partition in drive.GetRelated("Win32_DiskPartition").Cast<System.Management.ManagementObject>()
                from disk in partition.GetRelated("Win32_LogicalDisk").Cast<System.Management.ManagementObject>()
                select $@"{disk["Name"]}\";

            // Both queries are deferred. Nothing runs until the result is enumerated, and
            // usbDrivesLetters reruns its WMI queries for each removable drive tested.
            return DriveInfo.GetDrives()
                .Where(drive =>
                    drive.DriveType == DriveType.Removable &&       // It's of type Removable
                    usbDrivesLetters.Contains(drive.RootDirectory.Name));   // And its letter is one of the USB drive letters
        }

        //-------------------------------------------------------------

        public static long SysTickCountGetElapsed(int past)
        {
            // Gives the milliseconds since a past Environment.TickCount reading, allowing for one
            // wrap of the counter.
            long diff = SysTickCountGetDifference(Environment.TickCount, past);

            return diff;
        }

        //-------------------------------------------------------------

        public static long SysTickCountGetDifference(int future, int past)
        {
            // Wrap example: past = int.MaxValue - 10 and future = int.MinValue + 5 give 10 + 1 +
            // 5 = 16, the step from MaxValue to MinValue counting one.
            long ms_diff = long.MaxValue; 

            // the counter wrapped, then its a overflow, there was almost
            // all the int32 size millis between both countings

            if ((future < 0) && (past > 0))
            {
                // Long arithmetic keeps the sum from overflowing int.
                ms_diff = (long)int.MaxValue - past + 1 + ((long)future - int.MinValue);
            }
            else
            {
                // With no wrap seen this is a plain difference, e.g. future 1500 and past 1000
                // give 500; it is negative when past is the later reading.
                ms_diff = (long)future - past;
            }

            return ms_diff;
        }

        //-------------------------------------------------------------

        public static bool GetRamUsedByThisApplication(out long bytes)
        {
            bool success = false;
            
            try
            {
                // PrivateMemorySize64 is the process's private bytes, not its working set.
                System.Diagnostics.Process _thisprocess = System.Diagnostics.Process.GetCurrentProcess();

                bytes = _thisprocess.PrivateMemorySize64;

                success = true;
            }
            catch (Exception ex)
            {
                Utils.Logging.Logger.Error(ex);
                bytes = 0;
                success = true; // ignore errors and continue execution
            }
            
            // Returns true from both branches, so a failure shows only as bytes being 0 and an
            // error in the log.
            return success;
        }
    }
}
