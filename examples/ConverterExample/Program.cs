// Example: converts the LCM recording named on the command line and writes the scanner movie
// beside it, with the extension .SCM.
using System;
using System.IO;
using AlmeVel.Converter;

namespace ConverterExample
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            ILcmFileConverter converter = new LcmFileConverter();
            MemoryStream movie = converter.ConvertLcmFileToScmMemoryStream(args[0]);
            string output = Path.ChangeExtension(args[0], ".SCM");
            File.WriteAllBytes(output, movie.ToArray());
            Console.WriteLine("Wrote " + movie.Length + " bytes to " + output);
        }
    }
}
