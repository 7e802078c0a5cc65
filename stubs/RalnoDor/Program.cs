// Stand-in for the game client: shows the command line the launcher started it with.
using System;

class Program
{
    static void Main()
    {
        Console.WriteLine(Environment.CommandLine);
        Console.WriteLine("Press Enter to quit.");
        Console.ReadLine();
    }
}
