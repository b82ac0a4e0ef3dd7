/*
 * Checks connecting and disconnecting through the facade, the case where no board is attached, and
 * that the listed bus, pin and ADC calls refuse to run before a connect. The facade's connection
 * status changes at once. FT260_Init.Get_DeviceStatus follows the library's 10 ms poll of the
 * board, so those checks wait through Becomes.
 */
using System;
using CalsaZa;
using PrilaTix;
using Xunit;

namespace CalsaZa.Tests
{
    public class ConnectionTests : BoardTest
    {
        [Fact]
        public void ConnectUSB_finds_the_board_by_VID_PID_and_by_path()
        {
            Assert.Equal("FT260", Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.By_VID_PID));
            Assert.Equal("FT260", Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.DEVICE_PATH));
            // ConnectUSB with no argument connects as the two explicit modes do, and connecting
            // again while already connected still returns the driver name.
            Assert.Equal("FT260", Sensor_Xplorer_Lib.ConnectUSB());
            // A newly made InitDevices reports the driver found above, so the selection outlives
            // the connect call.
            Assert.Equal("FT260", new InitDevices().GetDrivertype);
            // The path search took the I2C interface: the bus answers on the handle it kept.
            Assert.True(Sensor_Xplorer_Lib.InitI2C_Bus(100, 100, 3));
        }

        [Fact]
        public void No_board_attached_is_reported_by_every_connect()
        {
            // With zero boards reported, every connect mode fails. BoardTest clears this variable
            // afterwards, so later tests see the board again.
            Environment.SetEnvironmentVariable("FT260_STANDIN_BOARDS", "0");

            Assert.Equal("SensorXplorer not found!", Assert.Throws<Exception>(() => Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.By_VID_PID)).Message);
            Assert.Equal("SensorXplorer not found!", Assert.Throws<Exception>(() => Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.DEVICE_PATH)).Message);
            Assert.Equal("SensorXplorer not found!", Assert.Throws<Exception>(() => Sensor_Xplorer_Lib.ConnectUSB()).Message);
            // With nothing found, the driver type is empty and the status stays false after three
            // failed connects.
            Assert.Equal("", new InitDevices().GetDrivertype);
            Assert.False(Sensor_Xplorer_Lib.Get_Connection_Status);
        }

        [Fact]
        public void Connection_status_follows_connect()
        {
            Assert.False(Sensor_Xplorer_Lib.Get_Connection_Status);

            Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.By_VID_PID);

            Assert.True(Sensor_Xplorer_Lib.Get_Connection_Status);
            // Device status lags the connect until the poll runs. Becomes retries for up to 2 s
            // before this assert fails.
            Assert.True(Becomes(() => FT260_Init.Get_DeviceStatus));
            // The stand-in board shows two interfaces, I2C and UART.
            Assert.Equal(2, FT260_Init.GetDeviceList);
        }

        [Fact]
        public void DisconnectUSBDongle_closes_the_board()
        {
            Sensor_Xplorer_Lib.ConnectUSB();
            Assert.True(Becomes(() => FT260_Init.Get_DeviceStatus));

            Assert.True(Sensor_Xplorer_Lib.DisconnectUSBDongle());

            Assert.False(Sensor_Xplorer_Lib.Get_Connection_Status);
            Assert.True(Becomes(() => !FT260_Init.Get_DeviceStatus));
            // Once the board is closed, even reading the I2C status throws.
            Assert.ThrowsAny<Exception>(() => Sensor_Xplorer_Lib.GetI2C_Status);
        }

        [Fact]
        public void Calls_before_connecting_say_no_device_is_connected()
        {
            // The arguments are valid ones, so each failure comes from the missing connection and
            // not from a range check.
            Action[] calls =
            {
                () => Sensor_Xplorer_Lib.InitI2C_Bus(100, 100, 3),
                () => Sensor_Xplorer_Lib.I2CWriteByte(0x50, 6, 0),
                () => Sensor_Xplorer_Lib.I2CWriteBytes(0x50, 6, new byte[] { 0 }),
                () => Sensor_Xplorer_Lib.I2CReadByte(0x50, 6),
                () => Sensor_Xplorer_Lib.I2CReadBytes(0x50, 6, 1),
                () => Sensor_Xplorer_Lib.I2CWriteAndReadBytes(0x50, 2, 6, new byte[] { 0 }, 1),
                () => Sensor_Xplorer_Lib.ConfigGPIO(3, 0, 0),
                () => Sensor_Xplorer_Lib.SetGPIO(3, 1),
                () => Sensor_Xplorer_Lib.GetInterruptPinFlag(),
                () => Sensor_Xplorer_Lib.Xplorer_Config_GPIO(1, 0, 0),
                () => Sensor_Xplorer_Lib.Xplorer_SetGPIO(1, 1),
                () => Sensor_Xplorer_Lib.Xplorer_ReadGPIO(1),
                () => Sensor_Xplorer_Lib.setADC_Config(),
                () => Sensor_Xplorer_Lib.GetADC(0)
            };

            foreach (Action call in calls)
            {
                Assert.Equal("no device is connected", Assert.Throws<Exception>(call).Message);
            }
            // SetInterfaceTimout reports in a longer form, as the error log entry in
            // ADCAndErrorTests shows. Its text is therefore only checked to contain the phrase.
            Assert.Contains("No Device is initialized!!", Assert.Throws<Exception>(() => Sensor_Xplorer_Lib.SetInterfaceTimout(100)).Message);
        }
    }
}
