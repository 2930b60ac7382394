// The example: `dotnet run --project example [-- --data DIR]` boots the game on a save folder and reads typed commands.
using System;
using System.IO;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataDir = Path.Combine(Directory.GetCurrentDirectory(), "save");
            for (int i = 0; i < args.Length - 1; i++)
                if (args[i] == "--data") dataDir = args[i + 1];

            Console.Write(Host.Boot(dataDir));
            Console.WriteLine(Host.Commands);
            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                Console.Write(Host.Run(line));
            }
            return 0;
        }
    }
}
