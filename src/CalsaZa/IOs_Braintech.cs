/*
 * Wraps the digital I/O functions of Braintech_IOs, single lines through LineNum and whole ports
 * through PortNum, with the same failure path as the I2C wrappers. A native result of 0 makes the
 * wrapper fetch Braintech_IOs.UsbGetError, convert the code with
 * ErrorHandler.GetBraintechErrorMessage and throw. The catch stores the text in ErrorHandler and
 * hands it, prefixed with the class and function name, to ErrorHandler.WriteErrorLog, which logs
 * it and throws again with that text. The two getters return the reading through their ref State
 * argument.
 */
using System;
using PrilaTix;

namespace CalsaZa
{
    static class IOs_Braintech
    {
        public static bool UsbSetIOState(byte DefNum, byte LineNum, byte State)
        {
            try
            {
                // Only a result of 0 is treated as failure; any other value counts as success.
                if (Braintech_IOs.UsbSetIOState(DefNum, LineNum, State) == 0)
                {
                    // The code is read from Braintech_IOs right after the failing call and turned
                    // into text, which also stores the number in ErrorHandler.
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_IOs.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_IOs UsbSetIOState: " + e.Message);

                return false;
            }
        }




        /// <summary>
        /// The State argument here carries a direction value for the line and is passed unchanged
        /// to the native call.
        /// </summary>
        public static bool UsbSetIODir(byte DefNum, byte LineNum, byte State)
        {
            try
            {
                if (Braintech_IOs.UsbSetIODir(DefNum, LineNum, State) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_IOs.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_IOs UsbSetIODir: " + e.Message);

                return false;
            }
        }




        public static bool UsbGetIOState(byte DefNum, byte LineNum, ref byte State)
        {
            try
            {
                // State is passed by ref, so the native call writes the line reading straight into
                // the caller's variable.
                if (Braintech_IOs.UsbGetIOState(DefNum, LineNum, ref State) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_IOs.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_IOs UsbGetIOState: " + e.Message);

                return false;
            }
        }




        public static bool UsbSetPortState(byte DefNum, byte PortNum, byte State)
        {
            try
            {
                if (Braintech_IOs.UsbSetPortState(DefNum, PortNum, State) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_IOs.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_IOs UsbSetPortState: " + e.Message);

                return false;
            }
        }




        /// <summary>
        /// As with UsbSetIODir, State carries a direction value, here for the whole port.
        /// </summary>
        public static bool UsbSetPortDir(byte DefNum, byte PortNum, byte State)
        {
            try
            {
                if (Braintech_IOs.UsbSetPortDir(DefNum, PortNum, State) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_IOs.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_IOs UsbSetPortDir: " + e.Message);

                return false;
            }
        }




        /// <summary>
        /// The port reading comes back through State.
        /// </summary>
        public static bool UsbGetPortState(byte DefNum, byte PortNum, ref byte State)
        {
            // Failure follows the same path as the other wrappers, so the reading counts only when
            // the call returns normally.
            try
            {
                if (Braintech_IOs.UsbGetPortState(DefNum, PortNum, ref State) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_IOs.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_IOs UsbGetPortState: " + e.Message);

                return false;
            }
        }
    }


}
