// Stand-in for the Android device (the exe): runs the device with the app on this console. Each screen is printed
// to standard output; each line typed on standard input is a command (see Screen.cs); "quit" or the end of input
// stops the app.
using System;

namespace AndroidDevice
{
    static class Program
    {
        static void Main(string[] args)
        {
            var command = Runner.Start(args, Console.Write);
            Console.Write("> ");
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                command(line);
                Console.Write("> ");
            }
            command("quit");
        }
    }
}
