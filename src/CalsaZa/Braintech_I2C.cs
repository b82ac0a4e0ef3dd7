/*
 * Declares P/Invoke entry points for I2C transfers in a native USB bridge library, which is loaded
 * from a fixed absolute path. Each transfer call takes the device number first and returns a raw
 * status byte. Calls that move buffers take an explicit length alongside the array. The library is
 * loaded on the first call, so a missing file only shows up then, as a DllNotFoundException.
 */
namespace CalsaZa
{
    using System;
    using System.Runtime.InteropServices;
    
    internal static class Braintech_I2C
    {

        #region Lib-Funtion-Imports
        public  const string _File = @"C:\Users\Public\Sellevik\Librarys\usb2.dll";

      /// <summary>
      /// DefNum picks the device; I2C_Braintech passes its caller's DefNum.
      /// </summary>
      [DllImport(_File, SetLastError = true)]
        public static extern byte UsbI2CSetTimeout(byte DefNum, UInt32 timeout);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbI2CSetSpeed(byte DefNum, byte speed);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbI2CWriteByte(byte DefNum, byte Address, byte Data);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbI2CWriteBytes(byte DefNum, byte Address, UInt32 Length,
                                                   byte[] Buffer);

        /// <summary>
        /// Data is passed by ref, so the byte the library writes lands directly in the caller's
        /// variable.
        /// </summary>
        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbI2CReadByte(byte DefNum, byte Address, ref byte Data);

        /// <summary>
        /// A byte array is blittable and is pinned during the call, so bytes the library writes
        /// into Data are visible in the caller's array afterwards.
        /// </summary>
        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbI2CReadBytes(byte DefNum, byte Address, UInt32 Length,
                                                  byte[] Data);


        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbI2CWriteAndReadBytes(byte DefNum, byte Address,
            UInt32 WriteLen, UInt32 ReadLen, byte[] WriteBuf, byte[] Data);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbGetError();

        #endregion
    }

}
