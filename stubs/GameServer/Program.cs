// Stand-in for the game's servers: starts them all on one IP and writes config.txt for the player.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string host = "127.0.0.1";
            int port = 8080;
            string version = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--host")
                {
                    host = args[i + 1];
                }
                else if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--version")
                {
                    version = args[i + 1];
                }
            }
            using var server = Server.Start(host, port);
            server.State.Version = version ?? server.State.Version;
            var config = server.WriteConfig(Directory.GetCurrentDirectory());
            Console.WriteLine("REST " + server.RestBase + ", user socket " + host + ":" + Server.UserSocketPort + ", config written to " + config);
            Console.WriteLine("Latest game version: " + server.State.Version);
            Console.WriteLine("Accounts (user name / password / display name):");
            foreach (var a in server.State.Seed.Accounts)
            {
                Console.WriteLine("  " + a.UserName + " / " + a.Password + " / " + (a.DisplayName ?? "(no character yet)"));
            }
            Console.WriteLine("Press Ctrl+C to stop.");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            stop.Wait();
        }
    }
}
