// Stand-in for the outside programs that the parts start. It appends one line to
// "<its own file name>.args" beside itself: the arguments it was started with, each in quotes.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace RecordArgs
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string record = Assembly.GetEntryAssembly().Location + ".args";
            File.AppendAllText(record, string.Join(" ", args.Select(a => "\"" + a + "\"")) + Environment.NewLine);
        }
    }
}
