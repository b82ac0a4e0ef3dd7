/*
 * Exposes a static facade that connects to an FT260 USB bridge and drives its I2C bus, its GPIO
 * pins and an MCP3421 ADC reader. ConnectUSB has to succeed first, because it records "FT260" as
 * the connected device, and most other methods check that value and throw "no device is connected"
 * when it differs. InitI2C_Bus then sets the bus speed and timeout and prepares GPIO index 1,
 * after which the I2C read and write methods forward to FT260_I2CFunctions. GPIO methods take a
 * 0–13 index that ConfigGPIO, SetGPIO and GetGPIOPin translate to FT260 pins, and the Xplorer_
 * methods remap board-level numbers onto those indexes. Error state lives in ErrorHandler and is
 * reset by Clear_Error.
 */
using System;
using PrilaTix;
using System.Collections.Generic;

namespace CalsaZa
{
    public static class Sensor_Xplorer_Lib
    {
        /// <summary>
        /// START_AND_STOP (6) is the bitwise OR of START (2) and STOP (4), and REPEATED_START (3)
        /// is START with bit 0 also set.
        /// </summary>
        public enum FT260_I2C_FLAG
        {
            FT260_I2C_NONE = 0,
            FT260_I2C_START = 2,
            FT260_I2C_REPEATED_START = 3,
            FT260_I2C_STOP = 4,
            FT260_I2C_START_AND_STOP = 6
        }

        /// <summary>
        /// Chooses the lookup used by ConnectUSB(Connect_USB_Type); DEVICE_PATH and any unlisted
        /// value both end up in the path-based init.
        /// </summary>
        public enum Connect_USB_Type
        {
            By_VID_PID = 0,
            DEVICE_PATH = 1
        }

        /// <summary>
        /// The speed last handed to the bus by InitI2C_Bus or I2CSetSpeed.
        /// </summary>
        private static int I2C_Speed;


        /// <summary>
        /// Returns 0 without reading FT260_I2CFunctions when the recorded device is not "FT260",
        /// for example before ConnectUSB has succeeded.
        /// </summary>
        static public int Get_I2C_MasterStatus
        {
            get
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    return FT260_I2CFunctions.I2C_Status;
                }
                else
                {
                    return 0;
                }
            }

        }

        /// <summary>
        /// No device check is made here, unlike the status property above.
        /// </summary>
        static public List<string> Get_I2C_Errors
        {
            get
            {
                return FT260_I2CFunctions.I2C_Error_List();
            }

        }

        /// <summary>
        /// Holds the speed stored by the last InitI2C_Bus or I2CSetSpeed whose FT260 call returned
        /// without throwing, including InitI2C_Bus's rescaling; it is 0 until one of them runs.
        /// </summary>
        static public int GetI2C_Speed
        {
            get
            {
                return I2C_Speed;
            }
          
        }

        /// <summary>
        /// Reads the file version resource of the assembly that contains this code, found through
        /// its on-disk location.
        /// </summary>
        static public string GetLibraryVersion
        {
            get
            {
                System.Diagnostics.FileVersionInfo fileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
                return "Version: " + fileVersionInfo.FileVersion;
            }
        }

        static public string Remark
        {
            get
            {
                return "bug fix USB HID Device selection for I2C port instead of UART. Use of Hub led to swap of device ID";
            }
        }

        static public string Get_Support
        {
            get
            {
                return "sensorstechsupport@sensors.example";
            }
        }

        /// <summary>
        /// Message and number come from ErrorHandler's shared fields; Clear_Error resets them to
        /// "no Error" and 0.
        /// </summary>
        static public string GetErrorMessage
        {
            get
            {
                return ErrorHandler.GetError;
            }
        }

        static public int GetErrorNumber
        {
            get
            {
                return ErrorHandler.GetErrorNumber;
            }
        }

        static public bool Get_Connection_Status
        {
            get
            {
                return Init_USB_SelectDevice.Get_Connection_Status;
            }

        }

        /// <summary>
        /// Connects with the chosen lookup method and returns "FT260" on success. Clear_Error runs
        /// first, so an earlier error does not outlive a new attempt. Checkpath runs before any
        /// init. If the chosen init returns false, "SensorXplorer not found!" is thrown before the
        /// device name is recorded, so a failed attempt leaves the recorded device as it was.
        /// </summary>
        static public string ConnectUSB(Connect_USB_Type connection_Type)
        {
            string ConnectedDevice = "FT260";
            Clear_Error();
            try
            {

                FT260_Dll_Functions.Checkpath();

                switch (connection_Type)
                {
                    case Connect_USB_Type.By_VID_PID:
                        {
                            if (FT260_Init.FT260_init_VID_PID() == false)
                            {
                                throw new Exception("SensorXplorer not found!");
                            }
                            break;
                        }
                    case Connect_USB_Type.DEVICE_PATH:
                        {
                            if (FT260_Init.FT260_init_by_Path() == false)
                            {
                                throw new Exception("SensorXplorer not found!");
                            }
                            break;
                        }
                    // An unlisted value, such as an int cast to the enum, falls back to the
                    // path-based init, exactly as DEVICE_PATH does.
                    default:
                        {
                            if (FT260_Init.FT260_init_by_Path() == false)
                            {
                                throw new Exception("SensorXplorer not found!");
                            }
                            break;
                        }
                }
                // Recording this exact string unlocks the rest of the class: every device check in
                // this file compares Get_Connected_Device against "FT260".
                Init_USB_SelectDevice.Set_Connected_Device = "FT260";
                return ConnectedDevice;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Does the same steps as ConnectUSB(Connect_USB_Type.DEVICE_PATH): clear the error, check
        /// the path, init by path, then record "FT260".
        /// </summary>
        static public string ConnectUSB()
        {
            string ConnectedDevice = "FT260";
            Clear_Error();
            try
            {
                FT260_Dll_Functions.Checkpath();

                if (FT260_Init.FT260_init_by_Path() == false)
                {
                    throw new Exception("SensorXplorer not found!");
                }

                Init_USB_SelectDevice.Set_Connected_Device = "FT260";
                return ConnectedDevice;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns false only if one of the two setters throws, and never throws itself.
        /// </summary>
        static public bool Clear_Error()
        {
            try
            {
                ErrorHandler.SetErrorMessage = "no Error";
                ErrorHandler.SetErrorNumber = 0;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Closes the connection through Init_USB_SelectDevice and returns true. On failure the
        /// shared message is set to a short prefix, and the exception text goes to WriteErrorLog.
        /// WriteErrorLog itself throws an exception that carries the logged text, and that
        /// exception is what leaves this method.
        /// </summary>
        static public bool DisconnectUSBDongle()
        {

            try
            {
                Init_USB_SelectDevice.Close_USB_Connection();

                return true;

            }
            catch (Exception ex)
            {
                ErrorHandler.SetErrorMessage = "DisconectUSBDongle: ";
                ErrorHandler.WriteErrorLog("Error has accured during the disconnection process!!: " + ex.Message);
                ErrorHandler.SetErrorNumber = 800;
                throw ex;
            }

        }

        /// <summary>
        /// Passes the timeout to Init_USB_SelectDevice with no range check and no device check, and
        /// returns true whenever that call does not throw.
        /// </summary>
        static public bool SetInterfaceTimout(int Timout)
        {
            try
            {
                Init_USB_SelectDevice.SetInterfaceTimeout(Timout);
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Prepares the I2C bus. It clamps and rescales Speed, configures GPIO index 1, stores the
        /// timeout, and then programs speed and timeout in one call. It returns true on success and
        /// throws when no FT260 is recorded.
        /// </summary>
        static public bool InitI2C_Bus(int Speed, int Timeout, int Max_Retries)
        {
            bool I2C_Ready = false;
            try
            {
                // Any value below 100 is raised to 100, so 0 or -5 both become 100 before any
                // further mapping.
                if (Speed < 100)
                {
                    Speed = 100;
                }

                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    // Only the exact values 100000 and 400000 are rescaled, to 100 and 400. Any
                    // other value, such as 250 or 1000000, passes through unchanged.
                    if (Speed == 100000)
                    {
                        Speed = 100;
                    }
                    else if (Speed == 400000)
                    {
                        Speed = 400;
                    }
                    // Sets up GPIO index 1 (FT260_GPIO_B) with Direction 1, which ConfigGPIO
                    // inverts to 0 before passing it on. GetInterruptPinFlag later reads this same
                    // index.
                    ConfigGPIO(1, 0, 1);
                    // The timeout is stored on FT260_I2CFunctions and is also passed together with
                    // the speed in the next call.
                    FT260_I2CFunctions.Set_I2CTimeout = Timeout;
                    FT260_I2CFunctions.FT260_SetI2CSpeed_timeout(Speed, Timeout);
                    // Stored only after the FT260 call returns without throwing, so GetI2C_Speed
                    // reports the rescaled value, for example 400 for an input of 400000.
                    I2C_Speed = Speed;
                    I2C_Ready = true;
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return I2C_Ready;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sets a pin's direction by an index from 0 to 13, mapped as 0→A, 1→B, 2→E, 3→C, 4→D, 5→0,
        /// 6→1, 7→2, 8→3, 9→F, 10→4, 11→5, 12→G and 13→H. Indexes outside 0–13 change nothing and
        /// still return true. It throws when no FT260 is recorded.
        /// </summary>
        static public bool ConfigGPIO(int GPIO, int GPIO_Function, int Direction)
        {
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    // Direction is inverted before use, so 1 becomes 0 and 0 becomes 1, while any
                    // other value, such as 2, passes through as is. Xplorer_Config_GPIO's default
                    // branch pre-inverts to account for this.
                    if (Direction == 1)
                    {
                        Direction = 0;
                    }
                    else if (Direction == 0)
                    {
                        Direction = 1;
                    }
                    switch (GPIO)
                    {
                        // Indexes 0, 7 and 12 (pins A, 2 and G) are first switched into GPIO
                        // function mode before their direction is set. The other indexes get only
                        // the direction call.
                        case 0:

                            FT260_GPIOFunctions.FT260_SetGPIOAFunctions((int)FT260_Dll_Functions.FT260_GPIOA_Pin.FT260_GPIOA_GPIO);
                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_A, (Byte)Direction);

                            break;
                        case 1:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_B, (Byte)Direction);

                            break;

                        case 2:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_E, (Byte)Direction);
                            break;
                        case 3:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_C, (Byte)Direction);
                            break;
                        case 4:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_D, (Byte)Direction);
                            break;
                        case 5:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_0, (Byte)Direction);
                            break;
                        case 6: //GPIO 1

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_1, (Byte)Direction);

                            break;
                        case 7:

                            FT260_GPIOFunctions.FT260_SetGPIO2Functions((int)FT260_Dll_Functions.FT260_GPIO2_Pin.FT260_GPIO2_GPIO);
                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_2, (Byte)Direction);

                            break;

                        // Index 8 turns off the wake-up interrupt before it sets the direction of
                        // FT260_GPIO_3.
                        case 8:    // INT      
                            FT260_GPIOFunctions.FT260_SetWakeupInterrupt(false);
                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_3, (Byte)Direction);

                            break;
                        case 9:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_F, (Byte)Direction);

                            break;
                        case 10:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_4, (Byte)Direction);

                            break;

                        case 11:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_5, (Byte)Direction);

                            break;

                        case 12:

                            FT260_GPIOFunctions.FT260_SetGPIOGFunctions((int)FT260_Dll_Functions.FT260_GPIOG_Pin.FT260_GPIOG_GPIO);
                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_G, (Byte)Direction);

                            break;

                        case 13:

                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_H, (Byte)Direction);

                            break;
                    }
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes Value unchanged to the pin chosen by the same 0–13 map as ConfigGPIO.
        /// Function-mode switching happens only in ConfigGPIO, not here. An unlisted index writes
        /// nothing and still returns true.
        /// </summary>
        static public bool SetGPIO(int GPIO, int Value)
        {
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    switch (GPIO)
                    {
                        case 0:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_A, Value);

                            break;
                        case 1:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_B, Value);

                            break;

                        case 2:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_E, Value);
                            break;
                        case 3:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_C, Value);
                            break;
                        case 4:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_D, Value);
                            break;
                        case 5:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_0, Value);
                            break;
                        case 6: //GPIO 1

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_1, Value);

                            break;
                        case 7:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_2, Value);

                            break;

                        case 8:    // INT      
                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_3, Value);

                            break;
                        case 9:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_F, Value);

                            break;
                        case 10:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_4, Value);

                            break;

                        case 11:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_5, Value);


                            break;

                        case 12:
                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_G, Value);

                            break;

                        case 13:

                            FT260_GPIOFunctions.FT260_WriteGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_H, Value);

                            break;
                    }
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads a pin through the same 0–13 map as ConfigGPIO. Unlike the write methods, it does
        /// not throw when no FT260 is recorded and returns 0 instead, as it also does for an
        /// unlisted index. A result of 0 therefore does not show on its own that a read happened.
        /// </summary>
        static public int GetGPIOPin(int GPIO_PIN)
        {
            int Value = 0;
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    switch (GPIO_PIN)
                    {
                        case 0:

                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_A);
                            break;

                        case 1:

                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_B);
                            break;

                        case 2:

                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_E);
                            break;

                        case 3:

                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_C);
                            break;

                        case 4:

                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_D);
                            break;

                        case 5:
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_0);
                            break;

                        case 6: //GPIO 1
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_1);
                            break;

                        case 7:    //GPIO 2          
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_2);
                            break;

                        case 8:    // INT    
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_3);
                            break;

                        case 9:
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_F);
                            break;

                        case 10:
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_4);
                            break;

                        case 11:
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_5);
                            break;

                        case 12:
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_G);
                            break;

                        case 13:
                            Value = FT260_GPIOFunctions.FT260_ReadGPIO((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_H);
                            break;

                    }
                }
                return Value;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes Speed to FT260_SetI2CSpeed as given, without InitI2C_Bus's clamping or its
        /// 100000/400000 rescaling. It returns false without throwing when no FT260 is recorded.
        /// I2C_Speed is stored even when the call reports false.
        /// </summary>
        static public bool I2CSetSpeed(int Speed)
        {
            try
            {
                bool ready = false;
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    ready = FT260_I2CFunctions.FT260_SetI2CSpeed(Speed);
                    I2C_Speed = Speed;
                }
                return ready;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Queries FT260_I2CFunctions directly with no device check, unlike Get_I2C_MasterStatus.
        /// </summary>
        static public int GetI2C_Status
        {
            get
            {
                return FT260_I2CFunctions.FT260_GetI2CStatus();
            }
        }

        /// <summary>
        /// Wraps the single byte in a one-element array, so the write goes through the same
        /// FT260_WriteI2C call as I2CWriteBytes.
        /// </summary>
        static public bool I2CWriteByte(Byte SlaveAdress, int Write_I2C_Flag, Byte Data)
        {
            bool ready = false;
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    Byte[] Data_array = new Byte[1];
                    Data_array[0] = Data;
                    ready = FT260_I2CFunctions.FT260_WriteI2C(SlaveAdress, Write_I2C_Flag, Data_array);
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return ready;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        static public bool I2CWriteBytes(Byte SlaveAdress, int Write_I2C_Flag, Byte[] Data)
        {
            bool ready = false;
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    ready = FT260_I2CFunctions.FT260_WriteI2C(SlaveAdress, Write_I2C_Flag, Data);
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return ready;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes one byte and reads Length_ReadData bytes back in a single FT260 call. Only
        /// WriteData[0] is passed on, so an empty array throws IndexOutOfRangeException before any
        /// transfer. Because the length is a Byte, at most 255 bytes can be requested.
        /// </summary>
        static public Byte[] I2CWriteAndReadBytes(Byte SlaveAdress, int Write_I2C_Flag, int Read_I2C_Flag, Byte[] WriteData, Byte Length_ReadData)
        {
            Byte[] read = new Byte[Length_ReadData];
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    // The callee takes the read flag before the write flag, which is the reverse
                    // of this method's own parameter order.
                    read = FT260_I2CFunctions.FT260_Write_And_ReadI2C(SlaveAdress, Read_I2C_Flag, Write_I2C_Flag, WriteData[0], Length_ReadData);
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return read;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        static public Byte I2CReadByte(Byte SlaveAdress, int Read_I2C_Flag)
        {
            Byte Read = 0;
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {

                    // Requests exactly one byte and returns element 0 of the array that comes
                    // back.
                    Read = FT260_I2CFunctions.FT260_Read_I2C(SlaveAdress, Read_I2C_Flag, 1)[0];
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return Read;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The count is a Byte, so one call reads at most 255 bytes. The returned array is the one
        /// produced by FT260_Read_I2C.
        /// </summary>
        static public Byte[] I2CReadBytes(Byte SlaveAdress, int Read_I2C_Flag, Byte NumberOfBytestoRead)
        {
            Byte[] read = new Byte[NumberOfBytestoRead];
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    read = FT260_I2CFunctions.FT260_Read_I2C(SlaveAdress, Read_I2C_Flag, NumberOfBytestoRead);
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return read;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the MCP3421 reading, always fetched through GetADC_Value(3), and throws when no
        /// FT260 is recorded.
        /// </summary>
        static public int GetADC(int Pin)
        {
            int Value = 0;
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    Value = MCP3421.GetADC_Value(3);
                }
                else
                {
                    throw new Exception("no device is connected");
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Value;
        }

        /// <summary>
        /// Sends the MCP3421 configuration and returns true unless something throws or no FT260 is
        /// recorded.
        /// </summary>
        static public bool setADC_Config()
        {
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    MCP3421.SetConfiguration();
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads GPIO index 1 (FT260_GPIO_B), the pin that InitI2C_Bus configures. Unlike a direct
        /// GetGPIOPin call, it throws when no FT260 is recorded.
        /// </summary>
        static public int GetInterruptPinFlag()
        {
            int Value = 0;
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    Value = Sensor_Xplorer_Lib.GetGPIOPin(1);
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return Value;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// SetsGPIO with the Right Paramter for the SensorXplorer
        /// </summary>
        static public bool Xplorer_SetGPIO(int GPIO, int Value)
        {
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    // Board numbers map as 0→index 7 (FT260_GPIO_2), 1→index 0 (FT260_GPIO_A) and
                    // 2→index 2 (FT260_GPIO_E). Any other number goes to SetGPIO as a raw 0–13
                    // index, so 3 means FT260_GPIO_C.
                    switch (GPIO)
                    {
                        case 0: // Xplorer_GPIO_STC_RESET
                            SetGPIO(7, Value);
                            break;
                        case 1: // Xplorer_GPIO_SENSOR
                            SetGPIO(0, Value);
                            break;
                        case 2: // Xplorer_GPIO_MAG_RESET
                            SetGPIO(2, Value);
                            break;
                        default:
                            SetGPIO(GPIO, Value);
                            break;
                    }

                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Reading uses a different pin for board number 0 than writing does: 0 reads index 9
        /// (FT260_GPIO_F), while Xplorer_SetGPIO(0, …) writes index 7. Numbers 1 and 2 match the
        /// write map. Any other number passes straight to GetGPIOPin, so an out-of-range number
        /// returns 0.
        /// </summary>
        static public int Xplorer_ReadGPIO(int GPIO)
        {
            int Value = 0;
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    switch (GPIO)
                    {
                        case 0: //  INTERRUPT_INPUT
                            Value = GetGPIOPin(9);
                            break;
                        case 1: // Xplorer_GPIO_SENSOR
                            Value = GetGPIOPin(0);
                            break;
                        case 2: // Xplorer_GPIO_MAG_RESET
                            Value = GetGPIOPin(2);
                            break;
                        default:
                            Value = GetGPIOPin(GPIO);
                            break;
                    }
                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return Value;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Configures pins with the same board numbering as Xplorer_SetGPIO: 0→FT260_GPIO_2 and
        /// 1→FT260_GPIO_A, each switched into GPIO function mode first, and 2→FT260_GPIO_E. Any
        /// other number goes to ConfigGPIO as a raw index.
        /// </summary>
        static public bool Xplorer_Config_GPIO(int GPIO, int GPIO_Function, int Direction)
        {
            try
            {
                if (Init_USB_SelectDevice.Get_Connected_Device == "FT260")
                {
                    // Applies the same 1↔0 inversion as ConfigGPIO, because the cases below call
                    // FT260_SetGPIODir directly.
                    if (Direction == 1)
                    {
                        Direction = 0;
                    }
                    else if (Direction == 0)
                    {
                        Direction = 1;
                    }
                    switch (GPIO)
                    {
                        case 1: //GPIO 0


                            FT260_GPIOFunctions.FT260_SetGPIOAFunctions((int)FT260_Dll_Functions.FT260_GPIOA_Pin.FT260_GPIOA_GPIO);
                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_A, (Byte)Direction);


                            break;

                        case 2: //GPIO 2
                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_E, (Byte)Direction);

                            break;

                        case 0: //GPIO 7 STC31

                            FT260_GPIOFunctions.FT260_SetGPIO2Functions((int)FT260_Dll_Functions.FT260_GPIO2_Pin.FT260_GPIO2_GPIO);
                            FT260_GPIOFunctions.FT260_SetGPIODir((int)FT260_Dll_Functions.FT260_GPIO.FT260_GPIO_2, (Byte)Direction);

                            break;

                        default:
                            {
                                // Undoes the inversion above, since ConfigGPIO inverts again. For
                                // example, Direction 1 becomes 0 at the top, returns to 1 here,
                                // and becomes 0 inside ConfigGPIO, the same result as calling
                                // ConfigGPIO directly.
                                if (Direction == 1)
                                {
                                    Direction = 0;
                                }
                                else if (Direction == 0)
                                {
                                    Direction = 1;
                                }
                                ConfigGPIO(GPIO, GPIO_Function, Direction);
                                break;
                            }
                    }


                }
                else
                {
                    throw new Exception("no device is connected");
                }
                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


    }
}
