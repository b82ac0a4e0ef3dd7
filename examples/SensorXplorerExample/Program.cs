using System;
using CalsaZa;

namespace SensorXplorerExample
{
    /// <summary>
    /// A caller's use of the facade: connect, read the ADC, write and read the EEPROM, drive a pin.
    /// </summary>
    static class Program
    {
        static int Main()
        {
            const int START = (int)Sensor_Xplorer_Lib.FT260_I2C_FLAG.FT260_I2C_START;
            const int START_AND_STOP = (int)Sensor_Xplorer_Lib.FT260_I2C_FLAG.FT260_I2C_START_AND_STOP;
            try
            {
                Console.WriteLine("Connected: " + Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.By_VID_PID));
                Sensor_Xplorer_Lib.InitI2C_Bus(100000, 100, 3);
                Console.WriteLine("I2C speed: " + Sensor_Xplorer_Lib.GetI2C_Speed + " kHz");
                Console.WriteLine("ADC: " + Sensor_Xplorer_Lib.GetADC(0));

                // EEPROM at 0x50: the first byte is the address, the rest is stored from there on.
                Sensor_Xplorer_Lib.I2CWriteBytes(0x50, START_AND_STOP, new byte[] { 0x10, 0x12, 0x34, 0x56 });
                byte[] read = Sensor_Xplorer_Lib.I2CWriteAndReadBytes(0x50, START, START_AND_STOP, new byte[] { 0x10 }, 3);
                Console.WriteLine("EEPROM: " + BitConverter.ToString(read));

                // Direction 0 makes the pin an output.
                Sensor_Xplorer_Lib.ConfigGPIO(3, 0, 0);
                Sensor_Xplorer_Lib.SetGPIO(3, 1);
                Console.WriteLine("GPIO 3: " + Sensor_Xplorer_Lib.GetGPIOPin(3));

                Console.WriteLine("Connection status: " + Sensor_Xplorer_Lib.Get_Connection_Status);
                Console.WriteLine("Last error: " + Sensor_Xplorer_Lib.GetErrorMessage);
                Sensor_Xplorer_Lib.DisconnectUSBDongle();
                Console.WriteLine("Connection status: " + Sensor_Xplorer_Lib.Get_Connection_Status);
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: " + ex.Message);
                return 1;
            }
        }
    }
}
