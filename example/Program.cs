// Starts the game at the Splash scene and reads one command a line from standard input.
using System;

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null) Host.Execute(line);
    }
}
