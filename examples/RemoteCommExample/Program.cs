// Example of ElveRo.PG5.RemoteCommunication's RemoteCommServer: a second start of a program forwards its command line to the
// running one, and asks it whether a device file is open there.
using System;
using ElveRo.PG5.RemoteCommunication;

namespace RemoteCommExample
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var server = new RemoteCommServer();
            bool sent, open;

            server.SendCommandLineArguments(args, out sent);
            Console.WriteLine("Without a subscriber: sent={0}", sent);
            Console.WriteLine("Without a delegate: answered={0}", server.IsDeviceOpen("device.saiadev", out open));

            RemoteCommServer.ReceiveCommandEvent += (sender, e) =>
                Console.WriteLine("Received: {0}", string.Join(" ", e.CommandLineArguments));
            RemoteCommServer.CheckIfDeviceOpen = path => path.EndsWith("device.saiadev", StringComparison.OrdinalIgnoreCase);

            server.SendCommandLineArguments(args, out sent);
            Console.WriteLine("With a subscriber: sent={0}", sent);
            foreach (var path in new[] { "device.saiadev", "other.saiadev" })
            {
                bool answered = server.IsDeviceOpen(path, out open);
                Console.WriteLine("{0}: answered={1} open={2}", path, answered, open);
            }
        }
    }
}
