using System;
using System.Diagnostics;
using System.Threading;
using CalsaZa;

namespace CalsaZa.Tests
{
    /// <summary>
    /// Each test starts as a fresh program does, with no device selected and the stand-in board
    /// plugged in with its default inputs, and ends disconnected.
    /// </summary>
    public abstract class BoardTest : IDisposable
    {
        static readonly string[] Standin_Variables = { "FT260_STANDIN_BOARDS", "FT260_STANDIN_ADC_MV", "FT260_STANDIN_INPUTS" };

        protected BoardTest()
        {
            Reset_Standin();
            // The facade keeps its selected device for the whole process; a test that needs the
            // state before the first connect clears it as a fresh start would have it.
            typeof(Sensor_Xplorer_Lib).Assembly.GetType("PrilaTix.Init_USB_SelectDevice")
                .GetProperty("Set_Connected_Device").SetValue(null, "");
        }

        public void Dispose()
        {
            Reset_Standin();
            if (Sensor_Xplorer_Lib.Get_Connection_Status)
            {
                Sensor_Xplorer_Lib.DisconnectUSBDongle();
            }
        }

        static void Reset_Standin()
        {
            foreach (string name in Standin_Variables)
            {
                Environment.SetEnvironmentVariable(name, null);
            }
        }

        /// <summary>
        /// Waits for a state that the library's 10 ms poll of the board sets.
        /// </summary>
        protected static bool Becomes(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 2000)
            {
                Thread.Sleep(5);
            }
            return condition();
        }
    }
}
