// Example: prints the type, header info and notes of the saved file named on the command line;
// with a second argument it first sets the notes to it.
using System;
using TALTANOR.Common;

namespace CommonExample
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            DortatroFile file = new DortatroFile(args[0]);
            if (args.Length > 1)
            {
                file.SetAdditionalInfo(args[1]);
            }
            Console.WriteLine("Type: " + file.Type + ", header info: " + file.ContainsHeaderInfo);
            IHeaderInfo header = file.GetHeaderInfo();
            if (header != null)
            {
                Console.WriteLine("Year: " + header.Year + ", make: " + header.Make + ", sensor: " + header.TestSensor + ", condition: " + header.TestConditionResult);
            }
            Console.WriteLine("Notes: " + file.GetAdditionalInfo());
        }
    }
}
