/*
 * Keeps one process-wide error message and number, appends lines to a text log under the user's
 * local application data folder, and turns numeric error codes into text. Sensor_Xplorer_Lib
 * writes the message and number through the write-only setters and reads them back through the
 * getters, so all callers share and overwrite the same two values. WriteErrorLog creates the log
 * folder and file on demand through CheckDirectory, writes the entry, and then always throws,
 * which ends the caller's flow.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using System.Windows.Forms;


namespace PrilaTix
{
    static class ErrorHandler
    {
        /// <summary>
        /// Each set replaces the previous value; nothing accumulates.
        /// </summary>
        static private string ErrorMessage = "";
        static private int Error_Number = 0;

        static public int GetErrorNumber
        {
            get
            {
                return Error_Number;
            }
        }

        /// <summary>
        /// GetBraintechErrorMessage also writes Error_Number directly, bypassing this setter.
        /// </summary>
        static public int SetErrorNumber
        {
            set
            {
                Error_Number = value;
            }
        }

        static public string GetError
        {
            get
            {
                return ErrorMessage;
            }
        }

        static public string SetErrorMessage
        {
            set
            {
                ErrorMessage = value;
            }
        }

        /// <summary>
        /// Creates the folder and an empty ErrorLog.txt when either is missing. Path must end with
        /// a separator, because the file name is appended by plain concatenation. The writer is
        /// only created when the file is absent, so existing log content is never truncated.
        /// </summary>
        private static void CheckDirectory(string Path)
        {
            try
            {
                if (!Directory.Exists(Path) || !File.Exists(Path + "ErrorLog.txt"))
                {
                    Directory.CreateDirectory(Path);
                    StreamWriter Writer = new StreamWriter(Path + "ErrorLog.txt");
                    Writer.Close();
                }
            }
            catch (Exception)
            {
                // The failure is shown in a message box and swallowed, so WriteErrorLog carries
                // on, and its own open of the file may then throw.
                MessageBox.Show("Error Folder could not be created!!!\nPlease contact sunsortechsupport!!", "Fatal Error:", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Appends "UTC timestamp&lt;TAB&gt;message" to the log and then throws an Exception
        /// carrying the same message, so every call ends in an exception for the caller. The
        /// parameter hides the static field of the same name, so the stored message is not changed.
        /// </summary>
        static public void WriteErrorLog(string ErrorMessage)
        {
            string Path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\AppData\\Local\\Sellevik\\Sellevik_Sensors\\Error\\";
            CheckDirectory(Path);
            string Name = "ErrorLog.txt";
            // Opened in append mode and before the try, so a failure to open propagates directly
            // and never reaches the catch below.
            StreamWriter Writer = new StreamWriter(Path + Name, true);
            try
            {
                String Date = DateTime.UtcNow.ToString();
                Writer.WriteLine(Date + "\t" + ErrorMessage);
                Writer.Close();
                // This throw is caught just below, where the writer is closed again and the
                // exception is rethrown to the caller.
                throw new Exception(ErrorMessage);
            }
            catch (Exception ex)
            {
                Writer.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Maps codes 0–16 to text and, as a side effect, stores the code as the shared error
        /// number, including unknown codes. For example, 10 gives "Number: 10&lt;TAB&gt;The i2c
        /// slave did not acknowledge", and 0 gives "no error" with no prefix. An unknown code such
        /// as 42 keeps the default "Number: 42&lt;TAB&gt;not Defined" while Error_Number still
        /// becomes 42. The returned text is not stored as the shared message, because the local
        /// variable hides the field.
        /// </summary>
        static public string GetBraintechErrorMessage(int ErrorNumber)
        {
            string ErrorMessage = "Number: " + ErrorNumber.ToString() + "\tnot Defined";
            try
            {
                Error_Number = ErrorNumber;
                switch (ErrorNumber)
                {
                    case 0:
                        ErrorMessage = "no error";
                        break;
                    case 1:
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tFile not found";
                        break;
                    case 2:
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tDevice not present: The device is not connected or the driver is not installed correctly";
                        break;
                    case 3:
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tUnable to open device";
                        break;
                    case 4:
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tUsb transfer failed: The usb transfer timed out or the device has been removed during a usb transfer";
                        break;
                    case 5:
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tOut of memory: The DLL failed to allocate memory";
                        break;                                                                                                            
                    case 6:                                                                                                               
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tInvalid parameter: One of the parameters passed to a function is wrong or out of range";
                        break;                                                                                                            
                    case 7:                                                                                                               
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tInterface is not initialized: The interface has not been initialized using UsbInt";
                        break;                                                                                                            
                    case 8:                                                                                                               
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tI2c transfer timed out: The i2c transfer timed out. Perhaps the i2c timeout value has to be modified using UsbSeti2cTimeout";
                        break;                                                                                                            
                    case 9:                                                                                                               
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tI2c bus error (lost arbitration)";
                        break;                                                                                                            
                    case 10:                                                                                                              
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tThe i2c slave did not acknowledge";
                        break;                                                                                                            
                    case 11:                                                                                                              
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tEeprom write timed out: The EEprom did not ackknowledge during the selected EEprom timeout. Perhaps the timeout has to be increased using the function UsbEEpSetTimeout.";
                        break;                                                                                                            
                    case 12:                                                                                                              
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tSPI bus has to be initialized before calling this function: You called an SPI-transfer function, but did not initialize the SPI bus using UsbSpiInit before";
                        break;                                                                                                            
                    case 13:                                                                                                              
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tParallel bus has to be initialized before calling this function: You called an Parallel bus function without initializing it using UsbParInit or UsbParInitUsingArray";
                        break;                                                                                                          
                    case 14:                                                                                                            
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tUsbParIn transfer timed out";
                        break;                                                                                                           
                    case 15:                                                                                                             
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tUsbParOut transfer timed out";
                        break;                                                                                                           
                    case 16:                                                                                                             
                        ErrorMessage = "Number: " + Error_Number.ToString() + "\tInternal error-Transaction number mismatch";
                        break;
                }
            }
            catch (Exception)
            { }
            return ErrorMessage;
        }

    }
}
