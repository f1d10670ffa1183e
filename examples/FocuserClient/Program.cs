/*
 * Each argument is one command, and its first space-separated word picks what to call: a property
 * or method on the driver through IFocuserV2, or the driver's static registration methods. Any
 * exception is printed by type and message, so the arguments after a failed command still run.
 * After every command, the board calls that command added are printed. The board's call list is
 * static and shared with the driver, so the count taken before each command marks where its own
 * calls begin.
 */
using System;
using System.Diagnostics;
using ASCOM.DeviceInterface;
using ASCOM.FcusbCombo;

namespace FocuserClient
{
    // Does a client application's part: creates the driver and makes one call per command-line
    // argument, printing what came back and the calls the simulated board recorded for it.
    class Program
    {
        static void Main(string[] args)
        {
            // One driver instance serves every argument, so a "connect" argument leaves it
            // connected for the arguments that follow, as in "connect" "move 100" "position".
            IFocuserV2 focuser = new Focuser();
            foreach (string arg in args)
            {
                // An argument holding a space must be quoted in the shell. "move" also reads
                // words[1], so a bare "move" gives IndexOutOfRangeException, which is caught and
                // printed below.
                string[] words = arg.Split(' ');
                // Calls grows across commands and is not cleared here, so this length is where the
                // current command's calls will start.
                int calls = FCUSB_DLL.FCUSB.Calls.Count;
                Console.WriteLine("> " + arg);
                try
                {
                    switch (words[0])
                    {
                        // Registration goes through static methods that take the type, so it needs
                        // neither the instance nor a connection.
                        case "register": Focuser.RegisterASCOM(typeof(Focuser)); break;
                        case "unregister": Focuser.UnregisterASCOM(typeof(Focuser)); break;
                        case "setup": focuser.SetupDialog(); break;
                        case "connect": focuser.Connected = true; Console.WriteLine("Connected: " + focuser.Connected); break;
                        case "disconnect": focuser.Connected = false; Console.WriteLine("Connected: " + focuser.Connected); break;
                        case "move":
                            // The tests expect a move of n steps to take at least n ms before Move
                            // returns, so this figure shows how long the move ran.
                            Stopwatch watch = Stopwatch.StartNew();
                            focuser.Move(int.Parse(words[1]));
                            Console.WriteLine("Move took " + watch.ElapsedMilliseconds + " ms");
                            break;
                        case "halt": focuser.Halt(); break;
                        case "position": Console.WriteLine("Position: " + focuser.Position); break;
                        case "info":
                            Console.WriteLine("Name: " + focuser.Name);
                            Console.WriteLine("Description: " + focuser.Description);
                            Console.WriteLine("DriverInfo: " + focuser.DriverInfo);
                            Console.WriteLine("DriverVersion: " + focuser.DriverVersion);
                            Console.WriteLine("InterfaceVersion: " + focuser.InterfaceVersion);
                            Console.WriteLine("Absolute: " + focuser.Absolute);
                            Console.WriteLine("IsMoving: " + focuser.IsMoving);
                            Console.WriteLine("MaxStep: " + focuser.MaxStep);
                            Console.WriteLine("MaxIncrement: " + focuser.MaxIncrement);
                            Console.WriteLine("TempComp: " + focuser.TempComp);
                            Console.WriteLine("TempCompAvailable: " + focuser.TempCompAvailable);
                            break;
                        default: Console.WriteLine("Unknown command: " + arg); break;
                    }
                }
                catch (Exception e)
                {
                    // Catching every exception keeps a failed command from ending the run;
                    // connecting while the board is unplugged, for example, prints a
                    // DriverException.
                    Console.WriteLine(e.GetType().FullName + ": " + e.Message);
                }
                // GetRange takes only the entries added during this command; with 3 entries before
                // it and 9 after, it returns indices 3 to 8.
                Console.WriteLine("Board calls: " + string.Join(", ", FCUSB_DLL.FCUSB.Calls.GetRange(calls, FCUSB_DLL.FCUSB.Calls.Count - calls)));
            }
        }
    }
}
