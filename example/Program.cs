// The example start: loads both plug-ins into a small world, then reads standard input a line a frame.
// A key name (T, PageDown, Escape, ...) is pressed in that frame; any other line is typed into the console.
using System;
using UnityEngine;

new Host();
string line;
while ((line = System.Console.ReadLine()) != null)
{
    line = line.Trim();
    if (Enum.TryParse(line, out KeyCode key) && !int.TryParse(line, out _))
    {
        EngineHost.Frame(key);
        continue;
    }
    Terminal.TryRunCommand(line);
    EngineHost.Frame();
}
