// Stand-in for the ASCOM Platform's IFocuserV2 (ASCOM.DeviceInterfaces, not served here): the
// interface through which client applications call a focuser driver.
using System.Collections;

namespace ASCOM.DeviceInterface
{
    public interface IFocuserV2
    {
        void SetupDialog();
        ArrayList SupportedActions { get; }
        string Action(string actionName, string actionParameters);
        void CommandBlind(string command, bool raw);
        bool CommandBool(string command, bool raw);
        string CommandString(string command, bool raw);
        void Dispose();
        bool Connected { get; set; }
        string Description { get; }
        string DriverInfo { get; }
        string DriverVersion { get; }
        short InterfaceVersion { get; }
        bool Absolute { get; }
        void Halt();
        bool IsMoving { get; }
        bool Link { get; set; }
        int MaxIncrement { get; }
        int MaxStep { get; }
        void Move(int Position);
        string Name { get; }
        int Position { get; }
        double StepSize { get; }
        bool TempComp { get; set; }
        bool TempCompAvailable { get; }
        double Temperature { get; }
    }
}
