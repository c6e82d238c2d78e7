// Stand-in for the outside programs that the parts start. It appends one line to
// "<its own file name>.args" beside itself: the arguments it was started with, each in quotes.
// Started as OUSUtility.exe with a reply folder (drive, folder, configuration address), it also
// writes the reply OusInfo reads there, as the subscription service would: always refusing.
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
            if (Path.GetFileName(record) == "OUSUtility.exe.args" && args.Length == 3)
            {
                Directory.CreateDirectory(args[1]);
                File.WriteAllText(Path.Combine(args[1], "OUSInfo.xml"), "<OusInfo><HasNewBundle>false</HasNewBundle><Status>Message</Status>" +
                    "<ServerMessage>No subscription update is available for this device.</ServerMessage></OusInfo>");
            }
        }
    }
}
