/*
 * Checks three facade services on a connected or unconnected board: the ADC reading after
 * setADC_Config, the error message, number and log entry a failed call leaves until Clear_Error
 * resets them, and the library's version, remark and support strings. Each test inherits
 * BoardTest, so it starts with no device selected and the board's default inputs.
 */
using System;
using System.IO;
using CalsaZa;
using PrilaTix;
using Xunit;

namespace CalsaZa.Tests
{
    public class ADCAndErrorTests : BoardTest
    {
        [Fact]
        public void GetADC_gives_the_MCP3421_code_of_its_input()
        {
            Sensor_Xplorer_Lib.ConnectUSB(Sensor_Xplorer_Lib.Connect_USB_Type.By_VID_PID);
            // GetADC reads its input from this environment variable, and BoardTest clears the
            // variable again when the test ends.
            Environment.SetEnvironmentVariable("FT260_STANDIN_ADC_MV", "1234");

            Assert.True(Sensor_Xplorer_Lib.setADC_Config());

            // 12 bits at gain 1: one code per millivolt.
            Assert.Equal(1234, Sensor_Xplorer_Lib.GetADC(0));
            // Two bytes hold the same code, upper byte first.
            Assert.Equal(1234, MCP3421.GetADC_Value(2));

            // A negative input gives a negative code.
            Environment.SetEnvironmentVariable("FT260_STANDIN_ADC_MV", "-100");
            // The variable is read again on this GetADC call, so changing it mid-test changes the
            // next result.
            Assert.Equal(-100, Sensor_Xplorer_Lib.GetADC(0));
        }

        [Fact]
        public void A_logged_error_is_kept_and_appended_to_the_error_log_until_cleared()
        {
            // The length taken before the failing call marks where this test's entry begins, so
            // entries already in the log are skipped.
            string log = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\AppData\\Local\\Sellevik\\Sellevik_Sensors\\Error\\ErrorLog.txt";
            int length = File.Exists(log) ? File.ReadAllText(log).Length : 0;

            // SetInterfaceTimout throws because no device is selected: the BoardTest constructor
            // cleared it and this test never connects.
            Assert.ThrowsAny<Exception>(() => Sensor_Xplorer_Lib.SetInterfaceTimout(100));

            Assert.Equal("No Device is initialized!!", Sensor_Xplorer_Lib.GetErrorMessage);
            // One entry: a timestamp, a tab and the message.
            string[] entry = File.ReadAllText(log).Substring(length).Split('\t');
            // Exactly two parts means the appended text holds a single tab, the one after the
            // timestamp, so the message itself holds none.
            Assert.Equal(2, entry.Length);
            Assert.Equal("Init_USB_SelectedDevice: SetInterfaceTimeout()\nMessage:No Device is initialized!!" + Environment.NewLine, entry[1]);
            // Clear_Error returns true and puts both the message and the number back to their
            // no-error values.
            Assert.True(Sensor_Xplorer_Lib.Clear_Error());
            Assert.Equal("no Error", Sensor_Xplorer_Lib.GetErrorMessage);
            Assert.Equal(0, Sensor_Xplorer_Lib.GetErrorNumber);
        }

        [Fact]
        public void Library_information_names_version_remark_and_support()
        {
            Assert.StartsWith("Version: ", Sensor_Xplorer_Lib.GetLibraryVersion);
            Assert.NotEmpty(Sensor_Xplorer_Lib.Remark);
            Assert.Contains("@", Sensor_Xplorer_Lib.Get_Support);
        }
    }
}
