/*
 * An ASCOM focuser driver exposed to COM that runs a focuser motor through FCUSB_DLL.FCUSB calls
 * and keeps its settings in the ASCOM profile store. The constructor, and each successful connect,
 * loads and checks those settings through getProfile. Move turns a requested move into motor run
 * time, starts the motor, and spins until a timer's Elapsed handler or Halt clears the shared
 * moving flag, then stops the motor. In absolute mode the last target is saved as the profile's
 * Position value, which Move and Position both read back. Connection state is never stored; it is
 * tested by querying the board's LED status.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Reflection;

using ASCOM;
using ASCOM.DeviceInterface;
using ASCOM.Utilities;
using ASCOM.Attributes;
using System.Timers;
using System.Windows.Forms;


namespace ASCOM.FcusbCombo
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("cf52cab5-cac4-49c3-af7f-c139e65eae7d")]
    public class Focuser : IFocuserV2
    {
        /// <summary>
        /// MAXSTEP is returned by both MaxStep and MaxIncrement and is the upper limit for a stored
        /// position. DEF_POSITION is the position used when none is stored or the stored settings
        /// are reset.
        /// </summary>
        private enum Constants { MAXSTEP = 100000, DEF_POSITION = 50000 };

        internal static string driverID = "ASCOM.FcusbCombo.Focuser";

        private static string driverDescription = "FCUSB Combination Focuser Driver";
        private static string driverName = "FCUSB Combination Focuser";
        private static string driverDriverInfo = "ASCOM Combination Relative/Absolute Focuser Driver for Shoestring Astronomy FCUSB Focuser Interface";

        // internal variables
        static bool ledEnabled = true;
        static bool motorReversed = false;
        static int motorSpeed = 255;
        /// <summary>
        /// Volatile because OnTimedEvent clears this on a timer thread while Move busy-waits on it
        /// in another thread, so the loop must see the change.
        /// </summary>
        static volatile bool focuserMoving = false;
        /// <summary>
        /// Unlike the other settings, this is a per-instance field, not static.
        /// </summary>
        private FCUSB_DLL.FCUSB.PWMStates PWMState = FCUSB_DLL.FCUSB.PWMStates.Freq16X;
        static bool relativeFocuser = true;
        static int focuserPosition = (int)Constants.DEF_POSITION;

        //
        // Constructor - Must be public for COM registration!
        //
        public Focuser()
        {
            getProfile();
        }
        /// <summary>
        /// Each setting is read with a default for when it is absent. Flags must be exactly 0 or 1,
        /// speed 1..255 and position 1..MAXSTEP. Any out-of-range or non-numeric value rewrites all
        /// six settings to defaults, not only the bad one. For example, a stored Speed of "300"
        /// also resets a valid Reversed of 1 back to 0.
        /// </summary>
        private void getProfile()
        {
            // check if the driver is in the registry
            //  if so then error check values
            // if any errors or not in the registry then make the registry and set default
            bool invalid = false;
            int flag;
            Profile p = new Profile();
            p.DeviceType = "Focuser";

            try
            {
                // Casting an int to an enum succeeds for any value, so IsDefined is what rejects
                // unknown PWM codes.
                PWMState = (FCUSB_DLL.FCUSB.PWMStates)int.Parse(p.GetValue(driverID, "PWMFreq", string.Empty, "3"));
                if (!Enum.IsDefined(typeof(FCUSB_DLL.FCUSB.PWMStates), PWMState))
                {
                    invalid = true;
                }

                flag = int.Parse(p.GetValue(driverID, "LEDEnabled", string.Empty, "1"));
                if (flag == 0) { ledEnabled = false; }
                else if (flag == 1) { ledEnabled = true; }
                else { invalid = true; }
                flag = int.Parse(p.GetValue(driverID, "Reversed", string.Empty, "0"));
                if (flag == 0) { motorReversed = false; }
                else if (flag == 1) { motorReversed = true; }
                else { invalid = true; }
                flag = int.Parse(p.GetValue(driverID, "Relative", string.Empty, "1"));
                if (flag == 0) { relativeFocuser = false; }
                else if (flag == 1) { relativeFocuser = true; }
                else { invalid = true; }

                motorSpeed = int.Parse(p.GetValue(driverID, "Speed", string.Empty, Convert.ToString(255)));
                if (motorSpeed <= 0) { invalid = true; }
                else if (motorSpeed > 255) { invalid = true; }
                focuserPosition = int.Parse(p.GetValue(driverID, "Position", string.Empty, Convert.ToString((int)(Constants.DEF_POSITION))));
                if (focuserPosition <= 0) { invalid = true; }
                else if (focuserPosition > (int)Constants.MAXSTEP) { invalid = true; }
            }
            catch (FormatException)
            {
                invalid = true;
            }
            // Values assigned before the bad one was found are overwritten here too, so the fields
            // match what is written to the profile.
            if (invalid)
            {
                p.WriteValue(driverID, "PWMFreq", "3");
                PWMState = FCUSB_DLL.FCUSB.PWMStates.Freq16X;
                p.WriteValue(driverID, "LEDEnabled", "1");
                ledEnabled = true;
                p.WriteValue(driverID, "Reversed", "0");
                motorReversed = false;
                p.WriteValue(driverID, "Relative", "1");
                relativeFocuser = true;
                p.WriteValue(driverID, "Speed", Convert.ToString(255));
                motorSpeed = 255;
                p.WriteValue(driverID, "Position", Convert.ToString((int)(Constants.DEF_POSITION)));
                focuserPosition = (int)Constants.DEF_POSITION;
            }
            p.Dispose();
        }

        #region ASCOM Registration

        /// <summary>
        /// Adds or removes the driverID entry under the Focuser device type in the ASCOM profile.
        /// </summary>
        private static void RegUnregASCOM(bool bRegister)
        {
            using (Profile p = new Profile())
            {
                p.DeviceType = "Focuser";
                if (bRegister)
                {
                    p.Register(driverID, driverDescription);
                }
                else
                {
                    p.Unregister(driverID);
                }
            }
        }

        /// <summary>
        /// Run by COM registration of the assembly, so the driver appears in the ASCOM profile
        /// without a separate step.
        /// </summary>
        [ComRegisterFunction]
        public static void RegisterASCOM(Type t)
        {
            RegUnregASCOM(true);
        }

        [ComUnregisterFunction]
        public static void UnregisterASCOM(Type t)
        {
            RegUnregASCOM(false);
        }

        #endregion

        /// <summary>
        /// Refuses while the board answers. Otherwise OK persists the application settings, and any
        /// other result reloads them to discard edits.
        /// </summary>
        public void SetupDialog()
        {
            // don't allow setup if connected
            if (IsConnected)
            {
                MessageBox.Show("Already connected.  Disconnect before accessing Setup");
                return;
            }
            using (SetupDialogForm F = new SetupDialogForm())
            {
                DialogResult result = F.ShowDialog();
                if (result == DialogResult.OK)
                {
                    Properties.Settings.Default.Save();
                }
                else
                {
                    Properties.Settings.Default.Reload();
                }
            }
        }

        public ArrayList SupportedActions
        {
            get { return new ArrayList(); }
        }

        public string Action(string actionName, string actionParameters)
        {
            throw new ASCOM.MethodNotImplementedException("Action");
        }

        /// <summary>
        /// When connected, the caller sees the MethodNotImplementedException raised inside
        /// CommandString.
        /// </summary>
        public void CommandBlind(string command, bool raw)
        {
            CheckConnected("CommandBlind");
            this.CommandString(command, raw);
            throw new ASCOM.MethodNotImplementedException("CommandBlind");
        }

        public bool CommandBool(string command, bool raw)
        {
            CheckConnected("CommandBool");
            this.CommandString(command, raw);
            throw new ASCOM.MethodNotImplementedException("CommandBool");
        }

        public string CommandString(string command, bool raw)
        {
            CheckConnected("CommandString");
            throw new ASCOM.MethodNotImplementedException("CommandString");
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// No connection flag is kept; the getter asks the hardware each time, and setting the
        /// current state does nothing.
        /// </summary>
        public bool Connected
        {
            get
            {
                return IsConnected;
            }
            set
            {
                bool openFailed = false;
                if (value == IsConnected)
                    return;
                if (value)
                {
                    // After Open, the profile is reloaded so edits made in setup take effect. The
                    // motor is stopped before speed, PWM frequency and LED are applied.
                    if (FCUSB_DLL.FCUSB.Open())
                    {
                        getProfile();
                        FCUSB_DLL.FCUSB.FocuserOff();
                        // getProfile keeps motorSpeed within 1..255, so the byte cast keeps its
                        // value.
                        FCUSB_DLL.FCUSB.FocuserSpeed((byte)motorSpeed);
                        FCUSB_DLL.FCUSB.PWMFreq((int)PWMState);
                        if (ledEnabled) { FCUSB_DLL.FCUSB.LEDRed(); FCUSB_DLL.FCUSB.LEDOn(); }
                        else { FCUSB_DLL.FCUSB.LEDOff(); }
                    }
                    else
                    {
                        openFailed = true;
                    }
                }
                else
                {
                    FCUSB_DLL.FCUSB.Close();
                }
                // The exception is raised after the branch, so a failed open leaves nothing else
                // changed.
                if (openFailed) { throw new ASCOM.DriverException("FCUSB not connected"); }
            }
        }

        public string Description
        {
            get
            {
                return driverDescription;
            }
        }

        public string DriverInfo
        {
            get
            {
                return driverDriverInfo;
            }
        }

        public string DriverVersion
        {
            get
            {
                Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                string driverVersion = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", version.Major, version.Minor);
                return driverVersion;
            }
        }

        public short InterfaceVersion
        {
            // set by the driver wizard
            get { return 2; }
        }

        /// <summary>
        /// The boolean result of LEDStatus is taken as the connection state, and the LED value it
        /// outputs is discarded.
        /// </summary>
        private bool IsConnected
        {
            get
            {
                int temp;
                // physical test of FCUSB Control Board
                return FCUSB_DLL.FCUSB.LEDStatus(out temp);
            }
        }

        private void CheckConnected(string message)
        {
            if (!IsConnected)
                throw new NotConnectedException(message);
        }

        public bool Absolute
        {
            get { return !relativeFocuser; }
        }

        /// <summary>
        /// A false return from FocuserOff is treated as a lost connection. Clearing focuserMoving
        /// also ends the busy-wait of a Move running on another thread, which then stops the motor
        /// itself.
        /// </summary>
        public void Halt()
        {
            if (!FCUSB_DLL.FCUSB.FocuserOff())
            {
                throw new ASCOM.NotConnectedException("FCUSB not connected");
            }
            if (ledEnabled) { FCUSB_DLL.FCUSB.LEDRed(); }
            focuserMoving = false;
        }

        public bool IsMoving
        {
            get { return focuserMoving; }
        }

        /// <summary>
        /// Alias of Connected with the same behaviour.
        /// </summary>
        public bool Link
        {
            get
            {
                return this.Connected;
            }
            set
            {
                this.Connected = value;
            }
        }

        public int MaxIncrement
        {
            get { return (int)Constants.MAXSTEP; }
        }

        public int MaxStep
        {
            get { return (int)Constants.MAXSTEP; }
        }

        /// <summary>
        /// Runs on a timer thread when the interval elapses. Clearing the flag is what releases
        /// Move's wait loop.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            focuserMoving = false;
        }

        /// <summary>
        /// In relative mode Position is a signed step count. In absolute mode it is a target, and
        /// the move is the difference from the stored position. For example, stored 50000 and
        /// target 48000 give -2000, which means 2000 ms in reverse.
        /// </summary>
        public void Move(int Position)
        {
            int steps;
            Profile p = new Profile();
            p.DeviceType = "Focuser";

            System.Timers.Timer timerPtr = new System.Timers.Timer();

            if (relativeFocuser)
            {
                steps = Position;
            }
            else
            {
                // The stored profile value stands in for the current position, since only run time
                // is controlled and no position is read from the board.
                steps = Position - int.Parse(p.GetValue(driverID, "Position", string.Empty, Convert.ToString((int)(Constants.DEF_POSITION))));
            }

            // The move is timed, not counted: each step is one millisecond of motor run time. For
            // example, a relative move of -2500 sets a 2500 ms interval and drives the motor in
            // reverse. A zero move returns before the timer starts or the LED or motor are touched.
            if (steps > 0) { timerPtr.Interval = steps; }
            else if (steps < 0) { timerPtr.Interval = -steps; }
            else { timerPtr.Dispose(); p.Dispose(); return; }

            timerPtr.Elapsed += new ElapsedEventHandler(OnTimedEvent);

            // Set before the timer is enabled, so a very short interval cannot clear the flag
            // first and then be overwritten, leaving the loop waiting forever.
            focuserMoving = true;

            if (ledEnabled) { FCUSB_DLL.FCUSB.LEDGreen(); }

            // motorReversed swaps which board call is used for each sign, so positive always means
            // the configured outward direction.
            if (steps > 0)
            {
                if (motorReversed) { FCUSB_DLL.FCUSB.FocuserReverse(); }
                else { FCUSB_DLL.FCUSB.FocuserForward(); }
            }
            else if (steps < 0)
            {
                if (motorReversed) { FCUSB_DLL.FCUSB.FocuserForward(); }
                else { FCUSB_DLL.FCUSB.FocuserReverse(); }
            }

            timerPtr.Enabled = true;

            // Blocks the calling thread and keeps a CPU busy until OnTimedEvent or Halt clears the
            // flag.
            do ; while (focuserMoving);

            // The motor is switched off before the timer is disabled and disposed, so a late
            // Elapsed only clears an already-false flag.
            FCUSB_DLL.FCUSB.FocuserOff();
            timerPtr.Enabled = false;
            timerPtr.Dispose();
            if (ledEnabled) { FCUSB_DLL.FCUSB.LEDRed(); }

            // Only absolute mode records the target, which becomes the starting point for the next
            // absolute Move and the value Position returns.
            if (!relativeFocuser)
            {
                p.WriteValue(driverID, "Position", Position.ToString());
            }
            p.Dispose();
        }

        public string Name
        {
            get
            {
                return driverName;
            }
        }

        public int Position
        {
            get
            {
                // A relative focuser reports no position, so reading it is treated as unsupported.
                if (relativeFocuser) { throw new PropertyNotImplementedException(); }
                using (Profile p = new Profile())
                {
                    p.DeviceType = "Focuser";
                    // Returns the target of the last completed absolute Move, or DEF_POSITION if
                    // none is stored.
                    return int.Parse(p.GetValue(driverID, "Position", string.Empty, Convert.ToString((int)(Constants.DEF_POSITION))));
                }
            }
        }

        public double StepSize
        {
            get { throw new PropertyNotImplementedException("Step Size Unknown"); }
        }

        public bool TempComp
        {
            get
            {
                return false;
            }
            // Setting false is accepted as a no-op, while true throws because temperature
            // compensation is not available.
            set
            {
                if (value)
                    throw new PropertyNotImplementedException();
            }
        }

        public bool TempCompAvailable
        {
            get { return false; }
        }

        public double Temperature
        {
            get { throw new PropertyNotImplementedException(); }
        }
    }
}
