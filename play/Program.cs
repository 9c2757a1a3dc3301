// The start: one command a line on standard input, until quit or the end of the input; then the
// application quits, as a player closing the game would.
using System;

Host.Start();
Console.WriteLine(Host.Commands);
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    try
    {
        Host.Execute(line);
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException)
    {
        Console.WriteLine($"Not understood: {line} ({e.Message})");
    }
}

UnityEngine.Application.Quit();
