/*
 * Checks the facade's I2C path against the EEPROM at 0x50. It covers bus set-up and speed, bytes
 * written and read back by combined and by separate transfers, and how a transfer to the
 * unanswered address 0x33 is reported. Each test connects in its constructor, and each transfer
 * test calls InitI2C_Bus first.
 */
using System;
using CalsaZa;
using PrilaTix;
using Xunit;

namespace CalsaZa.Tests
{
    public class I2CTests : BoardTest
    {
        const byte EEPROM = 0x50;
        /// <summary>
        /// The flags are cast from the facade's enum because the transfer calls take them as int.
        /// </summary>
        const int START_AND_STOP = (int)Sensor_Xplorer_Lib.FT260_I2C_FLAG.FT260_I2C_START_AND_STOP;
        const int START = (int)Sensor_Xplorer_Lib.FT260_I2C_FLAG.FT260_I2C_START;

        public I2CTests()
        {
            Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.By_VID_PID);
        }

        [Fact]
        public void InitI2C_Bus_sets_up_the_bus_and_I2CSetSpeed_changes_its_speed()
        {
            Assert.True(Sensor_Xplorer_Lib.InitI2C_Bus(100, 250, 3));
            // The second InitI2C_Bus argument is the I2C timeout, read back unchanged as 250.
            Assert.Equal(250, FT260_I2CFunctions.Get_I2CTimeout);
            Assert.True(Sensor_Xplorer_Lib.SetInterfaceTimout(100));

            Assert.True(Sensor_Xplorer_Lib.I2CSetSpeed(400));

            Assert.Equal(400, Sensor_Xplorer_Lib.GetI2C_Speed);
        }

        [Fact]
        public void InitI2C_Bus_raises_low_speeds_and_takes_Hz_as_kHz()
        {
            // Speed is kept in kHz: 50 is raised to 100, while 400000 and 100000 are taken as Hz
            // and reported as 400 and 100.
            Sensor_Xplorer_Lib.InitI2C_Bus(50, 100, 3);
            Assert.Equal(100, Sensor_Xplorer_Lib.GetI2C_Speed);

            Sensor_Xplorer_Lib.InitI2C_Bus(400000, 100, 3);
            Assert.Equal(400, Sensor_Xplorer_Lib.GetI2C_Speed);

            Sensor_Xplorer_Lib.InitI2C_Bus(100000, 100, 3);
            Assert.Equal(100, Sensor_Xplorer_Lib.GetI2C_Speed);
        }

        [Fact]
        public void Bytes_written_to_the_EEPROM_read_back()
        {
            Sensor_Xplorer_Lib.InitI2C_Bus(100, 100, 3);
            // The first byte is the EEPROM address, the bytes after it are stored from there on.
            Assert.True(Sensor_Xplorer_Lib.I2CWriteBytes(EEPROM, START_AND_STOP, new byte[] { 0x20, 0xA1, 0xB2, 0xC3 }));

            // The address byte 0x20 is written with START only, and the 3 bytes are read with
            // START_AND_STOP, giving back what was stored from 0x20.
            Assert.Equal(new byte[] { 0xA1, 0xB2, 0xC3 }, Sensor_Xplorer_Lib.I2CWriteAndReadBytes(EEPROM, START, START_AND_STOP, new byte[] { 0x20 }, 3));

            // Writing the single byte 0x21 sets the EEPROM's address, so the next read returns the
            // byte stored there, 0xB2. The read after it continues at 0x22 with 0xC3.
            Assert.True(Sensor_Xplorer_Lib.I2CWriteByte(EEPROM, START_AND_STOP, 0x21));
            Assert.Equal(0xB2, Sensor_Xplorer_Lib.I2CReadByte(EEPROM, START_AND_STOP));
            Assert.Equal(new byte[] { 0xC3 }, Sensor_Xplorer_Lib.I2CReadBytes(EEPROM, START_AND_STOP, 1));
        }

        [Fact]
        public void An_unanswered_address_throws_and_is_named_in_the_errors_until_reset()
        {
            Sensor_Xplorer_Lib.InitI2C_Bus(100, 100, 3);
            // A good write comes first, so the status is idle before the failure.
            Sensor_Xplorer_Lib.I2CWriteByte(EEPROM, START_AND_STOP, 0x00);
            // After a good transfer the controller is idle.
            Assert.Equal(0x20, Sensor_Xplorer_Lib.GetI2C_Status);

            // Nothing answers at 0x33, so the read throws and bit 0x04 is left set in the master
            // status.
            Assert.ThrowsAny<Exception>(() => Sensor_Xplorer_Lib.I2CReadByte(0x33, START_AND_STOP));

            Assert.Equal(0x04, Sensor_Xplorer_Lib.Get_I2C_MasterStatus & 0x04);
            Assert.Contains("Slave address was not acknowledged during the last operation", Sensor_Xplorer_Lib.Get_I2C_Errors);
            // The combined call names each status bit that is set, once.
            Assert.Equal("ErrorNumber38 Error Message: error condition;\nslave address was not acknowledged during last operation;\ncontroller idle;\n",
                Assert.ThrowsAny<Exception>(() => Sensor_Xplorer_Lib.I2CWriteAndReadBytes(0x33, START, START_AND_STOP, new byte[] { 0x00 }, 1)).Message);
            // 0x26 is 38, the number in the message above, and it includes both the 0x04 bit and
            // the 0x20 idle bit.
            Assert.Equal(0x26, Sensor_Xplorer_Lib.GetErrorNumber);
            // FT260_ResetI2C brings the status back to the idle value 0x20.
            Assert.True(FT260_I2CFunctions.FT260_ResetI2C());
            Assert.Equal(0x20, Sensor_Xplorer_Lib.GetI2C_Status);
        }
    }
}
