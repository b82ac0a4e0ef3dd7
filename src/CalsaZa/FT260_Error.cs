/*
 * Turns FT260 status codes and I2C status bits into readable text, records them in the shared
 * ErrorHandler state and appends them to the same per-user error log that ErrorHandler uses. The
 * GPIO wrappers call GetErrorByNumber when a status is not OK, so each failed call there leaves
 * one log line and updated ErrorHandler values before its exception is thrown. GetI2C_Error
 * decodes a bit field rather than a single code and can log several lines per call. Unlike
 * ErrorHandler.WriteErrorLog, the logging method here returns normally after a successful write.
 */
using System;
using System.Windows.Forms;
namespace CalsaZa
{
    
    public static class FT260_Error
    {

        /// <summary>
        /// Same check as in ErrorHandler: the folder and an empty ErrorLog.txt are created only
        /// when one of them is missing, and a failure shows a message box instead of throwing.
        /// </summary>
        private static void CheckDirectory(String Path)
        {
            try
            {
                if (!System.IO.Directory.Exists(Path) || !System.IO.File.Exists(Path + "ErrorLog.txt"))
                {
                    System.IO.Directory.CreateDirectory(Path);
                    System.IO.StreamWriter file = new System.IO.StreamWriter(Path + "ErrorLog.txt");
                    file.Close();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error Folder could not be createed!!\nPlease contact Sensortechsupport","Fatal Error:");
            }
        }

        public static void WriteErrorLog(String ErrorMessage)
        {
            String FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile) + @"\AppData\Local\Sellevik\Sellevik_Sensors\Error\";
            CheckDirectory(FilePath);
            String FileName = "ErrorLog.txt";
            // Only the write and the close sit inside the try; an exception from opening the file
            // in append mode leaves the method unchanged.
            System.IO.StreamWriter file = new System.IO.StreamWriter(FilePath + FileName, true);

            try
            {
                    String TimeStamp = DateTime.UtcNow.ToString();
                    file.WriteLine(TimeStamp + "\t" + ErrorMessage);
                    file.Close();
            }
             catch (Exception e)
             {
                 file.Close();
                 // A failed write is reported as a new exception that carries only the original
                 // message, after the writer has been closed.
                 throw new Exception(e.Message);
             }
        }


        /// <summary>
        /// Every result has the form "Number: N", a tab, then a status name. Values above 16 or
        /// below 0 fall to the default, e.g. -3 gives "Number: -3\tFT260_OTHER_ERROR".
        /// </summary>
        public static string GetErrorByNumber(int ErrorNumber)
        {

            string message = "";
            try
            {
                switch (ErrorNumber)
                {

                    case 0:
                        message = "Number: " + ErrorNumber.ToString() + "\tno Error"; break;
                    case 1:
                        message = "Number: " + ErrorNumber.ToString() + "\tINVALID_HANDLE"; break;
                    case 2:
                        message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_NOT_FOUND"; break;
                    case 3:
                        message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_NOT_OPENED"; break;
                    case 4:
                        message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_OPEN_FAIL"; break;
                    case 5:
                        message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_CLOSE_FAIL"; break;
                    case 6:
                        message = "Number: " + ErrorNumber.ToString() + "\tINCORRECT_INTERFACE"; break;
                    case 7:
                        message = "Number: " + ErrorNumber.ToString() + "\tINCORRECT_CHIP_MODE"; break;
                    case 8:
                        message = "Number: " + ErrorNumber.ToString() + "\tDEVICE_MANAGER_ERROR"; break;
                    case 9:
                        message = "Number: " + ErrorNumber.ToString() + "\tIO_ERROR"; break;
                    case 10:
                        message = "Number: " + ErrorNumber.ToString() + "\tINVALID_PARAMETER"; break;
                    case 11:
                        message = "Number: " + ErrorNumber.ToString() + "\tNULL_BUFFER_POINTER"; break;
                    case 12:
                        message = "Number: " + ErrorNumber.ToString() + "\tBUFFER_SIZE_ERROR"; break;
                    case 13:
                        message = "Number: " + ErrorNumber.ToString() + "\tUART_SET_FAIL"; break;
                    case 14:
                        message = "Number: " + ErrorNumber.ToString() + "\tRX_NO_DATA"; break;
                    case 15:
                        message = "Number: " + ErrorNumber.ToString() + "\tGPIO_WRONG_DIRECTION"; break;
                       case 16:
                        message = "Number: " + ErrorNumber.ToString() + "\tINVALID_DEVICE"; break;
                    default:
                        message = "Number: " + ErrorNumber.ToString() + "\tFT260_OTHER_ERROR"; break;
                }


           // Code 0 is neither recorded nor logged. Any other code is recorded in ErrorHandler and
           // written to the log once.
           if (ErrorNumber != 0)
                {
                    // These assignments overwrite whatever an earlier error left in ErrorHandler.
                    ErrorHandler.SetErrorMessage = message;
                    ErrorHandler.SetErrorNumber = ErrorNumber;
                    // For status 9 the log line reads "ErrorNumber: 9 Message: Number:
                    // 9\tIO_ERROR", so the number appears twice.
                    WriteErrorLog("ErrorNumber: " + ErrorNumber.ToString()+ " Message: "+message);
                }
            }
            catch (Exception e)
            {
                // If logging inside the try throws, this catch logs once more with the exception
                // text; if that second write also fails, its exception leaves the method.
                WriteErrorLog("Function: Error " + e.Message);
            }

            return message;
        }




        /// <summary>
        /// Decodes number as a set of I2C status flags in bits 0 to 6 and returns one text per set
        /// bit, each ended by ";\n"; bits 7 and above are not examined. For 0x06 the result is
        /// "error condition;\nslave address was not acknowledged during last operation;\n", with
        /// one log line per flag ending in that flag's hex value, here "2" and "4". A number with
        /// none of these bits set returns an empty string.
        /// </summary>
        public static string GetI2C_Error(int number)
        {
            string Error = "";
            string message = "";
            byte err;

            

            try
            {
                for (int i = 0; i < 7; i++)
                {

                    // Masking with 1 << i leaves either 0 or exactly that bit's value, so err can
                    // match only the case for bit i or no case at all. The cast to byte loses
                    // nothing because i stays below 8.
                    err = (byte)(number & (1 << i));

                    switch (err)
                    {
                        case 0x01:
                            Error = " controller busy: all other status bits invalid";
                            ErrorHandler.SetErrorMessage = Error;
                            ErrorHandler.SetErrorNumber = err;
                            message = message + Error + ";\n";
                            WriteErrorLog(Error + " " + err.ToString("X"));
                            break;
                        case 0x02:
                            Error = "error condition";
                            ErrorHandler.SetErrorMessage = Error;
                            ErrorHandler.SetErrorNumber = err;
                            message = message + Error + ";\n";
                            WriteErrorLog(Error + " " + err.ToString("X"));
                            break;
                        case 0x04:
                            Error = "slave address was not acknowledged during last operation";
                            ErrorHandler.SetErrorMessage = Error;
                            ErrorHandler.SetErrorNumber = err;
                            message = message + Error + ";\n";
                            WriteErrorLog(Error + " " + err.ToString("X"));
                            break;
                        case 0x08:
                            Error = "data not acknowledged during last operation";
                            ErrorHandler.SetErrorMessage = Error;
                            ErrorHandler.SetErrorNumber = err;
                            message = message + Error + ";\n";
                            WriteErrorLog(Error + " " + err.ToString("X"));
                            break;
                        case 0x10:
                            Error = "arbitration lost during last operation";
                            ErrorHandler.SetErrorMessage = Error;
                            ErrorHandler.SetErrorNumber = err;
                            message = message + Error + ";\n";
                            WriteErrorLog(Error + " " + err.ToString("X"));
                            break;
                        case 0x20:
                            Error = "controller idle";
                            ErrorHandler.SetErrorMessage = Error;
                            ErrorHandler.SetErrorNumber = err;
                            message = message + Error + ";\n";
                            WriteErrorLog(Error + " " + err.ToString("X"));
                            break;
                        case 0x40:
                            Error = "bus busy";
                            ErrorHandler.SetErrorMessage = Error;
                            ErrorHandler.SetErrorNumber = err;
                            message = message + Error + ";\n";
                            WriteErrorLog(Error + " " + err.ToString("X"));
                            break;
                    }  
                    // Runs after every bit and replaces the per-flag values set in the cases, so
                    // when the loop ends ErrorHandler holds the accumulated text and the whole
                    // input number; for input 0 that is an empty message and 0.
                    ErrorHandler.SetErrorMessage = message;
                    ErrorHandler.SetErrorNumber = number; 
                }
            }
            catch(Exception e)
            {
                // A logging failure lands here, and the retry goes through the same WriteErrorLog,
                // which can itself throw.
                WriteErrorLog("Function: Error " + e.Message);
            }
            return message;
        }
    }
}
