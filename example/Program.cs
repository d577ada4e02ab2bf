using System;
using System.Linq;

namespace Example
{
    /// <summary>
    /// Starts one scene: `dotnet run --project example -- SCENE [key=value ...]`, then one line of
    /// standard input a frame (see Host.Run), then the PlayerPrefs.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !Host.Load(args[0], args.Skip(1)))
            {
                Console.Error.WriteLine("usage: example SCENE [key=value ...]; scenes: " + string.Join(", ", Scenes.Names));
                return 1;
            }
            string line;
            while ((line = Console.ReadLine()) != null && Host.Run(line)) { }
            Host.PrintPrefs();
            return 0;
        }
    }
}
