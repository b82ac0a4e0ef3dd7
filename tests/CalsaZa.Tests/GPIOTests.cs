/*
 * Checks the facade's pin calls on a connected board. It covers setting a pin's direction, writing
 * and reading it, the interrupt flag, the FT260-level GPIO masks, the error from writing an input
 * pin, and the Xplorer_ numbers that reach board pins. Each test connects in its constructor, and
 * BoardTest disconnects afterwards.
 */
using System;
using CalsaZa;
using PrilaTix;
using Xunit;

namespace CalsaZa.Tests
{
    public class GPIOTests : BoardTest
    {
        // The facade's direction: 0 makes a pin an output, 1 an input.
        const int OUTPUT = 0;
        /// <summary>
        /// These two values go to the third argument of ConfigGPIO and Xplorer_Config_GPIO.
        /// </summary>
        const int INPUT = 1;

        public GPIOTests()
        {
            Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.By_VID_PID);
        }

        [Fact]
        public void Pins_are_configured_set_and_read()
        {
            Assert.True(Sensor_Xplorer_Lib.ConfigGPIO(3, 0, OUTPUT));
            Assert.True(Sensor_Xplorer_Lib.SetGPIO(3, 1));
            Assert.Equal(1, Sensor_Xplorer_Lib.GetGPIOPin(3));
            Sensor_Xplorer_Lib.SetGPIO(3, 0);
            Assert.Equal(0, Sensor_Xplorer_Lib.GetGPIOPin(3));

            // InitI2C_Bus makes pin 1 the interrupt input.
            Environment.SetEnvironmentVariable("FT260_STANDIN_INPUTS", "0x0080");
            // The input mask is set before InitI2C_Bus runs, and GetInterruptPinFlag then returns
            // 1 for the raised input.
            Sensor_Xplorer_Lib.InitI2C_Bus(100, 100, 3);
            Assert.Equal(1, Sensor_Xplorer_Lib.GetInterruptPinFlag());

            // GPIO_0 as a high output, GPIO_A to H as inputs.
            Assert.True(FT260_GPIOFunctions.FT260_SetGPIOS(0x01, 0x01, 0x00, 0x00));
            int GPIO_0_5 = 0, GPIO_A_H = 0;
            // FT260_GetGPIO fills both masks through ref. The low bit of the first is GPIO_0,
            // which FT260_SetGPIOS just drove high.
            Assert.True(FT260_GPIOFunctions.FT260_GetGPIO(ref GPIO_0_5, ref GPIO_A_H));
            Assert.Equal(0x01, GPIO_0_5 & 0x01);
            Assert.Equal(0x02, GPIO_A_H & 0x02);
            Assert.Equal(1, Sensor_Xplorer_Lib.GetGPIOPin(5));
        }

        [Fact]
        public void Writing_an_input_pin_fails_with_GPIO_WRONG_DIRECTION()
        {
            Sensor_Xplorer_Lib.ConfigGPIO(3, 0, INPUT);

            // The exception text holds the error number, a tab and the name. The same error is
            // then kept in GetErrorMessage and GetErrorNumber, here 15.
            Assert.Equal("Number: 15\tGPIO_WRONG_DIRECTION", Assert.ThrowsAny<Exception>(() => Sensor_Xplorer_Lib.SetGPIO(3, 1)).Message);

            Assert.Contains("GPIO_WRONG_DIRECTION", Sensor_Xplorer_Lib.GetErrorMessage);
            Assert.Equal(15, Sensor_Xplorer_Lib.GetErrorNumber);
        }

        [Fact]
        public void The_board_pin_names_reach_the_pins_their_comments_name()
        {
            for (int pin = 0; pin < 3; pin++)
            {
                Assert.True(Sensor_Xplorer_Lib.Xplorer_Config_GPIO(pin, 0, OUTPUT));
            }
            Sensor_Xplorer_Lib.Xplorer_Config_GPIO(9, 0, INPUT);
            // The three target pins 7, 0 and 2 are cleared first, so each Xplorer_SetGPIO below
            // shows up as the one pin that changed.
            foreach (int pin in new[] { 7, 0, 2 })
            {
                Sensor_Xplorer_Lib.SetGPIO(pin, 0);
            }

            Assert.True(Sensor_Xplorer_Lib.Xplorer_SetGPIO(0, 1)); // Xplorer_GPIO_STC_RESET: pin 7
            Assert.Equal(new[] { 1, 0, 0 }, new[] { Sensor_Xplorer_Lib.GetGPIOPin(7), Sensor_Xplorer_Lib.GetGPIOPin(0), Sensor_Xplorer_Lib.GetGPIOPin(2) });
            Sensor_Xplorer_Lib.Xplorer_SetGPIO(1, 1); // Xplorer_GPIO_SENSOR: pin 0
            Assert.Equal(1, Sensor_Xplorer_Lib.GetGPIOPin(0));
            Assert.Equal(0, Sensor_Xplorer_Lib.GetGPIOPin(2));
            Sensor_Xplorer_Lib.Xplorer_SetGPIO(2, 1); // Xplorer_GPIO_MAG_RESET: pin 2
            Assert.Equal(1, Sensor_Xplorer_Lib.GetGPIOPin(2));

            // Reading works the other way round too: clearing pin 0 directly shows in
            // Xplorer_ReadGPIO(1), while Xplorer_ReadGPIO(2) still sees pin 2 set above.
            Sensor_Xplorer_Lib.SetGPIO(0, 0);
            Assert.Equal(0, Sensor_Xplorer_Lib.Xplorer_ReadGPIO(1));
            Assert.Equal(1, Sensor_Xplorer_Lib.Xplorer_ReadGPIO(2));

            Assert.Equal(0, Sensor_Xplorer_Lib.Xplorer_ReadGPIO(0));
            // Raising the input after the first read returned 0 shows that each Xplorer_ReadGPIO
            // call reads the board afresh.
            Environment.SetEnvironmentVariable("FT260_STANDIN_INPUTS", "0x0800");
            Assert.Equal(1, Sensor_Xplorer_Lib.Xplorer_ReadGPIO(0)); // INTERRUPT_INPUT: pin 9
        }
    }
}
