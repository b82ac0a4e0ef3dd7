using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CalsaZa;
using System.Timers;

namespace PrilaTix
{
    public static class FT260_Error
    {
        /// <summary>
        /// Creates the folder and an empty ErrorLog.txt when either one is missing. Path must end
        /// with a separator, because the file name is appended directly.
        /// </summary>
        static void CheckDirectory(String Path)
        {
            try
            {
                if (!Directory.Exists(Path) || !File.Exists(Path + @"ErrorLog.txt"))
                {
                    // CreateDirectory does nothing when the folder already exists, so this branch
                    // also works when only the file is missing.
                    Directory.CreateDirectory(Path);
                    // Opening and closing a writer at once creates an empty file, or empties the
                    // file if it exists.
                    new StreamWriter(Path + @"ErrorLog.txt").Close();
                }
            }
            catch (Exception)
            {
                // A failure here is only shown to the user. WriteErrorLog then goes on and tries
                // to open the file anyway.
                MessageBox.Show("Error Folder could not be createed!!\nPlease contact Sensortechsupport", "Fatal Error:");
            }
        }
        public static void WriteErrorLog(String ErrorMessage)
        {

            // This is a per-user folder under the profile's local application data. The trailing
            // backslash is needed because the file name is concatenated onto it.
            string directory = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\AppData\Local\Sellevik\Sellevik_Sensors\Error\";
            CheckDirectory(directory);
            string filename = @"ErrorLog.txt";
            // The writer opens in append mode, so each call adds one line and keeps the earlier
            // entries.
            StreamWriter sw = new StreamWriter(directory + filename, true);
            try
            {
                // The timestamp is in UTC and uses the current culture's default format. Log lines
                // from machines with different regional settings will not sort as text.
                string Timestamp = DateTime.UtcNow.ToString();
                // A tab separates the timestamp from the message, so each line splits into two
                // columns.
                sw.WriteLine(Timestamp + "\t" + ErrorMessage);
                sw.Close();
            }
            catch(Exception Ex)
            {
                sw.Close();
                // The message is rethrown as a new plain Exception carrying only the text, so the
                // stack trace from this method is not kept.
                throw new Exception(Ex.Message);
            }
        }
        /// <summary>
        /// Maps a bridge-driver status number to "Number: n&lt;TAB&gt;NAME". Any value outside
        /// 0..16 maps to the generic name, so the method never returns an empty string.
        /// </summary>
        public static string GetErrorByNumber(int ErrorNumber)
        {
            string Message = "";
            try
            {
                switch (ErrorNumber)
                {
                    case 0:
                        Message = "Number: " + ErrorNumber.ToString() + "\tno Error"; break;
                    case 1:
                        Message = "Number: " + ErrorNumber.ToString() + "\tINVALID_HANDLE"; break;
                    case 2:
                        Message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_NOT_FOUND"; break;
                    case 3:
                        Message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_NOT_OPENED"; break;
                    case 4:
                        Message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_OPEN_FAIL"; break;
                    case 5:
                        Message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_CLOSE_FAIL"; break;
                    case 6:
                        Message = "Number: " + ErrorNumber.ToString() + "\tINCORRECT_INTERFACE"; break;
                    case 7:
                        Message = "Number: " + ErrorNumber.ToString() + "\tINCORRECT_CHIP_MODE"; break;
                    case 8:
                        Message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_MANAGER_ERROR"; break;
                    case 9:
                        Message = "Number: " + ErrorNumber.ToString() + "\tIO_ERROR"; break;
                    case 10:
                        Message = "Number: " + ErrorNumber.ToString() + "\tINVALID_PARAMETER"; break;
                    case 11:
                        Message = "Number: " + ErrorNumber.ToString() + "\tNULL_BUFFER_POINTER"; break;
                    case 12:
                        Message = "Number: " + ErrorNumber.ToString() + "\tBUFFER_SIZE_ERROR"; break;
                    case 13:
                        Message = "Number: " + ErrorNumber.ToString() + "\tUART_SET_FAIL"; break;
                    case 14:
                        Message = "Number: " + ErrorNumber.ToString() + "\tRX_NO_DATA"; break;
                    case 15:
                        Message = "Number: " + ErrorNumber.ToString() + "\tGPIO_WRONG_DIRECTION"; break;
                    case 16:
                        Message = "Number: " + ErrorNumber.ToString() + "\tINVALID_DEVICE"; break;
                    default:
                        Message = "Number: " + ErrorNumber.ToString() + "\tFT260_OTHER_ERROR"; break;
                }
                // Zero means success. Only nonzero codes are recorded in ErrorHandler and logged.
                if (ErrorNumber != 0)
                {
                    ErrorHandler.SetErrorMessage = Message;
                    ErrorHandler.SetErrorNumber = ErrorNumber;
                    WriteErrorLog("ErrorNumber: " + ErrorNumber.ToString() + " Message: " + Message);
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog("Function: Error " + ex.Message);
            }

            return Message;
        }
        /// <summary>
        /// Walks the low seven bits of the controller status byte. Each pass isolates one bit, e.g.
        /// 0x24 gives 0x04 when i is 2 and 0x20 when i is 5.
        /// </summary>
        public static string GetI2C_Error(int number)
        {
            string Message = "";
            String Error = "";
            byte status_bit;
            try
            {
                for (int i = 0; i < 7; i++)
                {
                    // The shift binds tighter than the AND, so this is number & (1 << i), a
                    // single-bit mask.
                    status_bit = (byte)(number & 1 << i);

                    switch (status_bit)
                    {
                        case 1:
                            Message = " controller busy: all other status bits invalid";
                            ErrorHandler.SetErrorMessage = Message;
                            ErrorHandler.SetErrorNumber = status_bit;
                            Error += Message + ";\n";
                            WriteErrorLog(Message + " " + status_bit.ToString("X"));
                            break;
                        case 2:
                            Message = "error condition";
                            ErrorHandler.SetErrorMessage = Message;
                            ErrorHandler.SetErrorNumber = status_bit;
                            Error += Message + ";\n";
                            WriteErrorLog(Message + " " + status_bit.ToString("X"));
                            break;
                        case 4:
                            Message = "slave address was not acknowledged during last operation";
                            ErrorHandler.SetErrorMessage = Message;
                            ErrorHandler.SetErrorNumber = status_bit;
                            Error += Message + ";\n";
                            WriteErrorLog(Message + " " + status_bit.ToString("X"));
                            break;
                        case 8:
                            Message = "data not acknowledged during last operation";
                            ErrorHandler.SetErrorMessage = Message;
                            ErrorHandler.SetErrorNumber = status_bit;
                            Error += Message + ";\n";
                            WriteErrorLog(Message + " " + status_bit.ToString("X"));
                            break;
                        case 16:
                            Message = "arbitration lost during last operation";
                            ErrorHandler.SetErrorMessage = Message;
                            ErrorHandler.SetErrorNumber = status_bit;
                            Error += Message + ";\n";
                            WriteErrorLog(Message + " " + status_bit.ToString("X"));
                            break;
                        case 32:
                            Message = "controller idle";
                            ErrorHandler.SetErrorMessage = Message;
                            ErrorHandler.SetErrorNumber = status_bit;
                            Error += Message + ";\n";
                            WriteErrorLog(Message + " " + status_bit.ToString("X"));
                            break;
                        case 64:
                            Message = "bus busy";
                            ErrorHandler.SetErrorMessage = Message;
                            ErrorHandler.SetErrorNumber = status_bit;
                            Error += Message + ";\n";
                            WriteErrorLog(Message + " " + status_bit.ToString("X"));
                            break;
                        default:
                            break;
                    }

                    // After the last pass the stored error holds every set bit and the whole status.
                    ErrorHandler.SetErrorMessage = Error;
                    ErrorHandler.SetErrorNumber = number;
                }
            }
            catch (Exception ex)
            {
                WriteErrorLog("Function: Error " + ex.Message);
            }


            return Error;
        }
    }

    public static class FT260_GPIOFunctions
    {
        /// <summary>
        /// Handle used by every GPIO call. It is set by FT260_Init after a device has opened.
        /// </summary>
        static IntPtr Device = new IntPtr();
        /// <summary>
        /// This property is write-only, so code outside the class cannot read back the handle.
        /// </summary>
        public static IntPtr SetDevice
        {
            set
            {
                Device = value;
            }
        }
        /// <summary>
        /// Function to set the direction of the single GPIO
        /// </summary>
        /// <param name="GPIONumber">Number of the GPIO to set. Choose between 0 and 1 (others are only useble if they are not already occupied)</param>
        /// <param name="Direction">Direction for the GPIO. Choose between input (0) and output (1).</param>
        /// <returns>returns true if successfully</returns>
        public static bool FT260_SetGPIODir(int GPIONumber, byte Direction)
        {
            try
            {
                // IntPtr is a value type and never null, so this test is always true. A handle
                // that was never set reaches the driver as a zero pointer.
                if (Device != null)
                {
                    // The pin number is narrowed to ushort. Negative or large values wrap before
                    // they reach the driver.
                    FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_GPIO_SetDir(Device, (ushort)GPIONumber, Direction);
                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch(Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
        }

        /// <summary>
        /// Overwrites the value of a GPIO
        /// </summary>
        /// <param name="GPIONumber">Number of the GPIO to be overwritten</param>
        /// <param name="Value">Can be 0 or 1</param>
        /// <returns>Returns true if successfully</returns>
        public static bool FT260_WriteGPIO(int GPIONumber, int Value)
        {
            try
            {
                if (Device != null)
                {
                    // Value is cast to byte, so only its low 8 bits reach the driver.
                    FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_GPIO_Write(Device, (ushort)GPIONumber, (byte)Value);
                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the state of a GPIO
        /// </summary>
        /// <param name="GPIONumber">Number of the GPIO to be read</param>
        /// <returns>Returns the state of the GPIO. Can be either 0 or 1</returns>
        public static int FT260_ReadGPIO(int GPIONumber)
        {
            try
            {
                if (Device != null)
                {
                    // This stays 0 if the driver does not write to it.
                    byte Value = 0;
                    FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_GPIO_Read(Device, (ushort)GPIONumber, ref Value);
                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return Value;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets all GPIOs
        /// </summary>
        /// <param name="GPIO_0_5">first 6 GPIO´s</param>
        /// <param name="GPIO_Dir_0_5">direction for first 6 GPIO´s</param>
        /// <param name="GPIO_A_H">second 7 GPIO´s</param>
        /// <param name="GPIO_Dir_A_H">direction for second 7 GPIO´s</param>
        /// <returns></returns>
        public static bool FT260_SetGPIOS(int GPIO_0_5, int GPIO_Dir_0_5, int GPIO_A_H, int GPIO_Dir_A_H)
        {
            // The report struct is built on the managed side and passed by value to the driver.
            FT260_Dll_Functions.FT260_GPIO_Report GPIO = new FT260_Dll_Functions.FT260_GPIO_Report();
            try
            {
                if (Device != null)
                {
                    FT260_Dll_Functions.FT260_STATUS res;

                    // Each int is truncated to 16 bits. The 0..5 group and the A..H group sit in
                    // separate fields, each with its own direction word.
                    GPIO.value = (ushort)GPIO_0_5;
                    GPIO.dir = (ushort)GPIO_Dir_0_5;
                    GPIO.gpioN_value = (ushort)GPIO_A_H;
                    GPIO.gpioN_dir = (ushort)GPIO_Dir_A_H;

                    res = FT260_Dll_Functions.FT260_GPIO_Set(Device, GPIO);

                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Function to read all GPIOs at once
        /// </summary>
        /// <param name="GPIO_0_5">Returning Bits of GPIOs 0 - 5</param>
        /// <param name="GPIO_A_H">Returning Bits of GPIOs A - H</param>
        /// <returns>Returns true if sucessfull</returns>
        public static bool FT260_GetGPIO(ref int GPIO_0_5, ref int GPIO_A_H)
        {
            FT260_Dll_Functions.FT260_STATUS res;
            FT260_Dll_Functions.FT260_GPIO_Report GPIO = new FT260_Dll_Functions.FT260_GPIO_Report();
            try
            {
                if (Device != null)
                {
                    // The struct is passed by ref, so the driver fills it in place.
                    res = FT260_Dll_Functions.FT260_GPIO_Get(Device, ref GPIO);

                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                    {
                        // Only the values are copied out. The directions the driver returns are
                        // dropped.
                        GPIO_0_5 = GPIO.value;
                        GPIO_A_H = GPIO.gpioN_value;
                        return true;
                    }
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Select the function of the gpio2
        /// </summary>
        /// <param name="GPIO_Function">Select one of the enumerations for the correct pin function</param>
        /// <returns>Returns true if sucessfull</returns>
        public static bool FT260_SetGPIO2Functions(int GPIO_Function)
        {
            FT260_Dll_Functions.FT260_STATUS res;
            try
            {
                if (Device != null)
                {
                    // The int is cast straight to the enum with no range check, so undefined
                    // numbers pass through unchanged.
                    res = FT260_Dll_Functions.FT260_SelectGpio2Function(Device, (FT260_Dll_Functions.FT260_GPIO2_Pin)GPIO_Function);

                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Select the function of the gpioA
        /// </summary>
        /// <param name="GPIO_Function">Select one of the enumerations for the correct pin function</param>
        /// <returns>Returns true if sucessfull</returns>
        public static bool FT260_SetGPIOAFunctions(int GPIO_Function)
        {
            FT260_Dll_Functions.FT260_STATUS res;
            try
            {
                if (Device != null)
                {
                    res = FT260_Dll_Functions.FT260_SelectGpioAFunction(Device, (FT260_Dll_Functions.FT260_GPIOA_Pin)GPIO_Function);

                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Select the function of the gpioG
        /// </summary>
        /// <param name="GPIO_Function">Select one of the enumerations for the correct pin function</param>
        /// <returns>Returns true if sucessfull</returns>
        public static bool FT260_SetGPIOGFunctions(int GPIO_Function)
        {
            FT260_Dll_Functions.FT260_STATUS res;
            try
            {
                if (Device != null)
                {
                    res = FT260_Dll_Functions.FT260_SelectGpioGFunction(Device, (FT260_Dll_Functions.FT260_GPIOG_Pin)GPIO_Function);

                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Set the device into sleep mode and if a interrupt from slave is coming the device wakes up again
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public static bool FT260_SetWakeupInterrupt(bool status)
        {
            try
            {
                FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_SetWakeupInterrupt(Device, status);
                if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                    throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Class to handle all I2C Function coming from the FT260 USB i2c interface
    /// </summary>
    /// 
    public static class FT260_I2CFunctions
    {
        /// <summary>
        /// Holds the last status byte read from the controller. FT260_Read_I2C sets it, and
        /// I2C_Error_List reads it.
        /// </summary>
        static public byte I2C_Status { get; set; }
        static IntPtr Device = new IntPtr();
        /// <summary>
        /// Counts ticks of the 1 ms timer in initTimer. It only increases and is never reset here.
        /// </summary>
        static private int Time_Counter = 0;

        /// <summary>
        /// This value is stored and validated, but the transfer calls in this class pass their own
        /// fixed 1000 instead.
        /// </summary>
        static private int I2C_Timeout = 100;

        static System.Timers.Timer ATimer;
        static private List<string> I2C_Error_Names = new List<string>();

        /// <summary>
        /// The names are indexed by bit position 0..6 of the status byte.
        /// </summary>
        static private string[] I2C_Errors =  new string[] {"Controller busy: all other status bits invalid",
                                                            "error condition",
                                                            "Slave address was not acknowledged during the last operation",
                                                            "Data not acknowledged during last operation",
                                                            "arbitration lost during last operation",
                                                            "controller idle",
                                                            "bus busy" };

        /// <summary>
        /// Function to access the timer of the i2c
        /// </summary>
        static public int Get_Time_Counter
        {
            get
            {
                return Time_Counter;
            }
        }

        public static IntPtr SetDevice
        {
            get
            {
                return Device;
            }
            set
            {
                Device = value;
            }
        }

        /// <summary>
        /// function to get the i2c timeout
        /// </summary>
        static public int Get_I2CTimeout
        {
            get
            {
                return I2C_Timeout;
            }
        }

        /// <summary>
        /// Function to set the i2c timeout
        /// </summary>
        static public int Set_I2CTimeout
        {
            set
            {
                // A negative timeout is refused and the stored one is kept.
                if (value < 0)
                {
                    throw new Exception("The timeout can not be smaller than 0");
                }
                I2C_Timeout = value;
            }
        }

        /// <summary>
        /// Function to get the State of the last i2c command which was running
        /// </summary>
        /// <returns></returns>
        public static List<string> I2C_Error_List()
        {
            try
            {
                // Builds a fresh list of eight entries, one for each status bit. A set bit gives
                // its name and a clear bit gives "0".
                I2C_Error_Names = new List<string>();
                byte mask = 0x01;

                for (int i = 0; i < 8; i++)
                {
                    // When i is 7, the index falls outside the seven-entry name array. If bit 7 is
                    // set, this throws IndexOutOfRangeException.
                    if ((byte)((mask << i) & I2C_Status) == (mask << i))
                    {
                        I2C_Error_Names.Add(I2C_Errors[i]);
                    }
                    else
                        I2C_Error_Names.Add("0");
                }

                return I2C_Error_Names;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Sets the Speed and the Timeout of the FT260.
        /// </summary>
        /// <param name="Speed">Speed of I2C bus. Between 60kHz and 3.4MHz are allowed. Recommended settings are 100.000 (100kHz) or 400.000 (400kHz)</param>
        /// <param name="Timeout">Timeout of the I2C bus. Recommented are 100ms</param>
        /// <returns>Returns true if succesful</returns>
        public static bool FT260_SetI2CSpeed_timeout(int Speed, int Timeout)
        {
            try
            {
                if (Device != null)
                {
                    // Speed is cast to uint, so a negative value becomes a very large rate before
                    // the driver checks it.
                    FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_I2CMaster_Init(Device, (uint)Speed);

                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                    {
                        // The timeout is only stored after the bus initialised successfully. If it
                        // is negative, the setter throws after the speed has already changed.
                        FT260_I2CFunctions.Set_I2CTimeout = Timeout;
                        return true;
                    }
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets the Speed of the FT260.
        /// </summary>
        /// <param name="Speed">Speed of I2C bus. Between 60kHz and 3.4MHz are allowed. Recommended settings are 100.000 (100kHz) or 400.000 (400kHz)</param>
        /// <returns>Returns true if succesful</returns>
        public static bool FT260_SetI2CSpeed(int Speed)
        {
            try
            {
                if (Device != null)
                {
                    FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_I2CMaster_Init(Device, (uint)Speed);

                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static void timerEvent(object source, ElapsedEventArgs e)
        {
            Time_Counter++;
        }
        /// <summary>
        /// Only the exact strings "Start" and "Stop" do anything. Each call creates a new timer, so
        /// "Stop" disables and disposes that new timer, not one started earlier.
        /// </summary>
        private static void initTimer(string Timer)
        {
            ATimer = new System.Timers.Timer();
            // A 1 ms interval is below the usual Windows timer resolution, so ticks arrive less
            // often than once per millisecond.
            ATimer.Interval = 1;
            ATimer.Elapsed += new ElapsedEventHandler(timerEvent);
            ATimer.AutoReset = true;
            if (Timer == "Start")
                ATimer.Enabled = true;
            else if (Timer == "Stop")
            {
                ATimer.Enabled = false;
                ATimer.Dispose();
            }
        }
        /// <summary>
        /// Function to write a single byte of data on the i2c bus of a specific address. For the use with the Sensor Xplorer the EEPROM
        /// address should be used. This function does not close the i2c connection after writin
        /// </summary>
        /// <param name="SlaveAddress">I2C Address of the slave (EEPROM) on which the Data should be written</param>
        /// <param name="I2C_FLAG">FLAG to determine wheter the I2C connection should be kept alive of closes afterwards. Possible VALUES ARE:</param>
        /// <param name="Data">Pass by reference to a byte array which contains the data which should be located in the slave</param>
        /// <returns>Returns true if succesful</returns>
        public static bool FT260_WriteI2C(byte SlaveAddress, int I2C_FLAG, byte[] Data)
        {
            try
            {
                if (Device != null)
                {
                    FT260_Dll_Functions.FT260_STATUS res;
                    // The low two bits of the flag carry the start and repeated-start conditions.
                    // Values 2 and 3 are accepted here.
                    int flag = (I2C_FLAG & 0x03);
                    // A bad flag only shows a dialog. The write still goes ahead with the flag as
                    // given.
                    if (flag < 0x02 || flag > 0x03)
                        MessageBox.Show("Start condition is missing", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    UInt32 bytesWritten = 0;

                    // Data.Length is used as the byte count, so a null array throws before the
                    // driver is called. bytesWritten is never compared against it.
                    res = FT260_Dll_Functions.FT260_I2CMaster_Write(Device, SlaveAddress, I2C_FLAG, Data, (UInt32)Data.Length, ref bytesWritten);
                    // The status is read to refresh the controller state. Its value is discarded,
                    // and only the driver result decides success.
                    FT260_GetI2CStatus();
                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                    {
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    }
                    return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Function to read the calibration data out of the Sensors. This function EEPROM and IMU and other Sensor address should be used.
        /// This function ALWAYS closes the i2c connection for writing to the Slave.
        /// To read the data from the slave. This function ALWAYS opens the i2c connection for reading.
        /// </summary>
        /// <param name="SlaveAddress">I2C Address of the slave (EEPROM) from where to read the data</param>
        /// <param name="Read_I2C_FLAG">FLAG to determine wheter the I2C connection shall be kept alive of closes afterwards. Possible VALUES ARE:</param>
        /// <param name="Command_I2C_FLAG">FLAG to determine wheter the I2C connection shall be kept alive of closes afterwards. Possible VALUES ARE:</param>
        /// <param name="Command">Pass by Reference ofa byte array which contains the command to write to the slave</param>
        /// <param name="Read_Length">Length of the byte array which shall be read out of the slave</param>
        /// <returns>Returns a byte array of the readed data</returns>
        public static byte[] FT260_Write_And_ReadI2C(byte SlaveAddress, int Read_I2C_FLAG, int Command_I2C_FLAG, byte Command, int Read_Length)
        {
            try
            {
                if (Device != null)
                {
                    FT260_Dll_Functions.FT260_STATUS res;
                    // A zero length gives an empty buffer. A negative length throws
                    // OverflowException.
                    byte[] Read_Data = new Byte[Read_Length];
                    byte[] Command_Array = new byte[1] { Command};
                    byte status = 0;
                    UInt32 bytesRead = 0;
                    UInt32 bytesWritten=0;

                    if ((Command_I2C_FLAG & 0x03) < 0x02 || (Command_I2C_FLAG & 0x03) > 0x03)
                        MessageBox.Show("Start condition is missing", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                    // The status call refreshes the controller state; only the driver result of the
                    // write decides success.
                    res = FT260_Dll_Functions.FT260_I2CMaster_Write(Device, SlaveAddress, Command_I2C_FLAG, Command_Array, (UInt32)Command_Array.Length, ref bytesWritten);
                    FT260_Dll_Functions.FT260_I2CMaster_GetStatus(Device, ref status);

                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));

                    // The driver API differs by library version. The exact version string uses the
                    // read overload without a timeout, and every other version passes 1000.
                    if (FT260_Dll_Functions.FT260_Lib_Version == "1.0.0.0")
                    {
                        res = FT260_Dll_Functions.FT260_I2CMaster_Read(Device, SlaveAddress, Read_I2C_FLAG, Read_Data, (UInt32)Read_Length, ref bytesRead);
                        FT260_Dll_Functions.FT260_I2CMaster_GetStatus(Device, ref status);
                    }
                    else
                    {
                        res = FT260_Dll_Functions.FT260_I2CMaster_Read(Device, SlaveAddress, Read_I2C_FLAG, Read_Data, (UInt32)Read_Length, ref bytesRead, 1000);
                        FT260_Dll_Functions.FT260_I2CMaster_GetStatus(Device, ref status);
                    }
                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));

                    status = FT260_GetI2CStatus();
                    // 0x20 has only the "controller idle" bit set in the name table. It is treated as
                    // the expected status after a read, so any other value is reported as an error.
                    if (status != 0x20)
                        throw new Exception("ErrorNumber" + status.ToString() + " Error Message: " + FT260_Error.GetI2C_Error(status));

                    // A short read is treated as a failure, as in FT260_Read_I2C.
                    if (Read_Length != bytesRead)
                        throw new Exception("amoung of readed Bytes is not valid");

                    return Read_Data;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Function to read the data generally out of the Slave. This function EEPROM and IMU and other Sensor address should be used.
        /// This function ALWAYS opens the i2c connection for reading.
        /// </summary>
        /// <param name="SlaveAdress">I2C Address of the slave (EEPROM) from where to read the data</param>
        /// <param name="Read_I2C_Flag">/*FLAG to determine wheter the I2C connection shall be kept alive of closes afterwards. Possible VALUES ARE:</param>
        /// <param name="Read_Length">Length of the byte array which shall be read out of the slave</param>
        /// <returns>Returns a byte array of the readed data</returns>
        public static byte[] FT260_Read_I2C(byte SlaveAdress, int Read_I2C_Flag, int Read_Length)
        {
            try
            {
                FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_STATUS.FT260_OK;
                // No device check is made here, unlike the other methods in this class.
                byte[] Read_Data = new Byte[Read_Length];
                UInt32 bytesRead = 0;
                byte status = 0;

                if ((Read_I2C_Flag & 0x03) < 0x02 || (Read_I2C_Flag & 0x03) > 0x03)
                    MessageBox.Show("Start condition is missing", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // This is the same version split as in FT260_Write_And_ReadI2C, with the branches
                // in the opposite order.
                if(FT260_Dll_Functions.FT260_Lib_Version  != "1.0.0.0")
                {
                    res = FT260_Dll_Functions.FT260_I2CMaster_Read(Device, SlaveAdress, Read_I2C_Flag, Read_Data, (UInt32)Read_Length, ref bytesRead,1000);
                    FT260_Dll_Functions.FT260_I2CMaster_GetStatus(Device, ref status);
                }
                else
                {
                    res = FT260_Dll_Functions.FT260_I2CMaster_Read(Device, SlaveAdress, Read_I2C_Flag, Read_Data, (UInt32)Read_Length, ref bytesRead);
                    FT260_Dll_Functions.FT260_I2CMaster_GetStatus(Device, ref status);
                }
                I2C_Status = status;
                if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                    throw new Exception(FT260_Error.GetErrorByNumber((int)res));

                // A short read is treated as a failure even when the driver returned OK.
                if (Read_Length != bytesRead)
                    throw new Exception("amoung of readed Bytes is not valid");

                // The status is read again after the transfer. The earlier value in I2C_Status is
                // replaced.
                I2C_Status = FT260_GetI2CStatus();
                if (I2C_Status != 0x20)
                    throw new Exception("ErrorNumber" + I2C_Status.ToString() + " Error Message: " + FT260_Error.GetI2C_Error(I2C_Status));


                return Read_Data;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Function to read the status register of the last i2c command. Command success or failed
        /// </summary>
        /// <returns>Returns the status of the last i2c command</returns>
        public static byte FT260_GetI2CStatus()
        {
            byte Status = 0;
            try
            {
                if (Device != null)
                {
                    FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_I2CMaster_GetStatus(Device, ref Status);
                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return Status;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Function to reset the i2c interface
        /// </summary>
        /// <returns></returns>
        public static bool FT260_ResetI2C()
        {
            try
            {
                if (Device != null)
                {
                    FT260_Dll_Functions.FT260_STATUS res = FT260_Dll_Functions.FT260_I2CMaster_Reset(Device);
                    if (res != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)res));
                    else
                        return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }

    /// <summary>
    /// Functions to Initialize the connection over the USB interface
    /// </summary>
    public static class FT260_Init
    {
        /// <summary>
        /// This handle is shared with the GPIO and I2C classes through their SetDevice properties
        /// after each successful open.
        /// </summary>
        static IntPtr Device = new IntPtr();
        static Int32 DeviceList = -1;
        static String ErrorMessage = FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_OK);
        static int ErrorCode = (int)FT260_Dll_Functions.FT260_STATUS.FT260_OK;
        /// <summary>
        /// These are the VID and PID used by FT260_init_VID_PID. They must match the
        /// "vid_0403&amp;pid_6030" text searched for in FT260_init_by_Path.
        /// </summary>
        static UInt16 Pid = 0x6030;
        static UInt16 Vid = 0x0403;

        static int Time_Counter = 0;
        static private UInt32 Devices_ID = 1;

        static System.Timers.Timer ATimer;
        static bool Connected = false;

        /// <summary>
        /// Polls the chip version every 10 ms. The first failure marks the device disconnected and
        /// disposes the timer, so polling does not resume on its own.
        /// </summary>
        static private void timerEvent(object source, ElapsedEventArgs e)
        {
            try
            {
                int ChipVersion = 0;
                if (FT260_Dll_Functions.FT260_GetChipVersion(Device, ref ChipVersion) != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    Connected = false;
                    // Elapsed runs on a thread-pool thread, so Connected can change while another
                    // thread is reading it.
                    ATimer.Enabled = false;
                    ATimer.Dispose();
                }
                else
                    Connected = true;
            }
            catch(Exception)
            {

            }
        }
        static private void initTimer()
        {
            // A reconnect stops the poll of the earlier connection.
            if (ATimer != null)
                ATimer.Dispose();
            ATimer = new System.Timers.Timer();
            ATimer.Interval = 10;
            ATimer.Elapsed += new ElapsedEventHandler(timerEvent);
            ATimer.AutoReset = true;
            ATimer.Enabled = true;
        }

        /// <summary>
        /// Gets the current status of the USB connection
        /// </summary>
        static public bool Get_DeviceStatus
        {
            get
            {
                return Connected;
            }
        }

        /// <summary>
        /// Sets the id of the device (Windows Hardware List ID). Has to be in the windows enumeration range of "HDCxxx\Device_Parameter0001"
        /// </summary>
        static public UInt32 SetDevices_ID
        {
            get { return Devices_ID; }
            set { Devices_ID = value; }
        }

        /// <summary>
        /// Getter function to get the Driver of the class
        /// </summary>
        static public IntPtr GetDevice
        {
            get { return Device; }
        }

        /// <summary>
        /// Getter function to get the List of devices with FT260 connected
        /// </summary>
        static public int GetDeviceList
        {
            get { return DeviceList; }
        }

        /// <summary>
        /// Getter function to get the last Errormessage
        /// </summary>
        static public String GetErrormessage
        {
            get { return ErrorMessage; }
        }

        /// <summary>
        /// Getter function to get the last error number
        /// </summary>
        static public int GetErrorCode
        {
            get { return ErrorCode; }
        }

        /// <summary>
        /// Getter function to get the product id of the connected Sensor Xplorer (FT260 Chip)
        /// </summary>
        static public UInt16 GetPid
        {
            get { return Pid; }
        }

        /// <summary>
        /// Getter function to get the vendor id of the connected Sensor Xplorer (FT260 Chip)
        /// </summary>
        static public UInt16 GetVid
        {
            get { return Vid; }
        }

        /// <summary>
        /// Function to init the FT260 driver using a list of devices and picking the one with the correct id.
        /// </summary>
        /// <returns>Returns true if the initialization was successful. The class object Dev will be populated with the driver object for other methods</returns>
        public static bool FT260_init_by_Path()
        {
            DeviceList = 0;
            bool I2C_Found = false;

            try
            {
                FT260_Dll_Functions.FT260_CreateDeviceList(ref DeviceList);
                List<string> Devices = new List<string>();
                // The buffer holds 128 characters. 127 is passed so that one place is left for the
                // terminator.
                StringBuilder path = new StringBuilder(128);

                for (int i = 0; i < DeviceList; i++)
                {
                    if (FT260_Dll_Functions.FT260_GetDevicePath(path, 127, (uint)i) == FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                    {
                        string s = path.ToString();
                        // The match is case-sensitive, so the path must contain the lowercase form
                        // exactly.
                        if (s.Contains("vid_0403&pid_6030"))
                        {
                            Devices.Add(s);
                        }
                    }
                }
                foreach(string dev in Devices)
                {

                    // A failed open throws at once, so the remaining candidates are not tried.
                    if (FT260_Dll_Functions.FT260_OpenByDevicePath(dev.ToCharArray(), ref Device) != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception("SensorXplorer has not been found. Please check USB-Connection");
                    else
                    {
                        // An interface that accepts I2C master init is taken as the right one. Any
                        // other interface is closed and the search moves on.
                        if(FT260_Dll_Functions.FT260_I2CMaster_Init(Device, 100)== FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        {
                            I2C_Found = true;
                            break;
                        }
                        FT260_Dll_Functions.FT260_Close(Device);
                    }
                }

                // No interface matched or took I2C init: nothing is open.
                if (!I2C_Found)
                    return false;

                initTimer();
                FT260_GPIOFunctions.SetDevice = Device;
                FT260_I2CFunctions.SetDevice = Device;

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static bool FT260_init_VID_PID()
        {
            FT260_Dll_Functions.FT260_STATUS ffStatus;
            DeviceList = 0;

            ffStatus = FT260_Dll_Functions.FT260_CreateDeviceList(ref DeviceList);

            // Interface 0 is tried first. If I2C init fails there, interface 1 is opened as a
            // fallback.
            ffStatus = FT260_Dll_Functions.FT260_OpenByVidPid(Vid, Pid, 0, ref Device);
            if (ffStatus == FT260_Dll_Functions.FT260_STATUS.FT260_OK)
            {
                if (FT260_Dll_Functions.FT260_I2CMaster_Init(Device, 100) != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    FT260_Dll_Functions.FT260_Close(Device);
                    if ((ffStatus = FT260_Dll_Functions.FT260_OpenByVidPid(Vid, Pid, 1, ref Device)) != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                    {
                        FT260_Dll_Functions.FT260_Close(Device);
                        // The message shows the status of the call that failed.
                        throw new Exception("Function: FT260_Init() Message: " + FT260_Error.GetErrorByNumber((int)ffStatus));
                    }
                    if ((ffStatus = FT260_Dll_Functions.FT260_I2CMaster_Init(Device, 100)) != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                    {
                        FT260_Dll_Functions.FT260_Close(Device);
                        throw new Exception("Function: FT260_Init() Message: " + FT260_Error.GetErrorByNumber((int)ffStatus));
                    }
                }
            }
            else return false;

            initTimer();
            FT260_GPIOFunctions.SetDevice = Device;
            FT260_I2CFunctions.SetDevice = Device;

            return true;
        }

        /// <summary>
        /// Function to close the already opened connection to the FT260-Chip
        /// </summary>
        /// <returns></returns>
        public static bool FT260_close()
        {
            try
            {
                if (Device != null)
                {
                    FT260_Dll_Functions.FT260_STATUS status;
                    status = FT260_Dll_Functions.FT260_Close(Device);
                    if (status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                        throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                    else return true;
                }
                else
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260_Dll_Functions.FT260_STATUS.FT260_DEVICE_NOT_FOUND));
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
    /// <summary>
    /// Class to Initialize the Connection of the USB-Cable to the Sensor Xplorer. Could ether be the FT260 or the Cypress FX2 chip. Parameters are:
    /// Internally set product name or manufacturing name. Normaly there shall be only one device connected. Last connected device will be used
    /// </summary>
    public class InitDevices
    {
        private class USBDeviceInfo
        {
            /// <summary>
            /// Function for getting the DeviceID. This ID depends on the Computer whom the Sensor Xplorer is connected.
            /// </summary>
            /// <param name="deviceID"></param>
            /// <param name="pnpDeviceID"></param>
            /// <param name="description"></param>
            /// <param name="Name"></param>
            public USBDeviceInfo(string deviceID, string pnpDeviceID, string description, string Name)
            {
                this.DeviceID = deviceID;
                this.PnpDeviceID = pnpDeviceID;
                this.Description = description;
                this.Name = Name;

                // Expects a DeviceID of the form "XXX\VID_vvvv&PID_pppp\...". For
                // "USB\VID_0403&PID_6030\1", Vid is "0403" and Pid is "6030". Any other shape
                // throws IndexOutOfRangeException.
                string[] split_array = deviceID.Split('&');
                this.Pid = split_array[1].Split('\\')[0].Split('_')[1];
                this.Vid = split_array[0].Split('\\')[1].Split('_')[1];
            }
            public string DeviceID { get; private set; }
            public string PnpDeviceID { get; private set; }
            public string Description { get; private set; }
            public string Name { get; private set; }
            public string Vid { get; private set; }
            public string Pid { get; private set; }
        }

        /// <summary>
        /// Becomes the name of the driver of the Sensor Xplorer
        /// </summary>
        public string GetDrivertype
        {
            get
            {
                try
                {
                    string DEV = "";

                    // Only the path-based FT260 init is tried, so this yields "FT260" only when
                    // it opened a device, and "" when none was found. A failed open throws out of
                    // the getter.
                    if (FT260_Init.FT260_init_by_Path())
                        DEV = "FT260";

                    Sensor_Xplorer_Lib.Clear_Error();
                    return DEV;
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        private static List<USBDeviceInfo> GetUSBDevices()
        {
            List<USBDeviceInfo> devices = new List<USBDeviceInfo>();

            System.Management.ManagementObjectCollection collection;
            // The searcher is disposed once Get returns. The collection is enumerated afterwards
            // and disposed on its own below.
            using (var searcher = new System.Management.ManagementObjectSearcher(@"Select * From Win32_PnPEntity"))
            {
                collection = searcher.Get();
            }
            foreach (var device in collection)
            {
                // Matches on the manufacturer text or on this exact description. A device whose
                // DeviceID does not parse throws from the USBDeviceInfo constructor.
                if (((string)device.GetPropertyValue("Manufacturer") == "Braintechnology") || ((string)device.GetPropertyValue("Description") == "Cypress FX2LP No EEPROM Device"))
                {
                    devices.Add(new USBDeviceInfo(
                    (string)device.GetPropertyValue("DeviceID"),
                    (string)device.GetPropertyValue("PNPDeviceID"),
                    (string)device.GetPropertyValue("Description"),
                    (string)device.GetPropertyValue("Manufacturer")
                    ));
                }
            }
            collection.Dispose();
            return devices;
        }
    }

    /// <summary>
    /// Class to connect to the USB Dongle of the Sensor Xplorer, to set the i2c parameters and so on.
    /// </summary>
    static class Init_USB_SelectDevice
    {
        static private string Connected_Device = "";
        static private bool Connection_Status = false;

        /// <summary>
        /// Function to set the Maximum waiting time for i2C command responses.
        /// </summary>
        /// <param name="timeout_mS">Timeout in Milliseconds</param>
        /// <returns></returns>
        public static bool SetInterfaceTimeout(int timeout_mS)
        {
            bool ret = false;
            try
            {
                // timeout_mS is never applied. This only reports whether an FT260 is selected.
                if (Connected_Device == "FT260")
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                    throw new Exception("No Device is initialized!!");
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.SetErrorMessage = ex.Message;
                ErrorHandler.WriteErrorLog("Init_USB_SelectedDevice: SetInterfaceTimeout()\nMessage:" + ex.Message);
            }

            return ret;
        }

        public static bool Get_Connection_Status
        {
            get
            {
                return Connection_Status;
            }
        }

        public static string Get_Connected_Device
        {
            get
            {
                return Connected_Device;
            }
        }

        public static string Set_Connected_Device
        {
            set
            {
                Connected_Device = value;
                Connection_Status = Connected_Device == "FT260";
            }
        }

        /// <summary>
        /// Function to Connect the Sensor Xplorer dongle
        /// </summary>
        /// <returns></returns>
        public static string Connect_USB_Dongle()
        {
            try
            {
                InitDevices Connection = new InitDevices();

                // If init throws, Connected_Device keeps its previous value and Connection_Status
                // does not change.
                Connected_Device = Connection.GetDrivertype;

                if (Connected_Device == "FT260")
                {
                    // GPIO is configured only after the handle has been shared by the init call.
                    Sensor_Xplorer_Lib.ConfigGPIO(1, 0, 1);
                    Connection_Status = true;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.SetErrorMessage = ex.Message;
                ErrorHandler.WriteErrorLog("Init_USB_SelectedDevice: Connect_USB_Dongle\nMessage:" + ex.Message);
            }

            return Connected_Device;
        }

        public static bool Close_USB_Connection()
        {
            bool ret = false;
            try
            {

                if (Connected_Device == "FT260")
                {
                    ret = FT260_Init.FT260_close();
                    // The status is cleared only when close did not throw. After a failed close it
                    // stays true.
                    Connection_Status = false;
                }
            }
            catch (Exception ex)
            {
                ErrorHandler.SetErrorMessage = ex.Message;
                ErrorHandler.WriteErrorLog("Init_USB_SelectedDevice: Close_USB_Connection()\nMessage:" + ex.Message);
            }

            return ret;
        }
    }
}
