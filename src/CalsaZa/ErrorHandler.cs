/*
 * Holds the last error number and message shared by the device wrappers, turns numeric codes from
 * the Braintech wrappers into readable text, and appends lines to a per-user error log. The two
 * fields are plain static state: GetBraintechErrorMessage sets the number, callers set the message
 * through the write-only setters, and anyone reads both back through the getters, with the last
 * writer winning. WriteErrorLog makes sure the log folder and file exist through CheckDirectory,
 * appends a timestamped line and then throws an exception carrying the same text, so a call to it
 * never returns normally.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CalsaZa
{
    static class ErrorHandler
    {
        /// <summary>
        /// Last recorded message; it starts empty and this class changes it only through
        /// SetErrorMessage.
        /// </summary>
        static string ErrorMessage = "";
        static int Error_Number = 0;

        public static int GetErrorNumber
        {
            get { return Error_Number; }
        }
        
        public static int SetErrorNumber
        {
            set { Error_Number = value; }
        }

        public static string GetError
        {
            get { return ErrorMessage; }
        }

        public static string SetErrorMessage
        {
            set { ErrorMessage = value; }
        }

        /// <summary>
        /// Creates the folder and an empty ErrorLog.txt only when one of them is missing, so the
        /// non-appending StreamWriter never truncates an existing log. Any failure is reported in a
        /// message box and swallowed, and the caller continues.
        /// </summary>
        private static void CheckDirectory(string Path)
        {
            try
            {
                if (!Directory.Exists(Path) || !File.Exists(Path+"ErrorLog.txt"))
                {
                    Directory.CreateDirectory(Path);
                    StreamWriter file = new StreamWriter(Path + "ErrorLog.txt");
                    file.Close();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error Folder could not be created!!!\nPlease contact sunsortechsupport!!", "Fatal Error:", MessageBoxButtons.OK);
            }
        }

        public static void WriteErrorLog(String ErrorMessage)
        {
            // The path is built from the user profile plus a fixed AppData\Local subfolder. It
            // ends in a backslash because CheckDirectory and the file name are appended to it
            // directly.
            String FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + @"\AppData\Local\Sellevik\Sellevik_Sensors\Error\";
            CheckDirectory(FilePath);
            String FileName = "ErrorLog.txt";
            // The file is opened in append mode, outside the try, so a failure to open it
            // propagates as the original exception.
            StreamWriter file = new StreamWriter(FilePath + FileName, true);

            try
            {
                // UtcNow is formatted with the current culture's default pattern, so the timestamp
                // layout follows the machine's regional settings. Each line is the timestamp, a
                // tab, then the message.
                String TimeStamp = DateTime.UtcNow.ToString();
                file.WriteLine(TimeStamp + "\t" + ErrorMessage);
                file.Close();

                // Throwing after a successful write hands the message back to the caller as an
                // exception; the catch closes the writer again and rethrows it.
                throw new Exception(ErrorMessage);
            }
            catch (Exception e)
            {
                file.Close();
                throw e;
            }
        }


        /// <summary>
        /// Stores ErrorNumber in Error_Number and returns its text. 0 gives plain "no error", 1 to
        /// 16 give "Number: N" plus a tab and a description, and any other value keeps the default,
        /// e.g. 42 yields "Number: 42\tnot Defined".
        /// </summary>
        public static string GetBraintechErrorMessage(int ErrorNumber)
        {
            string message = "Number: " + ErrorNumber.ToString() + "\tnot Defined";

            try
            {
                Error_Number = ErrorNumber;
                switch (ErrorNumber)
                {
                    case 0:
                        message = "no error";
                        break;
                    case 1:
                        message = "Number: " + Error_Number.ToString() + "\tFile not found";
                        break;
                    case 2:
                        message = "Number: " + Error_Number.ToString() + "\tDevice not present: The device is not connected or the driver is not installed correctly";
                        break;
                    case 3:
                        message = "Number: " + Error_Number.ToString() + "\tUnable to open device";
                        break;
                    case 4:
                        message = "Number: " + Error_Number.ToString() + "\tUsb transfer failed: The usb transfer timed out or the device has been removed during a usb transfer";
                        break;
                    case 5:
                        message = "Number: " + Error_Number.ToString() + "\tOut of memory: The DLL failed to allocate memory";
                        break;
                    case 6:
                        message = "Number: " + Error_Number.ToString() + "\tInvalid parameter: One of the parameters passed to a function is wrong or out of range";
                        break;
                    case 7:
                        message = "Number: " + Error_Number.ToString() + "\tInterface is not initialized: The interface has not been initialized using UsbInt";
                        break;
                    case 8:
                        message = "Number: " + Error_Number.ToString() + "\tI2c transfer timed out: The i2c transfer timed out. Perhaps the i2c timeout value has to be modified using UsbSeti2cTimeout";
                        break;
                    case 9:
                        message = "Number: " + Error_Number.ToString() + "\tI2c bus error (lost arbitration)";
                        break;
                    case 10:
                        message = "Number: " + Error_Number.ToString() + "\tThe i2c slave did not acknowledge";
                        break;
                    case 11:
                        message = "Number: " + Error_Number.ToString() + "\tEeprom write timed out: The EEprom did not ackknowledge during the selected EEprom timeout. Perhaps the timeout has to be increased using the function UsbEEpSetTimeout.";
                        break;
                    case 12:
                        message = "Number: " + Error_Number.ToString() + "\tSPI bus has to be initialized before calling this function: You called an SPI-transfer function, but did not initialize the SPI bus using UsbSpiInit before";
                        break;
                    case 13:
                        message = "Number: " + Error_Number.ToString() + "\tParallel bus has to be initialized before calling this function: You called an Parallel bus function without initializing it using UsbParInit or UsbParInitUsingArray";
                        break;
                    case 14:
                        message = "Number: " + Error_Number.ToString() + "\tUsbParIn transfer timed out";
                        break;
                    case 15:
                        message = "Number: " + Error_Number.ToString() + "\tUsbParOut transfer timed out";
                        break;
                    case 16:
                        message = "Number: " + Error_Number.ToString() + "\tInternal error-Transaction number mismatch";
                        break;

                }

            }
            catch (Exception)
            {
            }

            return message;
        }


    }
}
