/*
 * Talks to an MCP3421 ADC at a fixed I2C address over whichever bridge Init_USB_SelectDevice
 * selected. SetConfiguration writes a single configuration byte. GetADC_Value rewrites that byte
 * before every read, then reads the result bytes and combines the first two into a signed 16-bit
 * value. Both methods log failures to ErrorHandler and return false or -1 instead of throwing.
 */
using System;

namespace CalsaZa
{
    public static class MCP3421
    {
        public static bool SetConfiguration()
        {
            try
            {
                //Get the at startup defined Devicetype
                String Drivertype = Init_USB_SelectDevice.Get_Connected_Device;

                Byte I2C_Address = 0b_0110_1000;

                Byte Data = 0b_1001_0000;


                // An empty or unknown driver type matches no case, so nothing is sent, yet true is
                // returned.
                switch (Drivertype)
                {
                    case "Braintech":


                        // The Braintech wrapper reports failure as false, and the exception
                        // message is then taken from ErrorHandler.GetError.
                        if (I2C_Braintech.UsbI2CWriteByte(0, I2C_Address, Data) == false)
                        {
                            throw new Exception(ErrorHandler.GetError);
                        }

                        break;

                    case "FT260":

                        Byte[] data_buffer = new Byte[] { Data };

                        // One write framed by start and stop around the single configuration byte.
                        FT260_I2CFunctions.FT260_WriteI2C(I2C_Address, (int) I2C_FLAG_Enum.FT260_I2C_START_AND_STOP ,data_buffer);

                        break;
                }


                return true;
            }
            catch(Exception  ex)
            {
                ErrorHandler.SetErrorMessage =  ex.Message;

                ErrorHandler.WriteErrorLog("MCP3421: SetConfiguration " + ErrorHandler.GetError);

                return false;


            }
        }


        public static Int32 GetADC_Value( byte BytesToRead)
        {

            int ADC_Value;
            // If the driver type matches no case, this zero-filled array is kept, so the result is
            // 0 whenever BytesToRead is 2 or more.
            Byte[] ADC_Reading = new Byte[BytesToRead];

            try
            {
                // Its result is not checked, so the read proceeds even when configuration failed.
                SetConfiguration();

                Byte I2C_Address = 0b_0110_1000;

                //Get the at startup defined Devicetype
                String Drivertype = Init_USB_SelectDevice.Get_Connected_Device;

                switch (Drivertype)
                {
                    case "Braintech":

                         ADC_Reading = I2C_Braintech.UsbI2CReadBytes(0, I2C_Address, BytesToRead); 

                        break;

                    case "FT260":

                        ADC_Reading =
                            FT260_I2CFunctions.FT260_Read_I2C(I2C_Address,
                                                              (int) I2C_FLAG_Enum.FT260_I2C_START_AND_STOP,
                                                              BytesToRead);
                        break;
                }


                // combine Bytes to the Int value 

                ADC_Value = 0;

                
                // Bytes 0 and 1 hold the result big-endian, e.g. 0x12,0x34,cfg gives 0x1234, needing
                // at least 2 bytes. The value is sign-extended; 0xFFFF gives -1.
                ADC_Value = (short)((ADC_Reading[0] << 8) | ADC_Reading[1]);


                return ADC_Value;


            }
            catch (Exception  ex)
            {
                ErrorHandler.SetErrorMessage = ex.Message;

                ErrorHandler.WriteErrorLog("MCP3421: GetADC_Value " + ex.Message);

                // Any failure, including a BytesToRead below 2 that throws
                // IndexOutOfRangeException at the combine, is logged and yields -1.
                return -1;
            }
        }
       
    }
}
