using System;

/// <summary>
/// The program's start: `dotnet run --project example [-- --debug] [--data DIR]`, then one command a
/// line on standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        bool debug = Array.IndexOf(args, "--debug") >= 0;
        int data = Array.IndexOf(args, "--data");
        GameHost.Start(data >= 0 ? args[data + 1] : "data", debug);
        Console.WriteLine("Commands: click PATH, enter PATH [OTHER], exit PATH [OTHER], hit PATH SPEED [OTHER], key KEY, wait SECONDS, show, inspect PATH, menu PATH COMMAND, event PATH METHOD, quit");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.Write(GameHost.Run(line) is var output && output.Length > 0 ? output.TrimEnd() + "\n" : "");
        }
    }
}
