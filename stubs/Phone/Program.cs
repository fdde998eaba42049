// Stands in for the phone that hosts the app: it does the phone platform's part (main thread, timers, animations,
// dialogs and devices), creates the app and starts it, prints the screen as text each time the app goes quiet and
// takes taps, typing, swipes and the back button as commands from stdin (see Host). Reading stdin to its end quits.
using System;
using System.Text;

namespace Phone
{
    static class Program
    {
        static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            var host = new Host();
            Console.Write(host.Start());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                Console.Write(host.Do(line));
            }
        }
    }
}
