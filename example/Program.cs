// The start: loads the scene, then reads commands from standard input, one a line, and prints the
// screen after each. Logs go to standard error.
//   dotnet run --project example [-- --data DIR] [--seed N] [--editor] [--debug-console] [--play-bot]
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost host = new GameHost("save");
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) host.data_path = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length) host.seed = int.Parse(args[++i]);
            else if (args[i] == "--editor") host.editor = true;
            else if (args[i] == "--debug-console") host.scene.debug_console = true;
            else if (args[i] == "--play-bot") host.scene.debug_play = true;
        }
        Console.Write(host.Start());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            string screen = host.Execute(line);
            if (screen == null) return 0;
            Console.Write(screen);
        }
        host.Quit();
        return 0;
    }
}
