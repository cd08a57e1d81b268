// The stand-in phone as a console program: starts the app's launcher activity, then reads one
// command a line from standard input and prints the screen after each (see README.md).
using System;

namespace Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Phone phone;
            try { phone = new Phone(Options.Parse(args)); }
            catch (Exception e) when (e is ArgumentException || e is System.IO.FileNotFoundException)
            {
                Console.Error.WriteLine("device: " + e.Message);
                return 2;
            }
            Console.WriteLine(phone.Run("launch"));
            string line;
            while (!phone.Ended && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.WriteLine(phone.Run(line));
            }
            if (!phone.Ended) phone.Run("quit");
            return 0;
        }
    }
}
