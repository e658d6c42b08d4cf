// Stand-in for the QuickSize web API, for local runs and tests (see WebApiServer.cs): mails are written to an outbox
// folder instead of being sent; reports and specs are not rendered.
//   dotnet QuickSize.WebApi.dll [--port N] [--data folder]     (defaults: 5080 and ./webapi-data)
// then set QUICKSIZE_WEBAPI=http://127.0.0.1:N/ for the app. Runs until Ctrl+C or SIGTERM.
using Microsoft.AspNetCore.Builder;

namespace QuickSize.WebApi
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            int port = 5080;
            string dataFolder = "webapi-data";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port" && i + 1 < args.Length && int.TryParse(args[i + 1], out port))
                    i++;
                else if (args[i] == "--data" && i + 1 < args.Length)
                    dataFolder = args[++i];
                else
                {
                    Console.Error.WriteLine("usage: QuickSize.WebApi [--port N] [--data folder]");
                    return 2;
                }
            }

            WebApplication app = WebApiServer.Start(port, dataFolder);
            Console.WriteLine("QuickSize web API on http://127.0.0.1:" + port + "/ with data in " + Path.GetFullPath(dataFolder));
            await app.WaitForShutdownAsync();
            await app.DisposeAsync();
            return 0;
        }
    }
}
