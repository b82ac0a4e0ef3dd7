/*
 * Declares P/Invoke entry points into a native usb2.dll that is loaded from a fixed absolute
 * folder, and makes sure a copy of that DLL exists there. Every extern names the same path as
 * _File, and the runtime resolves a DllImport library on its first call, so Checkpath has to run
 * before any of these functions is used. Checkpath creates the folder, then copies usb2.dll from
 * the working directory, or from its data subfolder, when no copy is present yet.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;

namespace CalsaZa
{
    static class Braintech_Init
    {
        /// <summary>
        /// _Path is the folder part of _File; both must stay in step with the DllImport paths
        /// below.
        /// </summary>
        public const String _Path = @"C:\Users\Public\Sellevik\Librarys\";
        public const String _File = @"C:\Users\Public\Sellevik\Librarys\usb2.dll";

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Byte UsbInit(Byte DevNum);
        

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Byte UsbGetError();

        

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Byte UsbGetErrorStringByNr(Byte ErrorNumber, ref string ErrStr);


        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Byte UsbSetLicense(String Filename);
        

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Byte UsbGetStatus(byte DefNum);
        

        /// <summary>
        /// The caller supplies the char buffer, and the [Out] attribute marshals what the native
        /// side writes back into it.
        /// </summary>
        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern void UsbGetVersion([Out] char[]version);

        

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Boolean UsbOpen(byte DefNum);
        

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Boolean UsbClose(byte DefNum);

        

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Boolean UsbSetTimeout(byte DefNum, uint timeout);
        

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Boolean UsbDevicePresent(byte DefNum);
        

        [DllImport(@"C:\Users\Public\Sellevik\Librarys\usb2.dll", SetLastError = true)]
        public static extern Boolean UsbDeviceInitialized(byte DefNum);
        

        public static void Checkpath()
        {
            try
            {
                if (!Directory.Exists(_Path))
                {
                    Directory.CreateDirectory(_Path);
                }

                if (!File.Exists(_File))
                {
                    String CurrentPath = Directory.GetCurrentDirectory();

                    // Directory.GetCurrentDirectory is the process working directory, which may
                    // differ from the executable's folder. If neither candidate is present there
                    // is nothing to copy, so the method stops here.
                    if (!File.Exists(CurrentPath + "\\usb2.dll") && !File.Exists(CurrentPath + "\\data\\usb2.dll"))
                    {
                        throw new Exception("usb2.dll is missing");
                    }

                    if (!File.Exists(CurrentPath + "\\usb2.dll"))
                    {
                        File.Copy(CurrentPath + "\\data\\usb2.dll", _File);
                    }
                    else
                    {
                        File.Copy(CurrentPath + "\\usb2.dll", _File);
                    }
                }

            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
