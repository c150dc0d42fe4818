// Stand-in for the game's own classes: console commands, the console and the chat. A command registers
// itself under its name; TryRunCommand runs a typed line, its first word naming the command.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Terminal : MonoBehaviour
{
    public static Dictionary<string, ConsoleCommand> commands = new Dictionary<string, ConsoleCommand>();

    public delegate void ConsoleEvent(ConsoleEventArgs args);

    public class ConsoleEventArgs
    {
        public string[] Args;
        public ConsoleEventArgs(string line) { Args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries); }

        public bool TryParameterFloat(int parameterIndex, out float value)
        {
            value = 0f;
            return parameterIndex < Args.Length && float.TryParse(Args[parameterIndex], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }
    }

    public class ConsoleCommand
    {
        private readonly ConsoleEvent action;

        public ConsoleCommand(string command, string description, ConsoleEvent action, bool isCheat = false, bool isNetwork = false, bool onlyServer = false)
        {
            this.action = action;
            commands[command.ToLowerInvariant()] = this;
        }

        public void RunAction(ConsoleEventArgs args) => action(args);
    }

    /// <summary>Runs a typed console line; an unknown command does nothing.</summary>
    public static void TryRunCommand(string text)
    {
        ConsoleEventArgs args = new ConsoleEventArgs(text);
        if (args.Args.Length > 0 && commands.TryGetValue(args.Args[0].ToLowerInvariant(), out ConsoleCommand command))
            command.RunAction(args);
    }
}

public class Console : Terminal
{
    public static bool m_visible;
    public static bool IsVisible() => m_visible;
}

public class Chat : Terminal
{
    public static Chat instance;
    public bool m_dialogVisible;

    private void Awake()
    {
        instance = this;
    }

    public bool IsChatDialogWindowVisible() => m_dialogVisible;
}
