using System;
using System.IO;
using UnityEngine;
using Xunit;

// the game keeps static state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts the game anew, as a player would, on an empty save folder
public abstract class Game : IDisposable {
    protected readonly string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    protected string shown;

    protected Game() {
        // Each test saves into its own temp folder. The server URL is cleared so the game runs
        // without a server unless a test sets one.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", save);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        // Fresh settings before Start, so nothing set by an earlier test carries over.
        GameState._gs = new GameSettings();
        shown = Shell.Start();
    }

    public virtual void Dispose() { Directory.Delete(save, true); }

    protected string Run(params string[] commands) {
        foreach (string command in commands) {
            shown = Shell.Run(command);
        }
        return shown;
    }

    // what the game logs while the commands run
    protected string Logged(params string[] commands) {
        var log = new StringWriter();
        TextWriter console = Console.Out;
        // The console is captured only for these commands, and restored even when one throws.
        Console.SetOut(log);
        try {
            Run(commands);
        } finally {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    // the saved game as the next start reads it
    protected static GameState Saved() {
        var state = new GameState();
        state.Load();
        return state;
    }

    protected static void Change(Action<GameState> change) {
        GameState state = Saved();
        change(state);
        state.Save();
    }

    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
