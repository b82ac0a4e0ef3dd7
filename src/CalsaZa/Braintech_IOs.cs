/*
 * Declares P/Invoke entry points in the same native USB bridge library. They drive single I/O
 * lines and whole ports (direction, output state and input readback) and also cover device
 * initialization and error retrieval. Each line or port call names the device first and returns a
 * raw status byte, and readbacks come back through a ref byte.
 */
namespace CalsaZa
{
    using System.Runtime.InteropServices;


    internal static class Braintech_IOs
    {

        #region Lib-Funtion-Imports
        public  const string _File = @"C:\Users\Public\Sellevik\Librarys\usb2.dll";

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbSetIOState(byte DefNum, byte LineNum, byte State);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbSetIODir(byte DefNum, byte LineNum, byte State);

        /// <summary>
        /// State is passed by ref, so the level the library reports is written straight into the
        /// caller's variable.
        /// </summary>
        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbGetIOState(byte DefNum, byte LineNum, ref byte State);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbSetPortState(byte DefNum, byte PortNum, byte State);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbSetPortDir(byte DefNum, byte PortNum, byte State);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbGetPortState(byte DefNum, byte PortNum, ref byte State);


        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbInit(byte DevNum);

        [DllImport(_File, SetLastError = true)]
        public static extern byte UsbGetError();

        
        #endregion


    }
}
