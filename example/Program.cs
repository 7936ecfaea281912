// Starts the host player: `SequenceNineHost [bench] [commands.txt]`. Without a file, commands are read from standard
// input, one a line; blank lines and # comments are skipped, each command is echoed with "> " before its output.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

// Saves go to ./saves (in the current directory), or to $SEQ9_SAVES when it is set, so progress survives a restart.
string saves = Environment.GetEnvironmentVariable("SEQ9_SAVES");
Application.persistentDataPath = string.IsNullOrEmpty(saves) ? Path.Combine(Environment.CurrentDirectory, "saves") : saves;

bool bench = args.Length > 0 && args[0] == "bench";
string file = args.Skip(bench ? 1 : 0).FirstOrDefault();
TextReader input = file != null ? File.OpenText(file) : Console.In;

var player = new HostPlayer(bench);
Console.WriteLine("(" + (bench ? "bench" : "game") + " scene loaded)");
Console.Write(player.StartOutput);
for (string line; (line = input.ReadLine()) != null;)
{
    line = line.Trim();
    if (line.Length == 0 || line.StartsWith("#")) continue;
    Console.WriteLine("> " + line);
    Console.Write(player.Run(line));
}
