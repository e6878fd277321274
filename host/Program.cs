// Starts the game as the Unity player would and reads a player's commands, one a line:
//   click <object name> | type <object name> <text> | set <object name> <value> | wait <seconds> | screen | quit
// After each command it runs frames and prints the screen as text.
using System;
using System.Globalization;

public static class Program
{
    /// <summary>
    /// Boots the game, prints the first screen, then handles one command per input line until the
    /// input ends or "quit" is read. Every path out of the loop calls Play.Quit and returns 0.
    /// </summary>
    public static int Main(string[] args)
    {
        // Null leaves Application.persistentDataPath unchanged, because Play.Start only sets it
        // when the path is non-null.
        Play.Start(null);
        Console.WriteLine(Play.Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // The command is the text before the first space, and the argument is the trimmed
            // rest. For example, "click  Deal" gives "click" and "Deal". An empty line gives an
            // empty command, which reaches the help text.
            string command = line.Split(' ')[0];
            string argument = line.Length > command.Length ? line.Substring(command.Length + 1).Trim() : "";
            if (command == "quit")
                break;
            if (command == "click")
            {
                // An exception from the click is logged instead of ending the loop, and the
                // half-second wait still runs.
                try
                {
                    if (!Play.Click(argument))
                        Console.WriteLine("(nothing to click: " + argument + ")");
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
                Play.Wait(0.5f);
            }
            else if (command == "type" || command == "set")
            {
                // For type and set, the first word is the object name and the rest is the value.
                // "type Name hello world" therefore types "hello world", and an object name with a
                // space cannot be reached this way.
                string name = argument.Split(' ')[0];
                string value = argument.Substring(name.Length).Trim();
                float number = 0f;
                // Set parses with the invariant culture, so "0.5" works whatever the machine's
                // locale is. Type ignores the parsed number.
                if (command == "set" && !float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                    Console.WriteLine("(not a number: " + value + ")");
                else if (!(command == "type" ? Play.Type(name, value) : Play.Set(name, number)))
                    Console.WriteLine("(nothing to " + command + ": " + name + ")");
                Play.Wait(0.5f);
            }
            else if (command == "wait")
            {
                // A bad number prints a message, skips the wait, and still prints the screen
                // afterwards.
                if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    Play.Wait(seconds);
                else
                    Console.WriteLine("(not a number: " + argument + ")");
            }
            else if (command != "screen")
            {
                // Unknown commands skip the screen print through continue, while "screen" falls
                // through to it.
                Console.WriteLine("commands: click <name>, type <name> <text>, set <name> <value>, wait <seconds>, screen, quit");
                continue;
            }
            Console.WriteLine(Play.Screen());
        }
        Play.Quit();
        return 0;
    }
}
