// Stand-in for the app's backend, run as a program: ValviRa.Server --urls http://127.0.0.1:PORT [--data FOLDER]
using System;
using System.Threading.Tasks;

namespace ValviRa.Server
{
    internal static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            var urls = "http://127.0.0.1:5080";
            var data = "server-data";
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--urls":
                        urls = args[i + 1];
                        break;
                    case "--data":
                        data = args[i + 1];
                        break;
                    default:
                        Console.Error.WriteLine("Usage: ValviRa.Server [--urls http://127.0.0.1:PORT] [--data FOLDER]");
                        return 2;
                }
            }
            var backend = await BackendHost.StartAsync(urls, data);
            Console.WriteLine($"Backend listening on {backend.BaseUrl}");
            Console.WriteLine($"Data folder: {backend.DataFolder}");
            Console.WriteLine($"Outbox: {backend.OutboxFolder}");
            await backend.WaitForShutdownAsync();
            await backend.DisposeAsync();
            return 0;
        }
    }
}
