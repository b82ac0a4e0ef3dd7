/*
 * Picks the bridge driver by inspecting attached Plug and Play devices through WMI. GetUSBDevices
 * queries Win32_PnPEntity, keeps entries whose manufacturer or description matches fixed strings,
 * and parses vendor and product IDs out of each device ID. GetDrivertype returns "FT260" when no
 * entries are found, opening that chip as a side effect. It returns "Braintech" when exactly one
 * entry matches by name, vendor and product ID, and throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace CalsaZa
{
    /// <summary>
    /// This Interface Class connects the Device via the DLLs and initialises them
    /// 
    /// Devices can be an Braintech USB-Bridge or an FT260S GPIO-Controller. 
    /// </summary>
   public class InitDevices
    {
        /// <summary>
        /// property to define what Driver should be used denpends on the usb device that is connected
        /// </summary>
        public string GetDrivertype
        {

            // Every read reruns the WMI query and, when nothing matches, calls FT260_init again.
            get
            {
                try
                {
                    String Drivertype ="";

                    //Collect all Devices connected to the System
                    USBDeviceInfo[] Devices = GetUSBDevices().ToArray();
                    
                    //More than one only the license supporting Devices will be createt 
                    if (Devices.Length > 1)
                    {
                        // Two or more filtered entries abort the selection, even if only one of
                        // them would pass the ID check below.
                        throw new Exception("You have to many Devices Connected");
                    }

                    if (Devices.Length < 1)
                    {
                        //init the FT260 (buildin the Sellevik PSPL-ENV Board)
                        FT260_Init.FT260_init();

                        Drivertype = "FT260";

                        // Clears any earlier library error once the FT260 has opened.
                        Sensor_Xplorer_Lib.Clear_Error();

                        return Drivertype;
                    }


                    // An entry kept only through the description filter carries its manufacturer
                    // in Name. Unless that manufacturer equals the string checked here, Drivertype
                    // stays empty and the getter throws below.
                    if (Devices[0].Name == "Braintechnology" && Devices[0].Vid == "04B4" && Devices[0].Pid == "8613")
                    {
                        Drivertype = "Braintech";
                    }

                                      

                    if (Drivertype == "")
                    {
                        throw new Exception("There was no USB-Device found!");
                    }

                    return Drivertype;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        
        private class USBDeviceInfo
        {
            public USBDeviceInfo(string deviceID, string pnpDeviceID, string description, string Name)
            {
                this.DeviceID = deviceID;

                this.PnpDeviceID = pnpDeviceID;

                this.Description = description;

                this.Name = Name;


                // Example: "USB\VID_04B4&PID_8613\5&1" splits on '&' into "USB\VID_04B4",
                // "PID_8613\5" and "1". Pid takes "PID_8613" before the backslash and keeps "8613"
                // after the underscore. Vid takes "VID_04B4" after the backslash and keeps "04B4".
                // An ID lacking these separators throws IndexOutOfRangeException, which escapes
                // through GetDrivertype.
                string[] split_array = deviceID.Split('&');

                Pid = split_array[1].Split('\\')[0].Split('_')[1];

                Vid = split_array[0].Split('\\')[1].Split('_')[1];
            }
            public string DeviceID { get; private set; }
            public string PnpDeviceID { get; private set; }
            public string Description { get; private set; }
            public string Name { get; private set; }
            public string Vid { get; private set; }
            public string Pid { get; private set; }

        }

        private static List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> deviceList = new List<USBDeviceInfo>();

            ManagementObjectCollection collection;

            // The searcher is disposed right after Get, while the returned collection is still
            // used and is disposed explicitly below.
            using (var searcher = new ManagementObjectSearcher("Select * From Win32_PnPEntity"))

                collection = searcher.Get();
            foreach (var device in collection)

            {
                // A missing property casts to null and simply fails both comparisons.
                if ((string)device.GetPropertyValue("Manufacturer") == "Braintechnology" ||
                    (string)device.GetPropertyValue("Description") == "Cypress FX2LP No EEPROM Device")
                {

                     deviceList.Add(new USBDeviceInfo(
                        (string)device.GetPropertyValue("DeviceID"),

                        (string)device.GetPropertyValue("PNPDeviceID"),

                        (string)device.GetPropertyValue("Description"),

                        (string)device.GetPropertyValue("Manufacturer")));

                }

            }

            collection.Dispose();

            return deviceList;

        }

    }

}
