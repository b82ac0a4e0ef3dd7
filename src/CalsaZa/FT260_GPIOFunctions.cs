/*
 * Wraps FT260_Dll_Functions GPIO calls for one device handle held in static state. SetDevice must
 * be given the handle before any other method runs, because every call passes Device as stored and
 * nothing here checks it. Each method maps its int arguments onto the native types and calls the
 * native function. On any status other than FT260_OK it throws an exception whose message comes
 * from FT260_Error.GetErrorByNumber, which has already recorded and logged that status, so the
 * bool methods either return true or throw.
 */
using System;

namespace CalsaZa
{
    public static class FT260_GPIOFunctions
    {
        /// <summary>
        /// Shared by all methods; it starts as IntPtr.Zero and can only be replaced through
        /// SetDevice, never read back from outside.
        /// </summary>
        static IntPtr Device;
        public static IntPtr SetDevice
        {
            set { Device = value; }
        }

        public static bool FT260_SetGPIODir(int GPIONumber, byte Direction)
        {
            try
            {
                // GPIONumber is narrowed to ushort without a check, so out-of-range values wrap,
                // e.g. -1 becomes 65535.
                FT260_Dll_Functions.FT260_STATUS status = FT260_Dll_Functions.FT260_GPIO_SetDir(Device,(ushort)GPIONumber,Direction);

                if(status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static bool FT260_WriteGPIO(int GPIONumber, int Value)
        {
            try
            {
                // Value keeps only its low 8 bits, e.g. 256 is sent as 0.
                FT260_Dll_Functions.FT260_STATUS status = FT260_Dll_Functions.FT260_GPIO_Write(Device, (ushort)GPIONumber, (byte) Value);

                if (status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static int FT260_ReadGPIO(int GPIONumber)
        {
            try
            {
                FT260_Dll_Functions.FT260_STATUS status;

                // Pre-set to 0 so the ref argument is definitely assigned; on failure the method
                // throws before returning it.
                byte value = 0;

                status = FT260_Dll_Functions.FT260_GPIO_Read(Device, (ushort)GPIONumber,ref value);

                if (status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                }
                return value;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Writes values and directions for both GPIO groups in one report; each int argument is
        /// truncated to 16 bits.
        /// </summary>
        public static bool FT260_SetGPIOS(int GPIO_0_5, int GPIO_Dir_0_5, int GPIO_A_H, int GPIO_Dir_A_H)
        {
            FT260_Dll_Functions.FT260_STATUS status;
            FT260_Dll_Functions.FT260_GPIO_Report report = new FT260_Dll_Functions.FT260_GPIO_Report();

            try
            {
                report.value = (ushort) GPIO_0_5;
                report.dir = (ushort) GPIO_Dir_0_5;
                report.gpioN_value = (ushort)GPIO_A_H;
                report.gpioN_dir = (ushort) GPIO_Dir_A_H;

                status = FT260_Dll_Functions.FT260_GPIO_Set(Device,report);

                if (status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static bool FT260_GetGPIO(ref int GPIO_0_5, ref int GPIO_A_H)
        {
            FT260_Dll_Functions.FT260_STATUS status;
            FT260_Dll_Functions.FT260_GPIO_Report report = new FT260_Dll_Functions.FT260_GPIO_Report();
            
            try
            {
                // The report is filled through ref. Only the two value fields are copied out and
                // the direction fields are dropped; on failure the ref arguments stay untouched
                // because the throw comes first.
                status = FT260_Dll_Functions.FT260_GPIO_Get(Device,ref report);

                if (status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                }
                GPIO_0_5 = report.value;
                GPIO_A_H = report.gpioN_value;

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static bool FT260_SetGPIO2Functions(int GPIO_Function)
        {
            try
            {
                // The int is cast straight to the pin-function enum, so an undefined function
                // number is not checked here and reaches the native call.
                FT260_Dll_Functions.FT260_STATUS status = FT260_Dll_Functions.FT260_SelectGpio2Function(Device, (FT260_Dll_Functions.FT260_GPIO2_Pin) GPIO_Function);

                if (status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                }

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static bool FT260_SetGPIOAFunctions(int GPIO_Function)
        {
            try
            {
               // Same unchecked enum cast as the GPIO2 selector, here for the GPIOA function set.
               FT260_Dll_Functions.FT260_STATUS status = FT260_Dll_Functions.FT260_SelectGpioAFunction(Device, (FT260_Dll_Functions.FT260_GPIOA_Pin)GPIO_Function);

                if (status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                }

                return true;
            }
            catch (Exception e)
            {
               throw e;
            }
        }

        public static bool FT260_SetGPIOGFunctions(int GPIO_Function)
        {
            try
            {
                // Same pattern for the GPIOG function set.
                FT260_Dll_Functions.FT260_STATUS status = FT260_Dll_Functions.FT260_SelectGpioGFunction(Device, (FT260_Dll_Functions.FT260_GPIOG_Pin)GPIO_Function);

                if (status != FT260_Dll_Functions.FT260_STATUS.FT260_OK)
                {
                    throw new Exception(FT260_Error.GetErrorByNumber((int)status));
                }

                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
