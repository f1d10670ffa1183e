/*
 * Lets the user view and change the driver's saved settings. The constructor fills the controls
 * from the Profile under Focuser.driverID, and OK writes the values back. Cancel has no handler,
 * so it writes nothing.
 */
using System;
using System.Windows.Forms;
using ASCOM.Utilities;

namespace ASCOM.FcusbCombo
{
    public partial class SetupDialogForm : Form
    {
        public SetupDialogForm()
        {
            InitializeComponent();
            // Shows the values getProfile reads, with the same defaults.
            using (Profile p = new Profile())
            {
                p.DeviceType = "Focuser";
                // The items are the enum values themselves, so the stored integer can be cast to
                // select one, and the selection can be cast back to an integer when saving.
                foreach (FCUSB_DLL.FCUSB.PWMStates state in Enum.GetValues(typeof(FCUSB_DLL.FCUSB.PWMStates)))
                {
                    comboPWM.Items.Add(state);
                }
                // The stored number is cast to the enum, so "3" selects Freq16X.
                comboPWM.SelectedItem = (FCUSB_DLL.FCUSB.PWMStates)int.Parse(p.GetValue(Focuser.driverID, "PWMFreq", string.Empty, "3"));
                chkLED.Checked = p.GetValue(Focuser.driverID, "LEDEnabled", string.Empty, "1") == "1";
                chkReversed.Checked = p.GetValue(Focuser.driverID, "Reversed", string.Empty, "0") == "1";
                chkRelative.Checked = p.GetValue(Focuser.driverID, "Relative", string.Empty, "1") == "1";
                // numSpeed only accepts 1 to 255, so a stored Speed outside that range makes this
                // setter throw ArgumentOutOfRangeException.
                numSpeed.Value = int.Parse(p.GetValue(Focuser.driverID, "Speed", string.Empty, "255"));
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Saved in the forms getProfile reads; the board gets them on the next connect.
            using (Profile p = new Profile())
            {
                p.DeviceType = "Focuser";
                // Values are saved as "0" to "3" and as "1"/"0" flags, the same forms the
                // constructor reads. The stored Position is not written, so it keeps its value.
                p.WriteValue(Focuser.driverID, "PWMFreq", ((int)comboPWM.SelectedItem).ToString());
                p.WriteValue(Focuser.driverID, "LEDEnabled", chkLED.Checked ? "1" : "0");
                p.WriteValue(Focuser.driverID, "Reversed", chkReversed.Checked ? "1" : "0");
                p.WriteValue(Focuser.driverID, "Relative", chkRelative.Checked ? "1" : "0");
                p.WriteValue(Focuser.driverID, "Speed", ((int)numSpeed.Value).ToString());
            }
        }
    }
}
