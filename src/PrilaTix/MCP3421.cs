/*
 * Reads a signed result from the I2C ADC at address 0x68 through the FT260 bridge, rewriting its
 * configuration byte before each read. Failures are logged and reported as false or -1 rather than
 * thrown.
 */
using System;
using System.Windows.Forms;
using CalsaZa;

namespace PrilaTix
{
    public static class MCP3421
    {
        public static bool SetConfiguration()
        {
            try
            {
                byte Default_Config = 0x90;//Default config
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    byte[] RegDatArr = { Default_Config };
                    // Sends the byte as one start-to-stop transaction; with any other device
                    // connected nothing is written, yet true is returned.
                    FT260_I2CFunctions.FT260_WriteI2C(0x68, (int)FT260_Dll_Functions.FT260_I2C_FLAG.FT260_I2C_START_AND_STOP, RegDatArr);
                }
                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("MCP3421: SetConfiguration " + ErrorHandler.GetError);
                return false;
            }
        }

        public static int GetADC_Value(byte BytesToRead)
        {
            // The buffer stays zero-filled unless a read happens, so with no FT260 connected the
            // result is 0. If fewer than two bytes are requested, the indexing throws and the
            // method returns -1.
            byte[] RegDat = new byte[BytesToRead];
            try
            {
                SetConfiguration();//initial configuration

                byte I2C_Address = 0x68;//Device Adrress
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    // For example, bytes 0xFF, 0x38 combine to 0xFF38, which the short cast turns
                    // into -200.
                    RegDat = FT260_I2CFunctions.FT260_Read_I2C(I2C_Address, (int)FT260_Dll_Functions.FT260_I2C_FLAG.FT260_I2C_START_AND_STOP, BytesToRead);
                }

                // The chip sends the code high byte first, as a signed 16-bit value.
                return (short)((RegDat[0] << 8) | (RegDat[1]));
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("MCP3421: GetADC_Value " + e.Message);
                return -1;
            }
        }
    }
}
