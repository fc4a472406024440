using System;
using System.IO;

// The start: boots the first scene, then reads one command a line from standard input (or the file named
// as the first argument) until `quit` or the end of input.
public static class Program
{
    public static int Main(string[] args)
    {
        var host = new GameHost(Path.Combine(Directory.GetCurrentDirectory(), "run"));
        host.Boot();
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Console.WriteLine("> ready (tap PATH | drag PATH PATH|X,Y | type PATH TEXT | wait SECONDS | tree [PATH] | quit)");
        string line;
        while (!host.Quit && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Console.Write(host.Execute(line)); }
            catch (Exception e) { Console.WriteLine("! " + e.Message); }
        }
        host.Stop();
        return 0;
    }
}
