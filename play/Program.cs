// Starts the game at the main menu, then plays one typed command a line (README.md lists them).
using System;

Host.Start();
Console.WriteLine("Main menu. Type 'look' to see the screen, 'quit' to leave; README.md lists the commands.");
for (string line; (line = Console.ReadLine()) != null && Host.Run(line);) { }
