// Starts the game at its splash and reads the player's commands, one a line (see README.md).
using System;

Console.WriteLine(Shell.Start());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
    Console.WriteLine(Shell.Run(line));
}
