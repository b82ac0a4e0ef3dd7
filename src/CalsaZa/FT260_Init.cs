/*
 * Opens an FT260 bridge, shares its handle with the GPIO and I2C helper classes, and watches the
 * connection with a polling timer. FT260_init enumerates devices and opens one by vendor and
 * product ID at the index held in Devices_ID. It then starts a 10 ms timer whose handler probes
 * the chip version and sets the Connected flag that Get_DeviceStatus reports. FT260_close closes
 * the same stored handle.
 */
using System;
using System.Timers;
using CalsaZa;

namespace CalsaZa
{
    /// <summary>
    /// The Class for the Initialization of the FT260 Controller Chip.
    /// </summary>
    static class FT260_Init
    {
        #region Variable Declarations for FT260
        
        /// <summary>
        /// Filled by FT260_OpenByVidPid, and it keeps its last value after FT260_close.
        /// </summary>
        private static IntPtr Device = new IntPtr();
        
        /// <summary>
        /// Stays -1 until the device-list call in FT260_init succeeds, then holds the count it
        /// reported.
        /// </summary>
        private static Int32 DeviceList = -1;
        
        private static String ErrorMessage = FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_OK);
        
        private static Int32 ErrorCode = 0;
        
        private static UInt16 Pid = 0x6030;
       
        private static UInt16 Vid = 0x0403;
        
        private static Int32 Time_Counter = 0;
        
        /// <summary>
        /// Index among devices matching Vid and Pid. Set it before FT260_init to open a device
        /// other than index 0.
        /// </summary>
        private static UInt32 Devices_ID = 0;

        private static System.Timers.Timer ATimer;

        /// <summary>
        /// False until the first successful poll, so Get_DeviceStatus can read false for about one
        /// tick after FT260_init returns.
        /// </summary>
        private static Boolean Connected = false;
        #endregion
        ///////////////////////////////////////////////////////////////////////////////////////////
       
        private static void timerEvent(object source, ElapsedEventArgs e)
        {
            // Exceptions in the handler are discarded and leave Connected as it was.
            try
            {
                Int32 ChipVersion=0;

                // Any non-OK reply to the version query counts as a lost connection. The timer
                // then disables and disposes itself, so Connected stays false until FT260_init
                // starts a new timer.
                if(FT260_Dll_Functions.FT260_GetChipVersion(Device, ref ChipVersion) != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    Connected = false;

                    ATimer.Enabled = false;

                    ATimer.Dispose();
                }
                else
                {
                    Connected = true;
                }
            }
            catch (Exception)
            {
               
            }

        }
      
        
        private static void initTimer()
        {
            // A new init stops the poll of the earlier one.
            if (ATimer != null)
            {
                ATimer.Dispose();
            }

            ATimer = new System.Timers.Timer();

            // Polls every 10 ms, and AutoReset keeps it repeating until the handler disables it.
            ATimer.Interval = 10;

            ATimer.Elapsed += new System.Timers.ElapsedEventHandler(timerEvent);

            ATimer.AutoReset = true;

            ATimer.Enabled = true;
        }
        ///////////////////////////////////////////////////////////////////////////////////////////

        public static Boolean Get_DeviceStatus
        {
            get
            {
              return Connected;
            }
        }

        public static UInt32 SetDevices_ID
        {
            get
            {
                return Devices_ID;
            }
            set
            {
                Devices_ID = value;
            }
        }

        public static IntPtr GetDevice
        {
            get
            {
                return Device;
            }
        }

        public static Int32 GetDeviceList
        {
            get
            {
                return DeviceList;
            }
        }

        public static String GetErrormessage
        {
            get
            {
                return ErrorMessage;
            }
        }

        public static Int32 GetErrorCode
        {
            get
            {
               return ErrorCode;
            }
        }
        public static UInt16 GetPid
        {
            get
            {
                return Pid;
            }
        }
        public static UInt16 GetVid
        {
            get
            {
                return Vid;
            }
        }
        /// <summary>
        /// Function initialize the FT260 IO-Controller chip
        /// </summary>
        /// <returns></returns>
        public static IntPtr FT260_init()
        {
            try
            {

                FT260_Dll_Functions.FT260_STATUS FT260Status;

                Int32 NumDevices = 0;

                FT260Status = FT260_Dll_Functions.FT260_CreateDeviceList(ref NumDevices);

                if (FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                throw new Exception("Function: FT260_Init() Message: " + FT260_Error.GetErrorByNumber((int)FT260Status));
                }

               // DeviceList is updated only when the enumeration above succeeded.
               DeviceList = NumDevices;


                // Writes the opened handle into Device. If this fails, the timer is not started
                // and the helper classes keep their previous handle.
                FT260Status = FT260_Dll_Functions.FT260_OpenByVidPid(Vid, Pid, Devices_ID,ref Device);

                if (FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception("Function: FT260_Init() Message: " + FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                initTimer();

                // The helper classes hold their own copy of the handle, so they must be updated
                // here after every open.
                FT260_GPIOFunctions.SetDevice = Device;

                FT260_I2CFunctions.SetDevice = Device;

                return Device;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Function close connection the FT260 IO-Controller chip
        /// </summary>
        /// <returns></returns>
        public static Boolean FT260_close()
        {
           

            try
            {
                FT260_Dll_Functions.FT260_STATUS FT260Status;

                // Closes the stored handle. This method neither stops the polling timer nor resets
                // Connected.
                FT260Status = FT260_Dll_Functions.FT260_Close(Device);

                if (FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                return true;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        
    }
}
