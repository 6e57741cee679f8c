// Stand-in for the SMS gateway: command line. See Gateway.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace SmsGateway {
    /// <summary>
    /// Runs the stand-in gateway until Enter, Ctrl+C or kill
    /// </summary>
    public static class Program {
        /// <summary>
        /// Entry point: --port N --login L --password P [--money M] [--originators "Name:state,..."] [--any-originator true|false]
        /// </summary>
        /// <param name="args">--key value pairs</param>
        /// <returns>0, or 2 on bad arguments</returns>
        public static int Main(string[] args) {
            var options = new Dictionary<string, string> {
                { "port", "0" }, { "login", null }, { "password", null }, { "money", "0" }, { "originators", "" }, { "any-originator", "false" }
            };
            for(var i = 0; i < args.Length; i += 2) {
                var key = args[i].StartsWith("--") ? args[i].Substring(2) : "";
                if(!options.ContainsKey(key) || i + 1 >= args.Length)
                    return Usage("bad argument " + args[i]);
                options[key] = args[i + 1];
            }
            if(options["login"] == null || options["password"] == null)
                return Usage("--login and --password are required");
            Gateway gateway;
            try {
                gateway = new Gateway(int.Parse(options["port"], CultureInfo.InvariantCulture), options["login"], options["password"],
                    decimal.Parse(options["money"], CultureInfo.InvariantCulture), options["originators"], bool.Parse(options["any-originator"]));
            } catch(FormatException ex) {
                return Usage(ex.Message);
            }
            gateway.Start();
            Console.WriteLine(gateway.Url);
            Console.Error.WriteLine("SMS gateway stand-in: Enter or Ctrl+C stops it");
            var done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            // With no console input (e.g. started by a script) it serves until killed.
            new Thread(() => { if(Console.ReadLine() != null) done.Set(); }) { IsBackground = true }.Start();
            done.WaitOne();
            gateway.Stop();
            return 0;
        }

        private static int Usage(string error) {
            Console.Error.WriteLine(error);
            Console.Error.WriteLine("usage: SmsGateway --port N --login L --password P [--money M] [--originators \"Name:state,...\"] [--any-originator true|false]");
            return 2;
        }
    }
}
