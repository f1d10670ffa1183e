/*
 * xUnit tests that drive the Focuser through IFocuserV2 against the simulated board and the
 * per-user Profile store under Id. The constructor runs before each test: it plugs the board back
 * in, closes it and empties its call log. Most tests write all six profile values before creating
 * the driver, then compare the board's call log with the exact sequence they expect.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using FCUSB_DLL;
using Xunit;

// The driver's and the board's state are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ASCOM.FcusbCombo.Tests
{
    public class FocuserTests
    {
        const string Id = "ASCOM.FcusbCombo.Focuser";
        readonly Profile profile = new Profile { DeviceType = "Focuser" };

        public FocuserTests()
        {
            // Setting the variable to null removes it, so Open succeeds again after a test that
            // unplugged the board.
            Environment.SetEnvironmentVariable("FCUSB_UNPLUGGED", null);
            FCUSB.Close();
            FCUSB.Calls.Clear();
        }

        /// <summary>
        /// Names and Defaults line up by index. SetProfile writes only the first values.Length
        /// names and leaves the rest as they were.
        /// </summary>
        static readonly string[] Names = { "PWMFreq", "LEDEnabled", "Reversed", "Relative", "Speed", "Position" };
        static readonly string[] Defaults = { "3", "1", "0", "1", "255", "50000" };

        void SetProfile(params string[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                profile.WriteValue(Id, Names[i], values[i]);
            }
        }

        string[] Values()
        {
            return Array.ConvertAll(Names, Get);
        }

        string Get(string name)
        {
            // A null default makes a missing value come back as null, which the unregister check
            // relies on.
            return profile.GetValue(Id, name, string.Empty, null);
        }

        // The board calls, without the LEDStatus polls that test the connection.
        static List<string> BoardCalls()
        {
            // LEDStatus polls are dropped, so the expected sequences list only the calls that
            // change the board.
            return FCUSB.Calls.FindAll(c => c != "LEDStatus");
        }

        IFocuserV2 Connect()
        {
            IFocuserV2 focuser = new Focuser();
            focuser.Connected = true;
            // The log is cleared after connecting, so BoardCalls shows only the calls made by the
            // steps that follow.
            FCUSB.Calls.Clear();
            return focuser;
        }

        static long TimedMove(IFocuserV2 focuser, int position)
        {
            Stopwatch watch = Stopwatch.StartNew();
            focuser.Move(position);
            return watch.ElapsedMilliseconds;
        }

        [Fact]
        public void RegisterWritesTheDescriptionAndUnregisterRemovesIt()
        {
            Focuser.RegisterASCOM(typeof(Focuser));
            // The description is stored as the key's default value, which is read with an empty
            // name.
            Assert.Equal("FCUSB Combination Focuser Driver", Get(""));
            Focuser.UnregisterASCOM(typeof(Focuser));
            Assert.Null(Get(""));
        }

        [Fact]
        public void OneBadValueResetsAllSix()
        {
            // A speed of "300" is above 255. The test expects all six values, including the valid
            // ones and Position "1234", to be reset to Defaults. With Relative back at "1",
            // Absolute is false.
            SetProfile("1", "0", "1", "0", "300", "1234");
            IFocuserV2 focuser = new Focuser();
            Assert.Equal(Defaults, Values());
            Assert.False(focuser.Absolute);
        }

        [Fact]
        public void ConnectSendsTheSettingsAndAnUnpluggedBoardThrows()
        {
            SetProfile("2", "1", "0", "1", "200", "50000");
            IFocuserV2 focuser = new Focuser();
            focuser.Connected = true;
            Assert.True(focuser.Link);
            // The expected connect sequence is: open the board, stop the motor, send speed and
            // PWM, set the LED red, then switch it on because LEDEnabled is "1".
            Assert.Equal(new[] { "Open", "FocuserOff", "FocuserSpeed(200)", "PWMFreq(2)", "LEDRed", "LEDOn" }, BoardCalls());

            focuser.Link = false;
            Assert.False(focuser.Connected);
            Assert.Equal("Close", FCUSB.Calls.FindLast(c => c != "LEDStatus"));
            Environment.SetEnvironmentVariable("FCUSB_UNPLUGGED", "1");
            // With the variable set, Open returns false, and connecting is expected to throw
            // exactly this message.
            DriverException e = Assert.Throws<DriverException>(() => focuser.Connected = true);
            Assert.Equal("FCUSB not connected", e.Message);
        }

        [Fact]
        public void RelativeMovesForwardReversedAndZero()
        {
            SetProfile(Defaults);
            IFocuserV2 focuser = Connect();
            // In relative mode, 50 steps move forward for at least 50 ms and -30 steps move in
            // reverse for at least 30 ms. Each move is bracketed by LEDGreen and then FocuserOff,
            // LEDRed.
            Assert.True(TimedMove(focuser, 50) >= 50);
            Assert.True(TimedMove(focuser, -30) >= 30);
            Assert.Equal(new[] { "LEDGreen", "FocuserForward", "FocuserOff", "LEDRed", "LEDGreen", "FocuserReverse", "FocuserOff", "LEDRed" }, BoardCalls());

            focuser.Connected = false;
            // Reversed "1" flips direction, so Move(20) gives FocuserReverse. Move(0) makes no
            // board calls, and relative moves leave the stored Position at 50000.
            SetProfile("3", "1", "1", "1", "255", "50000");
            focuser = Connect();
            focuser.Move(20);
            focuser.Move(0);
            Assert.Equal(new[] { "LEDGreen", "FocuserReverse", "FocuserOff", "LEDRed" }, BoardCalls());
            Assert.Equal("50000", Get("Position"));
        }

        [Fact]
        public void AbsoluteMoveStoresTheTargetAndPositionNeedsAbsoluteMode()
        {
            SetProfile("3", "1", "0", "0", "255", "50000");
            IFocuserV2 focuser = Connect();
            // In absolute mode, 49960 is 40 below the stored 50000, so the motor runs in reverse
            // for at least 40 ms. Position then reports the target.
            Assert.True(TimedMove(focuser, 49960) >= 40);
            Assert.Equal(new[] { "LEDGreen", "FocuserReverse", "FocuserOff", "LEDRed" }, BoardCalls());
            Assert.Equal(49960, focuser.Position);

            focuser.Connected = false;
            SetProfile(Defaults);
            // In relative mode, Position throws even before any connection.
            Assert.Throws<PropertyNotImplementedException>(() => new Focuser().Position);
        }

        [Fact]
        public void HaltFromAnotherThreadEndsAMoveAndThrowsWhenTheBoardIsClosed()
        {
            SetProfile(Defaults);
            IFocuserV2 focuser = Connect();
            // Halt comes 200 ms later from another thread. A 100000-step move would take at least
            // 100000 ms, so a shorter time shows that Halt ended it. Halt repeats FocuserOff and
            // LEDRed.
            Thread halter = new Thread(() => { Thread.Sleep(200); focuser.Halt(); });
            halter.Start();
            Assert.True(TimedMove(focuser, 100000) < 100000);
            halter.Join();
            Assert.False(focuser.IsMoving);
            Assert.Equal(new[] { "LEDGreen", "FocuserForward", "FocuserOff", "LEDRed", "FocuserOff", "LEDRed" }, BoardCalls());

            focuser.Connected = false;
            Assert.Throws<NotConnectedException>(() => focuser.Halt());
        }

        [Fact]
        public void CommandStringNeedsAConnectionAndIsNotImplemented()
        {
            SetProfile(Defaults);
            IFocuserV2 focuser = new Focuser();
            // The connection check comes before the not-implemented one.
            Assert.Throws<NotConnectedException>(() => focuser.CommandString("X", true));
            focuser.Connected = true;
            Assert.Throws<MethodNotImplementedException>(() => focuser.CommandString("X", true));
        }

        [Fact]
        public void SetupDialogOkSavesTheSettingsForTheNextConnect()
        {
            SetProfile(Defaults);
            using (SetupDialogForm form = new SetupDialogForm())
            {
                // PerformClick only raises Click when the button can be selected, which needs the
                // form to be visible. Controls are then found by the Name values set in the
                // designer.
                form.Show();
                ((ComboBox)form.Controls["comboPWM"]).SelectedItem = FCUSB.PWMStates.Freq4X;
                ((CheckBox)form.Controls["chkLED"]).Checked = false;
                ((CheckBox)form.Controls["chkReversed"]).Checked = true;
                ((CheckBox)form.Controls["chkRelative"]).Checked = false;
                ((NumericUpDown)form.Controls["numSpeed"]).Value = 100;
                ((Button)form.Controls["cmdOK"]).PerformClick();
            }
            // Freq4X is saved as "1", the unchecked boxes as "0", and Position stays "50000".
            Assert.Equal(new[] { "1", "0", "1", "0", "100", "50000" }, Values());
            IFocuserV2 focuser = new Focuser();
            focuser.Connected = true;
            // With LEDEnabled "0", connecting sends LEDOff instead of LEDRed and LEDOn. With
            // Relative "0", Absolute is true.
            Assert.Equal(new[] { "Open", "FocuserOff", "FocuserSpeed(100)", "PWMFreq(1)", "LEDOff" }, BoardCalls());
            Assert.True(focuser.Absolute);
        }
    }
}
