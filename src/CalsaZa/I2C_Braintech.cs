/*
 * Wraps the I2C functions of Braintech_I2C with one shared error path. A native result of 0 counts
 * as failure: the wrapper asks Braintech_I2C.UsbGetError for the code, turns it into text with
 * ErrorHandler.GetBraintechErrorMessage, which also stores the code, and throws. The catch stores
 * that text in ErrorHandler and passes it, prefixed with the class and function name, to
 * ErrorHandler.WriteErrorLog. That method appends it to the log and then throws an exception
 * carrying the prefixed text, so a failure reaches the caller as that exception.
 */
using System;
using PrilaTix;

namespace CalsaZa
{
    static class I2C_Braintech
    {

        public static bool UsbI2CSetTimeout(byte DefNum, uint timeout)
        {
            try
            {
                // Any nonzero result counts as success; only 0 triggers the error lookup.
                if (Braintech_I2C.UsbI2CSetTimeout(DefNum, timeout) == 0)
                {
                    // The error code is fetched right after the failing call, before any other
                    // library call.
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_I2C.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_I2C UsbI2CSetTimeout: " + e.Message);

                return false;
            }
        }




        public static bool UsbI2CSetSpeed(byte DefNum, byte speed)
        {
            try
            {
                if (Braintech_I2C.UsbI2CSetSpeed(DefNum, speed) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_I2C.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_I2C UsbI2CSetSpeed: " + e.Message);

                return false;
            }
        }




        public static bool UsbI2CWriteByte(byte DefNum, byte Address, byte Data)
        {
            try
            {
                if (Braintech_I2C.UsbI2CWriteByte(DefNum, Address, Data) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_I2C.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_I2C UsbI2CWriteByte: " + e.Message);

                return false;
            }
        }




        /// <summary>
        /// Length is passed separately from Buffer and is not checked against Buffer.Length here.
        /// </summary>
        public static bool UsbI2CWriteBytes(byte DefNum, byte Address, uint Length, byte[] Buffer)
        {
            try
            {
                if (Braintech_I2C.UsbI2CWriteBytes(DefNum, Address, Length, Buffer) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_I2C.UsbGetError()));
                }

                return true;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_I2C UsbI2CWriteBytes: " + e.Message);

                return false;
            }
        }




        public static byte UsbI2CReadByte(byte DefNum, byte Address)
        {
            // Starts at 0 and is filled through ref by the native read.
            byte Data = 0;

            try
            {
                if (Braintech_I2C.UsbI2CReadByte(DefNum, Address, ref Data) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_I2C.UsbGetError()));
                }
                return Data;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_I2C UsbI2CReadByte: " + e.Message);

                return (0);
            }
        }




        /// <summary>
        /// The buffer is allocated with Length bytes before the call and the native side fills it;
        /// a Length of 0 yields an empty array.
        /// </summary>
        public static byte[] UsbI2CReadBytes(byte DefNum, byte Address, uint Length)
        {
            byte[] Data = new byte[Length];

            try
            {
                if (Braintech_I2C.UsbI2CReadBytes(DefNum, Address, Length, Data) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_I2C.UsbGetError()));
                }

                return Data;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_I2C UsbI2CReadBytes: " + e.Message);

                return Data;
            }
        }




        /// <summary>
        /// ReadBuf is sized to ReadLen here; WriteLen is passed as given and is not compared with
        /// WriteBuf.Length.
        /// </summary>
        public static byte[] UsbI2CWriteAndReadBytes(byte DefNum, byte Address, uint WriteLen, uint ReadLen, byte[] WriteBuf)
        {
            byte[] ReadBuf = new byte[ReadLen];

            try
            {
                // The write and the read go to the same Address in one native call.
                if (Braintech_I2C.UsbI2CWriteAndReadBytes(DefNum, Address, WriteLen, ReadLen, WriteBuf, ReadBuf) == 0)
                {
                    throw new Exception(ErrorHandler.GetBraintechErrorMessage(Braintech_I2C.UsbGetError()));
                }

                return ReadBuf;
            }
            catch (Exception e)
            {
                ErrorHandler.SetErrorMessage = e.Message;
                ErrorHandler.WriteErrorLog("Braintech_I2C UsbI2CWriteAndReadBytes: " + e.Message);

                return ReadBuf;
            }
        }
    }
}
