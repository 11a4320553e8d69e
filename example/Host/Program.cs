/*
 * Starts the game through Driver, then reads standard input line by line, echoes each command
 * after "> " and hands it to Do. Do splits off the command word and maps it to a Driver call, and
 * Main prints whatever message comes back. Driver.Start must finish before the first command,
 * because every command steps the already loaded scene. An exception thrown by one command is
 * printed and the loop goes on, so one bad line does not end a scripted session.
 */
using System;
using System.Globalization;

// The host: starts the game and plays the commands read from standard input, one a line.
public static class HostProgram
{
    const string Help = "commands: click <path> | enter <path> | drag <from> <to> | swipe x1 y1 x2 y2 seconds | key <KeyCode> [seconds] | wait <seconds> | print | quit";

    public static int Main(string[] args)
    {
        bool practice = false, phone = false;
        string data = null;
        // An unknown flag, or "--data" as the last argument with no folder after it, prints the
        // usage and exits with code 2; "--data" takes the next argument by pre-incrementing i.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--practice") practice = true;
            else if (args[i] == "--phone") phone = true;
            else if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else { Console.WriteLine("usage: Host [--practice] [--phone] [--data <folder>]"); return 2; }
        }
        Driver.Start(practice, phone, data);
        Console.WriteLine(Help);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with "#" are skipped before the echo, so an input
            // script can hold comments that leave no trace in the output.
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // The echo comes first, so the transcript also shows "quit".
            if (line == "quit") break;
            // A bad number in N throws FormatException, and a failure inside the game throws too;
            // both are printed as "error: ..." and reading continues.
            try
            {
                string msg = Do(line);
                if (msg != null) Console.WriteLine(msg);
            }
            catch (Exception e) { Console.WriteLine("error: " + e); }
        }
        return 0;
    }

    static string Do(string line)
    {
        int sp = line.IndexOf(' ');
        // Only the first space splits, so "click grid1/row 3/ad" gives cmd "click" and arg
        // "grid1/row 3/ad" whole; the word array a is used only by commands that take separate
        // values.
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (cmd)
        {
            case "click": return Driver.Click(arg);
            case "enter": return Driver.Enter(arg);
            case "drag":
                // paths may hold spaces ("row 3"): the two paths are split at " to " or, failing that, at the middle space
                int k = arg.IndexOf(" to ");
                if (k < 0 && a.Length == 2) return Driver.Drag(a[0], a[1]);
                // With " to " found at k, "a/b to c" gives "a/b" and "c", because k + 4 skips the
                // separator.
                return k < 0 ? "drag <from> to <to>" : Driver.Drag(arg.Substring(0, k), arg.Substring(k + 4));
            case "swipe":
                if (a.Length != 5) return "swipe x1 y1 x2 y2 seconds";
                Driver.Swipe(N(a[0]), N(a[1]), N(a[2]), N(a[3]), N(a[4]));
                return null;
            case "key": return a.Length == 0 ? "key <KeyCode> [seconds]" : Driver.Key(a[0], a.Length > 1 ? N(a[1]) : 0);
            // A bare "wait" runs one second.
            case "wait": Driver.Run(a.Length > 0 ? N(a[0]) : 1); return null;
            // TrimEnd drops Print's final newline, so Main's WriteLine adds no blank line.
            case "print": return Driver.Print().TrimEnd();
            // Any unknown command answers with the help text.
            default: return Help;
        }
    }

    /// <summary>
    /// Numbers are parsed with the invariant culture, so "0.5" reads the same under any locale.
    /// </summary>
    static float N(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
