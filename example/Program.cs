/*
 * Prints one language's interface texts, the library's product and version, and the language list,
 * then probes an optional host and port and compares the online version with its own. The language
 * code and the optional host and port come from the arguments.
 */
using System;
using System.IO;
using System.Net;

namespace ElvoRix
{
    /// <summary>
    /// Uses the library as the configurator does: the texts of one language, the library's version,
    /// the language menu, the box search and the configurator's update check.
    /// Example.exe [LANG [HOST PORT]]
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // With no arguments the German texts are used.
            var lang = args.Length > 0 ? args[0] : "DE";
            var language = new clsLanguage(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Language.ini"), lang);
            var info = new clsGetAssemblyInfo();

            Console.WriteLine("{0}: {1}", language.sVersionsInfo, info._asProduct);
            Console.WriteLine("{0}: {1} ({2})", language.sVersion, info._asVersion, info._asBuildNr);

            // Menu texts carry an ampersand, as in "&Programm", that would otherwise show up in
            // console output.
            Console.WriteLine(language.sMnuLanguage.Replace("&", "") + ":");
            foreach (var land in language.laender)
            {
                Console.WriteLine("  {0} - {1}", land.Key, land.Value);
            }

            var network = new clsNetwork();
            // The probe runs only when both HOST and PORT are given; a non-numeric PORT makes
            // int.Parse throw.
            if (args.Length > 2)
            {
                Console.WriteLine(language.sMsgSearch);
                IPAddress ip;
                if (network.IsPortOpen(args[1], int.Parse(args[2]), 1000, out ip))
                    Console.WriteLine(language.sMsgSearchOk, ip);
                else
                    Console.WriteLine(language.sMsgSearchErr);
            }

            var online = network.CheckMyUpdate();
            Console.WriteLine("{0}: {1}", language.sYourVersion, info._asVersion);
            Console.WriteLine("{0}: {1} ({2}: {3})", language.sOnlineVersion, online[0], language.sDate, online[1]);
            // "-1" is what the update check returns when it cannot read the version file; it must
            // be caught here, since new Version("-1") throws. Version compares numerically, so
            // "1.10.0" counts as newer than "1.9.0".
            if (online[0] == "-1")
                Console.WriteLine(language.sMsgVersionErr);
            else if (new Version(online[0]) > new Version(info._asVersion))
                Console.WriteLine(language.sUpdateAvailable);
            else
                Console.WriteLine(language.sUpdateNo);
        }
    }
}
