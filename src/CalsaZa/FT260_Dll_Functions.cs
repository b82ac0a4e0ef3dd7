/*
 * Declares P/Invoke bindings to a native FT260 library at a fixed path, the enums and structs its
 * functions take, and a Checkpath routine that puts that library in place. Every extern is bound
 * to _File, so the first call to any of them loads the DLL from that absolute path. Checkpath
 * therefore has to run before the other calls; it copies the DLL from the working directory or its
 * data subfolder when the fixed folder lacks it. A device handle comes back through the ref IntPtr
 * of one of the open functions, is passed to the handle-taking calls, and is released with
 * FT260_Close.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace CalsaZa
{
    /// <summary>
    /// Static with no instance state; the only mutable member is FT260_Lib_Version, which is shared
    /// by every caller in the process.
    /// </summary>
    internal static class FT260_Dll_Functions
    {
        /// <summary>
        /// _File repeats _Path plus the file name, and both must stay const because DllImport
        /// attribute arguments have to be compile-time constants. Editing one without the other
        /// would make the folder Checkpath creates differ from the one the copy and the imports
        /// use.
        /// </summary>
        public const string _Path = @"C:\Users\Public\Sellevik\Librarys\";
        public const string _File = @"C:\Users\Public\Sellevik\Librarys\LibFT260.dll";

        /// <summary>
        /// Stays empty until Checkpath runs with the DLL already at _File. The branch that copies
        /// the DLL in does not set it, so after a first-time copy it remains string.Empty.
        /// </summary>
        public static string FT260_Lib_Version { get; private set; } = string.Empty;

        #region FT260_Enums
        public enum FT260_Clock_Rate
        {
            FT260_SYS_CLK_12M = 0,
            FT260_SYS_CLK_24M = 0x01,
            FT260_SYS_CLK_48M = 0x02
        }

        /// <summary>
        /// START_AND_STOP (0x06) is START (0x02) OR STOP (0x04), and REPEATED_START (0x03) is START
        /// with bit 0 set, so the members combine as bits. The I2C read and write imports take the
        /// flag as Int32, so callers cast these members.
        /// </summary>
        public enum FT260_I2C_FLAG
        {
            FT260_I2C_NONE = 0,
            FT260_I2C_START = 0x02,
            FT260_I2C_REPEATED_START = 0x03,
            FT260_I2C_STOP = 0x04,
            FT260_I2C_START_AND_STOP = 0x06
        }

        public enum FT260_RI_Wakeup_Type
        {
            FT260_RI_WAKEUP_RISING_EDGE = 0,
            FT260_RI_WAKEUP_FALLING_EDGE = 0x01
        }

        public enum FT260_Interrupt_Trigger_Type
        {
            FT260_INTR_RISING_EDGE = 0,
            FT260_INTR_LEVEL_HIGH = 0x01,
            FT260_INTR_FALLING_EDGE = 0x02,
            FT260_INTR_LEVEL_LOW = 0x03
        }

        /// <summary>
        /// There is no zero member, so default(FT260_Interrupt_Level_Time_Delay) is 0 and matches
        /// none of the named delays.
        /// </summary>
        public enum FT260_Interrupt_Level_Time_Delay
        {
            FT260_INTR_DELY_1MS = 0x01,
            FT260_INTR_DELY_5MS = 0x02,
            FT260_INTR_DELY_30MS = 0x03
        }

        public enum FT260_Suspend_Out_Polarity
        {
            FT260_SUSPEND_OUT_LEVEL_HIGH = 0,
            FT260_SUSPEND_OUT_LEVEL_LOW = 0x01
        }

        private enum FT260_PARAM_1
        {
            FT260_DS_CTL0 = 0x50,
            FT260_DS_CTL3 = 0x51,
            FT260_DS_CTL4 = 0x52,
            FT260_SR_CTL0 = 0x53,
            FT260_GPIO_PULL_UP = 0x61,
            FT260_GPIO_OPEN_DRAIN = 0x62,
            FT260_GPIO_PULL_DOWN = 0x63,
            FT260_GPIO_GPIO_SLEW_RATE = 0x65
        }

        private enum FT260_PARAM_2
        {
            FT260_GPIO_GROUP_SUSPEND_0 = 0x10,
            FT260_GPIO_GROUP_SUSPEND_A = 0x11,
            FT260_GPIO_DRIVE_STRENGTH = 0x64
        }

        /// <summary>
        /// Data bit values equal the bit count (8 or 7), unlike FT260_Stop_Bit, where one stop bit
        /// is 0 and two is 0x02. FT260_UART_SetDataCharacteristics passes these numbers through
        /// unchanged.
        /// </summary>
        public enum FT260_Data_Bit
        {
            FT260_DATA_BIT_8 = 8,
            FT260_DATA_BIT_7 = 7
        }

        public enum FT260_Stop_Bit
        {
            FT260_STOP_BITS_1 = 0,
            FT260_STOP_BITS_2 = 0x02
        }

        public enum FT260_Parity
        {
            FT260_PARITY_NONE = 0,
            FT260_PARITY_ODD = 0x01,
            FT260_PARITY_EVEN = 0x02,
            FT260_PARITY_MARK = 0x03,
            FT260_PARITY_SPACE = 0x04
        }

        public enum FT260_UART_Mode
        {
            FT260_UART_OFF = 0,
            FT260_UART_RTS_CTS_MODE = 0x01,
            FT260_UART_DTR_DSR_MODE = 0x02,
            FT260_UART_XON_XOFF_MODE = 0x03,
            FT260_UART_NO_FLOW_CTRL_MODE = 0x04
        }

        /// <summary>
        /// Each member is a single bit: GPIO_0 to GPIO_5 use bits 0 to 5 and A to H use bits 6 to
        /// 13, so pins can be OR-ed into a mask. For example, GPIO_2 | GPIO_A = 0x04 | 0x40 = 0x44.
        /// The top value 0x2000 still fits the ushort pinNum of the GPIO_SetDir, Read and Write
        /// imports.
        /// </summary>
        public enum FT260_GPIO
        {
            FT260_GPIO_0 = 1,
            FT260_GPIO_1 = 2,
            FT260_GPIO_2 = 4,
            FT260_GPIO_3 = 8,
            FT260_GPIO_4 = 0x10,
            FT260_GPIO_5 = 0x20,
            FT260_GPIO_A = 0x40,
            FT260_GPIO_B = 0x80,
            FT260_GPIO_C = 0x100,
            FT260_GPIO_D = 0x200,
            FT260_GPIO_E = 0x400,
            FT260_GPIO_F = 0x800,
            FT260_GPIO_G = 0x1000,
            FT260_GPIO_H = 0x2000
        }
        /// <summary>
        /// Where names coincide across the three pin-function enums, the numbers agree: PWREN is
        /// 0x02 and TX_LED is 0x04 in each enum that has them. In all three, 0 selects plain GPIO.
        /// </summary>
        public enum FT260_GPIO2_Pin
        {
            FT260_GPIO2_GPIO = 0,
            FT260_GPIO2_SUSPOUT = 0x01,
            FT260_GPIO2_PWREN = 0x02,
            FT260_GPIO2_TX_LED = 0x04
        }
        public enum FT260_GPIOA_Pin
        {
            FT260_GPIOA_GPIO = 0,
            FT260_GPIOA_TX_ACTIVE = 0x03,
            FT260_GPIOA_TX_LED = 0x04
        }
        public enum FT260_GPIOG_Pin
        {
            FT260_GPIOG_GPIO = 0,
            FT260_GPIOG_PWREN = 0x02,
            FT260_GPIOG_RX_LED = 0x05,
            FT260_GPIOG_BCD_DET = 0x06
        }

        public enum FT260_GPIO_DIR
        {
            FT260_GPIO_IN = 0,
            FT260_GPIO_OUT = 0x01
        }

        /// <summary>
        /// Values after FT260_OK are implicit, running 1 to 17 in declaration order
        /// (FT260_OTHER_ERROR is 17). Inserting or reordering a member shifts every later code and
        /// breaks the match with what the native side returns.
        /// </summary>
        public enum FT260_STATUS
        {
            FT260_OK = 0,
            FT260_INVALID_HANDLE,
            FT260_DEVICE_NOT_FOUND,
            FT260_DEVICE_NOT_OPENED,
            FT260_DEVICE_OPEN_FAIL,
            FT260_DEVICE_CLOSE_FAIL,
            FT260_INCORRECT_INTERFACE,
            FT260_INCORRECT_CHIP_MODE,
            FT260_DEVICE_MANAGER_ERROR,
            FT260_IO_ERROR,
            FT260_INVALID_PARAMETER,
            FT260_NULL_BUFFER_POINTER,
            FT260_BUFFER_SIZE_ERROR,
            FT260_UART_SET_FAIL,
            FT260_RX_NO_DATA,
            FT260_GPIO_WRONG_DIRECTION,
            FT260_INVALID_DEVICE,
            FT260_OTHER_ERROR
        }
        #endregion

        #region FT260_Struct
        [StructLayout(LayoutKind.Sequential, Size = 1, Pack = 1)]
        private struct UartConfig
        {
            private byte flow_ctrl;
            private byte baud_rate;
            private byte data_bit;
            private byte parity;
            private byte stop_bit;
            private byte breaking;
        }
        /// <summary>
        /// Pack = 2 with four ushort fields gives an 8-byte block with no padding, and the field
        /// order is the layout the native side sees, so the fields must not be reordered.
        /// FT260_GPIO_Set takes it by value and FT260_GPIO_Get by ref so the call can fill it in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        public struct FT260_GPIO_Report
        {
            public ushort value;
            public ushort dir;
            public ushort gpioN_value;
            public ushort gpioN_dir;
        }
        #endregion

        #region FT260_Functions
        /// <summary>
        /// The device count is written through lpdwNumDevs. CharSet.Auto resolves to Unicode on
        /// Windows, and SetLastError = true on every import lets callers read
        /// Marshal.GetLastWin32Error right after a call.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_CreateDeviceList(ref int lpdwNumDevs);

        /// <summary>
        /// The caller allocates the StringBuilder and passes its capacity as bufferLength. The
        /// marshaller hands over a wide-character buffer and copies the text back into the builder
        /// after the call.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GetDevicePath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pDevicePath, uint bufferLength, uint deviceIndex);

        /// <summary>
        /// The handle is written through the ref IntPtr; start it at IntPtr.Zero and keep it until
        /// FT260_Close, since the handle-taking imports below all expect this value.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_Open(Int32 iDevice, ref IntPtr pFt260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_OpenByVidPid(ushort vid, ushort pid, uint deviceIndex, ref IntPtr pFt260Handle);

        /// <summary>
        /// Unlike the other imports, this one fixes CharSet.Unicode and takes a char[] rather than
        /// a string, so the path goes over as UTF-16 code units exactly as they sit in the array.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern FT260_STATUS FT260_OpenByDevicePath(char[] pDevicePath, ref IntPtr pFt260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_Close(IntPtr ft260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SetClock(IntPtr ft260Handle, FT260_Clock_Rate clk);

        /// <summary>
        /// A bool parameter without MarshalAs is marshalled as a 4-byte Win32 BOOL. The same holds
        /// for the other bool and ref bool parameters in this class.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SetWakeupInterrupt(IntPtr ft260Handle, bool enable);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SetInterruptTriggerType(IntPtr ft260Handle, FT260_Interrupt_Trigger_Type type, FT260_Interrupt_Level_Time_Delay delay);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SelectGpio2Function(IntPtr ft260Handle, FT260_GPIO2_Pin gpio2Function);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SelectGpioAFunction(IntPtr ft260Handle, FT260_GPIOA_Pin gpioAFunction);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SelectGpioGFunction(IntPtr ft260Handle, FT260_GPIOG_Pin gpioGFunction);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SetSuspendOutPolarity(IntPtr ft260Handle, FT260_Suspend_Out_Polarity polarity);

        /// <summary>
        /// param is a plain Int32 identifier; the two setters differ only in value width, with U8
        /// taking a byte and U16 a ushort.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SetParam_U8(IntPtr ft260Handle, Int32 param, byte value);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SetParam_U16(IntPtr ft260Handle, Int32 param, ushort value);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GetChipVersion(IntPtr ft260Handle, ref Int32 lpdwChipVersion);

        /// <summary>
        /// Needs no handle, which is why Checkpath can call it before any device is opened and use
        /// it to force the DLL to load.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GetLibVersion(ref Int32 lpdwLibVersion);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_EnableI2CPin(IntPtr ft260Handle, bool enable);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_SetUartToGPIOPin(IntPtr ft260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_EnableDcdRiPin(IntPtr ft260Handle, bool enable);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_I2CMaster_Init(IntPtr ft260Handle, uint kbps);

        /// <summary>
        /// A call with six arguments binds to the overload below, because C# prefers the candidate
        /// that fills no defaults. Passing wait_timer explicitly is what selects this overload.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_I2CMaster_Read(IntPtr ft260Handle, byte deviceAddress, Int32 flag, byte[] lpBuffer, uint dwBytesToRead, ref uint lpdwBytesReturned, uint wait_timer = 5000);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_I2CMaster_Read(IntPtr ft260Handle, byte deviceAddress, Int32 flag, byte[] lpBuffer, uint dwBytesToRead, ref uint lpdwBytesReturned);

        /// <summary>
        /// dwBytesToWrite must not exceed lpBuffer.Length. The count actually written comes back
        /// through lpdwBytesWritten, so comparing it with the request reveals a short transfer.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_I2CMaster_Write(IntPtr ft260Handle, byte deviceAddress, Int32 flag, byte[] lpBuffer, uint dwBytesToWrite, ref uint lpdwBytesWritten);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_I2CMaster_GetStatus(IntPtr ft260Handle, ref byte status);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_I2CMaster_Reset(IntPtr ft260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_Init(IntPtr ft260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_SetBaudRate(IntPtr ft260Handle, UInt64 baudRate);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_SetFlowControl(IntPtr ft260Handle, FT260_UART_Mode flowControl);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_SetDataCharacteristics(IntPtr ft260Handle, FT260_Data_Bit dataBits, FT260_Stop_Bit stopBits, FT260_Parity parity);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_SetBreakOn(IntPtr ft260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_SetBreakOff(IntPtr ft260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_SetXonXoffChar(IntPtr ft260Handle, byte Xon, byte Xoff);

        /// <summary>
        /// The UART queue, read and write imports take raw IntPtr for both data and counts. Callers
        /// must therefore supply unmanaged or pinned memory, for example from Marshal.AllocHGlobal,
        /// and read results back themselves, unlike the I2C imports, which marshal byte[] and ref
        /// uint.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_GetQueueStatus(IntPtr ft260Handle, IntPtr lpdwAmountInRxQueue);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_Read(IntPtr ft260Handle, IntPtr lpBuffer, uint dwBufferLength, uint dwBytesToRead, IntPtr lpdwBytesReturned);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_Write(IntPtr ft260Handle, IntPtr lpBuffer, uint dwBufferLength, uint dwBytesToWrite, IntPtr lpdwBytesWritten);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_Reset(IntPtr ft260Handle);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_GetDcdRiStatus(IntPtr ft260Handle, ref byte value);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_EnableRiWakeup(IntPtr ft260Handle, bool enable);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_UART_SetRiWakeupConfig(IntPtr ft260Handle, FT260_RI_Wakeup_Type type);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GetInterruptFlag(IntPtr ft260Handle, ref bool pbFlag);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_CleanInterruptFlag(IntPtr ft260Handle, ref bool pbFlag);

        /// <summary>
        /// The 8-byte report is copied onto the call stack, so changes made on the native side are
        /// not seen here; use FT260_GPIO_Get to read state back.
        /// </summary>
        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GPIO_Set(IntPtr ft260Handle, FT260_GPIO_Report report);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GPIO_Get(IntPtr ft260Handle, ref FT260_GPIO_Report report);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GPIO_SetDir(IntPtr ft260Handle, ushort pinNum, byte dir);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GPIO_Read(IntPtr ft260Handle, ushort pinNum, ref byte pValue);

        [DllImport(_File, CharSet = CharSet.Auto, SetLastError = true)]
        public static extern FT260_STATUS FT260_GPIO_Write(IntPtr ft260Handle, ushort pinNum, byte value);
        #endregion

        /// <summary>
        /// Makes sure the DLL exists at _File and loads it. If it is absent, it is copied in first
        /// and FT260_Lib_Version is left untouched. If it is present, the version is queried and
        /// mapped to one of two strings. It must run before any other extern in this class, because
        /// those load from _File on first use.
        /// </summary>
        public static void Checkpath()
        {
            try
            {
                // Copy FT260 Lib to the correct location if neccessary 
                if (!Directory.Exists(_Path))
                {
                    // CreateDirectory also creates any missing parent folders.
                    _ = Directory.CreateDirectory(_Path);
                }

                if (!File.Exists(_File))
                {
                    string currentPath = Directory.GetCurrentDirectory();

                    // Both candidate locations are relative to the process working directory,
                    // which need not be the executable's folder. If neither holds the DLL, the
                    // method throws before touching _File.
                    if ((!File.Exists(currentPath + @"\LibFT260.dll")) &&
                      (!File.Exists(currentPath + @"\data\LibFT260.dll"))
                      )
                    {
                        throw new Exception("FT260 Library is missing");
                    }

                    int ft260Ver = 0;

                    // When both copies exist, the one directly in the working directory is used
                    // and the data subfolder copy is ignored.
                    if (File.Exists(currentPath + @"\LibFT260.dll"))
                    {
                        // File.Copy without overwrite throws if the destination exists, but this
                        // branch is only reached after File.Exists(_File) returned false.
                        File.Copy(currentPath + @"\LibFT260.dll", _File);
                    }
                    else
                    {
                        File.Copy(currentPath + @"\data\LibFT260.dll", _File);
                    }

                    // To load LibFT260 library 
                    _ = FT260_GetLibVersion(ref ft260Ver);
                }
                else
                {
                    int ft260Ver = 0;
                    // To load LibFT260 library 
                    _ = FT260_GetLibVersion(ref ft260Ver);

                    if (ft260Ver < 0x01010600)
                    {
                        FT260_Lib_Version = "1.0.0.0";
                    }
                    else
                    {
                        FT260_Lib_Version = "1.1.6.0";
                    }
                }


            }
            catch (Exception)
            {
                // throw; rethrows the same exception with its original stack trace, so callers see
                // exactly what the try block raised, including the "FT260 Library is missing"
                // exception and any IO errors from the copy.
                throw;
            }
        }
    }
}
