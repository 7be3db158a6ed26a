// The console start: builds the game's scene and reads one command a line until quit or end of input.
using System;
using UnityEngine;

public static class Program {
    public static void Main() {
        var host = new GameHost(Console.Out);
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!host.Execute(line)) return;
        host.Execute("quit");
    }
}
