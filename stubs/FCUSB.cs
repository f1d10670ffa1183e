// Stand-in for the FCUSB focuser control board's DLL (FCUSB_DLL.FCUSB), a device that is not here.
// It simulates one board: whether it is open, the LED colour and on/off, the motor's direction,
// speed and PWM frequency. The board is unplugged while the environment variable FCUSB_UNPLUGGED
// is set. Each call is recorded with its argument in Calls.
using System;
using System.Collections.Generic;

namespace FCUSB_DLL
{
    public static class FCUSB
    {
        public enum PWMStates { Freq2X = 0, Freq4X = 1, Freq8X = 2, Freq16X = 3 }

        public static readonly List<string> Calls = new List<string>();
        public static bool IsOpen { get; private set; }
        public static bool LedOn { get; private set; }
        public static bool LedGreen { get; private set; }
        // 1 forward, -1 reverse, 0 off
        public static int Direction { get; private set; }
        public static byte Speed { get; private set; }
        public static int Pwm { get; private set; }

        private static void Record(string call)
        {
            lock (Calls) { Calls.Add(call); }
        }

        public static bool Open()
        {
            Record("Open");
            IsOpen = Environment.GetEnvironmentVariable("FCUSB_UNPLUGGED") == null;
            return IsOpen;
        }

        public static void Close() { Record("Close"); IsOpen = false; }

        public static bool FocuserOff()
        {
            Record("FocuserOff");
            if (IsOpen) { Direction = 0; }
            return IsOpen;
        }

        public static void FocuserForward() { Record("FocuserForward"); Direction = 1; }
        public static void FocuserReverse() { Record("FocuserReverse"); Direction = -1; }
        public static void FocuserSpeed(byte speed) { Record("FocuserSpeed(" + speed + ")"); Speed = speed; }
        public static void PWMFreq(int freq) { Record("PWMFreq(" + freq + ")"); Pwm = freq; }
        public static void LEDRed() { Record("LEDRed"); LedGreen = false; }
        public static void LEDGreen() { Record("LEDGreen"); LedGreen = true; }
        public static void LEDOn() { Record("LEDOn"); LedOn = true; }
        public static void LEDOff() { Record("LEDOff"); LedOn = false; }

        // The out value is 0 when the LED is off, 1 when red and 2 when green.
        public static bool LEDStatus(out int status)
        {
            Record("LEDStatus");
            status = !LedOn ? 0 : LedGreen ? 2 : 1;
            return IsOpen;
        }
    }
}
