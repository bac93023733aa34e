// Starts the host: saved files go to a new empty folder unless --data DIR is given; then one command a line.
using System;
using System.IO;

string data = args.Length == 2 && args[0] == "--data" ? args[1] : Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N"));
Directory.CreateDirectory(data);
Host host = new Host(data);
string line;
while ((line = Console.ReadLine()) != null)
{
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    try
    {
        host.Run(line);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
    }
}
