/*
 * Holds the chosen bridge type and connection state for the rest of the program, and routes
 * connect, timeout and close calls to the matching driver. Connect_USB_Dongle must run first: it
 * asks InitDevices for the type, stores it in Connected_Device and initializes that bridge. Other
 * code, such as MCP3421, then switches on Get_Connected_Device. The public methods log failures to
 * ErrorHandler instead of throwing.
 */
namespace CalsaZa
{
    using System;

    internal static class Init_USB_SelectDevice
    {

        /// <summary>
        /// Empty until Connect_USB_Dongle assigns it. An empty or unknown value matches none of the
        /// dispatch cases.
        /// </summary>
        private static string  Connected_Device ="";
        
        /// <summary>
        /// License file passed to the Braintech driver before its init.
        /// </summary>
        private static string path ="C:\\sellevik_license\\license_Sellevik_Semiconductor_GmbH.dat";

        private static bool Connection_Status= false;

        public static bool SetInterfaceTimeout(int timeout_mS)
        {
            bool Status = false;

            try
            {
                switch (Connected_Device)
                {
                    case "Braintech":

                        // Device number 0 is used for every Braintech call in this class.
                        Status = Braintech_Init.UsbSetTimeout(0, (uint)timeout_mS);

                        break;
                    case "FT260":

                        // The FT260 path changes nothing and just reports success.
                        Status = true;

                        break;
                    default:

                        Status = false;

                        // The throw lands in the catch below, which logs the message and returns
                        // the false set here.
                        throw new Exception("No Device is initialized!!");
                }

            }
            catch (Exception ex)
            {
                ErrorHandler.SetErrorMessage = ex.Message;

                ErrorHandler.WriteErrorLog("Init_USB_SelectedDevice: SetInterfaceTimeout()" +
                                           "\nMessage:" + ex.Message); 
            }

            return Status;
        }

        public static bool Get_Connection_Status
        {
            get { return Connection_Status; }
        }

        public static string Get_Connected_Device
        {
            get { return Connected_Device; }
        }

        public static string Connect_USB_Dongle()
        {
             try
             {
                 //Initialize Device notes to the InitDevices Class my be .. have to many devices etc
                 InitDevices InitializeDevices = new InitDevices();

                 //get the Device that should be initialised
                 Connected_Device = InitializeDevices.GetDrivertype;

                 // If GetDrivertype throws, Connected_Device keeps its earlier value and is still
                 // returned after the catch, so callers should confirm with Get_Connection_Status.
                 int Error_state = 0;

                 //choose the open,init and close functions for the Devices
                 switch (Connected_Device)
                 {
                     case "Braintech":

                         // Both Braintech setup calls report success as 1. Any other value is
                         // turned into a message and aborts the connect.
                         Error_state = Braintech_Init.UsbSetLicense(path);

                         if (Error_state != 1)
                         {
                             throw new Exception(ErrorHandler.GetBraintechErrorMessage(Error_state));
                         }

                         Error_state = Braintech_Init.UsbInit(0);

                         if (Error_state != 1)
                         {
                             throw new Exception(ErrorHandler.GetBraintechErrorMessage(Error_state));
                         }

                         Connection_Status = Braintech_Init.UsbOpen(0);

                         if (Connection_Status == false)
                         {
                             throw new Exception("USB connections could not etablished");
                         }
                         
                         Connection_Status = true;

                         break;
                     case "FT260":

                        IntPtr Device = FT260_Init.GetDevice;

                        // The FT260 was already opened inside GetDrivertype. Here GPIO1 is only
                        // configured as an output driven off.
                        Sensor_Xplorer_Lib.ConfigGPIO(
                       (Byte)FT260_GPIOFunctions.GPIOx.GPIO1,
                       (Byte)FT260_GPIOFunctions.GPIO_Direction.GPIOx_is_Output,
                       (Byte)FT260_GPIOFunctions.GPIO_Value_State.GPIOx_is_Off);
                             
                        Connection_Status = true;

                         break;
                 }

             }
             catch (Exception ex)
             {
                 Connection_Status = false;

                 ErrorHandler.SetErrorMessage = ex.Message;

                 ErrorHandler.WriteErrorLog("Init_USB_SelectedDevice: Connect_USB_Dongle" +
                                            "\nMessage:" + ex.Message);
             }

             return Connected_Device;
        }

        public static bool Close_USB_Connection()
        {
            bool Status = false;

            try
            {
                // With no known device type no case matches, so nothing is closed, nothing is
                // logged and false is returned.
                switch (Connected_Device)
                {
                    case "Braintech":

                        // Connection_Status is cleared only after the close call returns.
                        // Connected_Device is not reset, so later dispatch still targets this
                        // type.
                        Status = Braintech_Init.UsbClose(0);

                        Connection_Status = false;

                        break;
                    case "FT260":

                        // FT260_close throws on failure, which skips the reset of
                        // Connection_Status below.
                        Status = FT260_Init.FT260_close();

                        Connection_Status = false;
                        
                        break;
    
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.SetErrorMessage = ex.Message;

                ErrorHandler.WriteErrorLog("Init_USB_SelectedDevice: Close_USB_Connection()" +
                                           "\nMessage:" + ex.Message); ;
            }

            return Status;
        }

    }

}
