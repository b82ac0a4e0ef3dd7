/*
 * Wraps the FT260 native I2C master calls into static helpers that throw on failure. All calls
 * share one static device handle, which must be set through SetDevice before any transfer;
 * FT260_Init.FT260_init does this after opening the chip. Each transfer checks its flag for a
 * start kind, then calls the native write or read and maps a non-OK status to a message via
 * FT260_Error. Reads additionally require the controller status byte to be 0x20 and the full
 * length to arrive. Failures reach the caller as exceptions rather than as a false return.
 */
using System;
using System.Linq;
using System.Timers;

#region Referenzen
#endregion

namespace CalsaZa
{
    /// <summary>
    /// Class for I2C Implementation on the FT260S Bridges chip 
    /// uses the FT260.dll to send and 
    /// read functions on the I2C-Bus write read a Register from Devices connected to this Pins
    /// .
    /// </summary>
    public static class FT260_I2CFunctions
    {
        /// <summary>
        /// Native handle used by every call in this class. It is IntPtr.Zero until SetDevice runs,
        /// and no method here checks it before use.
        /// </summary>
        private static IntPtr Device;
        /// <summary>
        /// initTimer replaces this on every call, and the Elapsed handler of the instance it
        /// creates increments Time_Counter.
        /// </summary>
        private static System.Timers.Timer ATimer;
        private static Int32 Time_Counter =0;
        /// <summary>
        /// Written through Set_I2CTimeout and read back through Get_I2CTimeout. The native calls in
        /// this class receive no timeout argument.
        /// </summary>
        private static Int32 I2C_Timeout = 100;
        public static Int32 Get_Time_Counter
        {
            get {return Time_Counter; }
        }
        /// <summary>
        /// Write-only. FT260_Init.FT260_init assigns the handle it just opened, and a later init
        /// replaces it for all following calls.
        /// </summary>
        public static IntPtr SetDevice
        {
            set
            {
                Device = value;
            }
        }
        public static Int32 Get_I2CTimeout
        {
            get { return I2C_Timeout; }
        }
        public static Int32 Set_I2CTimeout
        {
            set
            {
                // A negative timeout is refused and the stored one is kept.
                if(value < 0)
                {
                    throw new Exception("The timeout can not be smaller than 0");
                }
                I2C_Timeout = value;
            }
        }

   ///////////////////////////////////////////////////////////////////////////////////    
   ///////////////////////////////////////////////////////////////////////////////////
   ///                       Write function blocks
   ///////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Sets the I2C speed from the FT260SQ-Bridge
        /// </summary>
        /// <param name="Speed">Wants you 100Khz or 400kHz I2C-Clock Speed</param>
        /// <returns>true if all works right otherwise false</returns>
              
        public static bool FT260_SetI2CSpeed_timeout(Int32 Speed,Int32 Timeout)
        {
            try
            {
                FT260_Dll_Functions.FT260_STATUS FT260Status;

                        

                FT260Status = FT260_Dll_Functions.FT260_I2CMaster_Init(Device, (uint)Speed);
                
                if( FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                Set_I2CTimeout = Timeout;

                return true;
            }
            catch(Exception ex)
            {
                // Catching only to rethrow means every failure reaches the caller as an exception.
                // This method never returns false.
                throw ex;
            }

        }
       
        /// <summary>
        /// Same as FT260_SetI2CSpeed_timeout, except that the stored timeout is left untouched.
        /// </summary>
        public static bool FT260_SetI2CSpeed(Int32 Speed)
        {
            try
            {
                FT260_Dll_Functions.FT260_STATUS FT260Status;



                FT260Status = FT260_Dll_Functions.FT260_I2CMaster_Init(Device, (uint)Speed);

                if (FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

              

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }




        /// <summary>
        /// Runs on a thread-pool thread on each tick. With the 1 ms interval, the count tracks
        /// ticks, which need not match elapsed milliseconds.
        /// </summary>
        private static void timerEvent(object source, ElapsedEventArgs e)
        {
           Time_Counter++;

        }

        /// <summary>
        /// Starts and Stop the Timer1 Interrupt where you can inc. counters 
        /// etc.
        /// </summary>
        /// <param name="Timer">Start or Stop to initialize the timer interupt</param>
        private static void initTimer(string Timer)
        {
            // Every call builds a fresh timer and overwrites ATimer. Start enables that instance,
            // Stop disables and disposes it, and any other string leaves it created but not
            // running.
            ATimer = new System.Timers.Timer();
            ATimer.Interval = 1;
            ATimer.Elapsed += new System.Timers.ElapsedEventHandler(timerEvent);
            ATimer.AutoReset = true;

            // Matching is exact and case-sensitive, so "start" falls into neither branch.
            if (Timer == "Start")
            {
                // Start the timer
                ATimer.Enabled = true;
               
            }
            else if (Timer == "Stop")
            {
                ATimer.Enabled = false;
                ATimer.Dispose();
            }
        }

        /// <summary>
        /// Function for sending I2C Data over the FT260 Chip set the Sending bytes with the 
        /// FT260_I2C_FLAG to write a normal, repeated_start or a I2C-Stop Condition.
        /// </summary>
        /// <param name="SlaveAddress">The Slaveaddress of the I2C-Chip</param>
        /// <param name="I2C_FLAG">Set the I2C_FLAG type eg. Repet, StopCondition or normal Condition</param>
        /// <param name="Data">The Datas you want to Write to the I2C-Slave</param>
        /// <returns>true if the message is send</returns>
        public static bool FT260_WriteI2C(Byte SlaveAddress ,int I2C_FLAG, Byte[] Data)
        {
            FT260_Dll_Functions.FT260_STATUS FT260Status;
            UInt32 nBytesWritten = 0;

            try
            {
                // Keeps only the two start bits of the flag. The masked value must equal one of
                // the two start values on its own; anything else, such as a flag with no start
                // bit, only raises the warning below.
                var start_bits = I2C_FLAG & ((int)I2C_FLAG_Enum.FT260_I2C_START | (int)I2C_FLAG_Enum.FT260_I2C_REPEATED_START);
                                
                if(!(start_bits == ((int)I2C_FLAG_Enum.FT260_I2C_START) || start_bits == ((int)I2C_FLAG_Enum.FT260_I2C_REPEATED_START)))
                {
                    // The box is modal and blocks the calling thread until it is dismissed, and
                    // the write below still runs afterwards.
                    System.Windows.Forms.MessageBox.Show("Start condition is missing",
                                                         "Error",
                                                         System.Windows.Forms.MessageBoxButtons.OK,
                                                         System.Windows.Forms.MessageBoxIcon.Hand);
                }

                // Sends all of Data in one native call with the caller's flag unchanged.
                // Data.Length is evaluated as an argument, so a null Data throws before anything
                // is sent.
                FT260Status = FT260_Dll_Functions.FT260_I2CMaster_Write(
                     Device,
                     SlaveAddress,
                     I2C_FLAG,
                     Data,
                     (uint) Data.Length,
                    ref nBytesWritten
                    );

                if (FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
          
        }

   ///////////////////////////////////////////////////////////////////////////////////    
   ///////////////////////////////////////////////////////////////////////////////////
   ///                       Read function blocks
   ///////////////////////////////////////////////////////////////////////////////////


        public static Byte[] FT260_Write_And_ReadI2C(byte SlaveAddress, int Read_I2C_FLAG, int Command_I2C_FLAG, byte Command, int Read_Length)
        {
            FT260_Dll_Functions.FT260_STATUS FT260Status;
            // Allocated before the try, so a negative Read_Length throws OverflowException
            // straight to the caller. Otherwise this array is filled by the native read and
            // returned as is.
            Byte[] Reading = new Byte[Read_Length];
            // The command or register byte goes out as a one-byte write ahead of the read.
            Byte[] Command_Buffer = new Byte[] { Command };
            Byte ReadStatus = 0;

            UInt32 Read_BytesRead = 0;
            UInt32 nBytesWritten = 0;

            try
            {
                // Only the command flag is checked for a start condition; Read_I2C_FLAG is passed
                // on unchecked.
                if(!((Command_I2C_FLAG & ((int)I2C_FLAG_Enum.FT260_I2C_START | (int)I2C_FLAG_Enum.FT260_I2C_REPEATED_START)) 
                    == (Int32)I2C_FLAG_Enum.FT260_I2C_START 
                    || (Command_I2C_FLAG & ((int)I2C_FLAG_Enum.FT260_I2C_START | (int)I2C_FLAG_Enum.FT260_I2C_REPEATED_START))
                    == (Int32)I2C_FLAG_Enum.FT260_I2C_REPEATED_START))
                {
                    System.Windows.Forms.MessageBox.Show("Start condition is missing",
                                                         "Error",
                                                         System.Windows.Forms.MessageBoxButtons.OK,
                                                         System.Windows.Forms.MessageBoxIcon.Hand);
                }


                // If this write returns a non-OK status the method throws, so the read below is
                // never attempted.
                FT260Status = FT260_Dll_Functions.FT260_I2CMaster_Write(
                    Device, 
                    SlaveAddress, 
                    Command_I2C_FLAG, 
                    Command_Buffer, 
                    (uint) Command_Buffer.LongLength, 
                   ref nBytesWritten
                    );

                if(FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                FT260Status = FT260_Dll_Functions.FT260_I2CMaster_Read(
                   Device,
                   SlaveAddress,
                   Read_I2C_FLAG,
                   Reading,
                   (uint) Read_Length,
                   ref Read_BytesRead
                   );

                if(FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                // Queried only after both native calls report OK. Any value other than 0x20 is
                // described through FT260_Error.GetI2C_Error, even though the bytes have already
                // arrived.
                ReadStatus = FT260_GetI2CStatus();

                if(ReadStatus != 0x20)
                {
                    throw new Exception("ErrorNumber" + ReadStatus + " Error Message: " + FT260_Error.GetI2C_Error(ReadStatus));
                }

                // As in FT260_Read_I2C, a short read is a failure.
                if(Read_Length != Read_BytesRead)
                {
                    throw new Exception("amoung of readed Bytes is not valid");
                }

                   return Reading;

            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Plain read without a command byte. It checks the read flag for a start, reads
        /// Read_Length bytes into a fresh array, and fails on a non-OK status, a short count or a
        /// controller status other than 0x20, checked in that order. FT260_Write_And_ReadI2C checks
        /// the status byte before the count instead.
        /// </summary>
        public static Byte[] FT260_Read_I2C(byte SlaveAdress, int Read_I2C_Flag, int Read_Length)
        {

            FT260_Dll_Functions.FT260_STATUS FT260Status;

            // As in FT260_Write_And_ReadI2C, a negative length throws here, outside the try.
            Byte[] Reading = new Byte[Read_Length];

            Byte ReadStatus = 0;
            
            UInt32 Read_BytesRead = 0;

            try
            {
                if (!((Read_I2C_Flag & ((int)I2C_FLAG_Enum.FT260_I2C_START | (int)I2C_FLAG_Enum.FT260_I2C_REPEATED_START))
                    == (Int32)I2C_FLAG_Enum.FT260_I2C_START
                    || (Read_I2C_Flag & ((int)I2C_FLAG_Enum.FT260_I2C_START | (int)I2C_FLAG_Enum.FT260_I2C_REPEATED_START))
                    == (Int32)I2C_FLAG_Enum.FT260_I2C_REPEATED_START))
                {
                    System.Windows.Forms.MessageBox.Show("Start condition is missing",
                                                         "Error",
                                                         System.Windows.Forms.MessageBoxButtons.OK,
                                                         System.Windows.Forms.MessageBoxIcon.Hand);
                }


                FT260Status = FT260_Dll_Functions.FT260_I2CMaster_Read(
                    Device,
                    SlaveAdress,
                    Read_I2C_Flag,
                    Reading,
                    (uint) Read_Length,
                    ref Read_BytesRead
                    );

                if (FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                if(Read_Length != Read_BytesRead)
                {
                    throw new Exception("amoung of readed Bytes is not valid");
                }
                
                ReadStatus = FT260_GetI2CStatus();
              
                if (ReadStatus != 0x20)
                {
                    throw new Exception("ErrorNumber" + ReadStatus + " Error Message: " + FT260_Error.GetI2C_Error(ReadStatus));
                }

                return Reading;

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

   ///////////////////////////////////////////////////////////////////////////////////    
   ///////////////////////////////////////////////////////////////////////////////////
   ///                       Special function blocks
   ///////////////////////////////////////////////////////////////////////////////////


        public static Byte FT260_GetI2CStatus()
        {
            // Raw controller status byte. The read methods in this class accept only 0x20 as a
            // good value.
            byte Status=0;
            
            try
            {
                FT260_Dll_Functions.FT260_STATUS FT260Status;


                FT260Status = FT260_Dll_Functions.FT260_I2CMaster_GetStatus(
                    Device,
                   ref Status
                    );

                if(FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                return Status;
            }
            catch(Exception ex)
            {
                throw ex;
                
            }
        }

        /// <summary>
        /// Resets the I2C master on the shared handle. Like the other helpers, it either returns
        /// true or throws.
        /// </summary>
        public static bool FT260_ResetI2C()
        {
            try
            {
                FT260_Dll_Functions.FT260_STATUS FT260Status;
                                
                FT260Status = FT260_Dll_Functions.FT260_I2CMaster_Reset(Device);

                if(FT260Status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)FT260Status));
                }

                return true;
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }
    }
}
