// The start: builds the scene, then reads one command a line and prints the state after it.
using System;

var host = new Host();
Console.WriteLine(host.State());
for (string line; (line = Console.ReadLine()) != null;)
	Console.WriteLine(host.Run(line));
