// Stand-in for the Sedona compiler (sedonac.exe), which these machines can't have. It converts an
// application between its binary and its source form, in the stand-in format the device stand-in
// shares: an app.sab is the four ASCII bytes "SAB1" followed by the UTF-8 text of the app.sax
// (<sedonaApp><schema><kit name=".." checksum=".."/>...</schema>...</sedonaApp>).
//
//   sedonac <path>.sab   writes <path>.sax beside it;   sedonac <path>.sax   writes <path>.sab
//
// Every kit of the application must have its checksum in a manifest under ..\manifests\<kit>\ (from
// the working folder, sedona\bin). It prints "Success!" when done, or what is wrong and no "Success!".
// Mono's Process.Start drops the backslashes of the argument ("..\apps\app.sab" arrives as
// "..appsapp.sab"), so a path that names no file is matched against the folders to put them back.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Sedonac
{
    static class Program
    {
        static readonly byte[] Magic = Encoding.ASCII.GetBytes("SAB1");

        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: sedonac <app.sab|app.sax>");
                return 1;
            }
            string input = Resolve(args[0].Replace('\\', Path.DirectorySeparatorChar));
            if (input == null)
            {
                Console.WriteLine("Input file not found: " + args[0]);
                return 1;
            }
            try
            {
                bool toSax = input.EndsWith(".sab", StringComparison.OrdinalIgnoreCase);
                if (!toSax && !input.EndsWith(".sax", StringComparison.OrdinalIgnoreCase))
                    throw new InvalidDataException("Not an application: " + input);
                string text;
                if (toSax)
                {
                    byte[] sab = File.ReadAllBytes(input);
                    if (sab.Length < Magic.Length || !sab.Take(Magic.Length).SequenceEqual(Magic))
                        throw new InvalidDataException("Bad image magic: " + input);
                    text = Encoding.UTF8.GetString(sab, Magic.Length, sab.Length - Magic.Length);
                }
                else
                    text = File.ReadAllText(input, Encoding.UTF8);

                XElement schema = XDocument.Parse(text).Element("sedonaApp")?.Element("schema");
                if (schema == null)
                    throw new InvalidDataException("Missing sedonaApp/schema: " + input);
                foreach (XElement kit in schema.Elements("kit"))
                    CheckKit((string)kit.Attribute("name"), (string)kit.Attribute("checksum"));

                string output = Path.ChangeExtension(input, toSax ? ".sax" : ".sab");
                if (toSax)
                    File.WriteAllText(output, text, new UTF8Encoding(false));
                else
                    File.WriteAllBytes(output, Magic.Concat(Encoding.UTF8.GetBytes(text)).ToArray());
                Console.WriteLine("Converted " + Path.GetFileName(input) + " to " + Path.GetFileName(output));
                Console.WriteLine("Success!");
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed: " + e.Message);
                return 1;
            }
        }

        static void CheckKit(string name, string checksum)
        {
            string folder = Path.Combine("..", "manifests", name ?? "");
            bool known = Directory.Exists(folder) && Directory.GetFiles(folder, "*.xml")
                .Any(file => XDocument.Load(file).Descendants("kitManifest").Any(m => (string)m.Attribute("checksum") == checksum));
            if (!known)
                throw new InvalidDataException(string.Format("Missing manifest for kit {0} checksum {1}", name, checksum));
        }

        /// <summary>The file the path names, its lost separators put back where the folders tell.</summary>
        static string Resolve(string path)
        {
            if (File.Exists(path))
                return path;
            return Match(Directory.GetCurrentDirectory(), path);
        }

        static string Match(string folder, string rest)
        {
            if (rest.Length == 0)
                return File.Exists(folder) ? folder : null;
            if (rest.StartsWith("..") && Directory.Exists(folder))
            {
                string found = Match(Path.GetDirectoryName(folder), rest.Substring(2));
                if (found != null)
                    return found;
            }
            if (!Directory.Exists(folder))
                return null;
            foreach (string entry in Directory.GetFileSystemEntries(folder))
            {
                string name = Path.GetFileName(entry);
                if (rest.StartsWith(name, StringComparison.Ordinal))
                {
                    string found = Match(entry, rest.Substring(name.Length));
                    if (found != null)
                        return found;
                }
            }
            return null;
        }
    }
}
