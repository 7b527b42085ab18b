/*
 * Holds the player's progress and economy settings in GameSettings and stores them with
 * BinaryFormatter in gameInfo.dat under Application.persistentDataPath. GameState exposes each
 * setting as a pass-through property over one static GameSettings instance. Every GameState
 * created anywhere therefore reads and writes the same data, and Load on any instance replaces it
 * for all of them. Load first writes a file from the current values if none exists, then reads it
 * back through a binder that limits which types deserialization may create.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Saved and loaded as one object graph. BinaryFormatter stores fields, so adding, removing or
/// renaming a property changes what the file holds and what an existing file must match.
/// </summary>
[System.Serializable]
public class GameSettings {
    public int CurrentLevel { get; set; }
    public int CurrentLives { get; set; }
    public int EndLevel { get; set; }
    public int CurrentBalls { get; set; }
    public int MaxBalls { get; set; }
    public int MaxLives { get; set; }
    public int CurrentSkips { get; set; }
    public int MaxSkips { get; set; }

    public TimeSpan LifeReplenishTimeSpan { get; set; }
    public DateTime LastLivesUpdate { get; set; }

    public int CurrentCoins { get; set; }
    public int InitialCoins { get; set; }
    public int BuyCoins1 { get; set; }
    public int BuyCoins2 { get; set; }
    public int BuyCoins3 { get; set; }
    public int EarnCoins { get; set; }
    public int SkipCoinsCost { get; set; }
    public int LifeCoinsCost { get; set; }
    public int BallSlotCoinsCost { get; set; }
    public int TreatsTilCatUnlocked { get; set; }

    public bool EnableTutorial { get; set; }

    /// <summary>
    /// Both lists are null on a fresh GameSettings until some code assigns them.
    /// </summary>
    public List<int> OwnedCats { get; set; }
    public List<CatTreats> CatTreats { get; set; }

}


public class GameState {
    /// <summary>
    /// Static, so every GameState instance shares these values, and any instance's Load swaps the
    /// object they all read.
    /// </summary>
    public static GameSettings _gs = new GameSettings();

    public bool EnableTutorial {
        get { return _gs.EnableTutorial; }
        set { _gs.EnableTutorial = value; }
    }

    public int CurrentLevel {
        get { return _gs.CurrentLevel; }
        set { _gs.CurrentLevel = value;
        }
    }

    public int EndLevel {
        get { return _gs.EndLevel; }
        set { _gs.EndLevel = value;
        }
    }

    public int CurrentLives {
        get { return _gs.CurrentLives; }
        set { _gs.CurrentLives = value;
        }
    }

    public int CurrentBalls {
        get { return _gs.CurrentBalls; }
        set { _gs.CurrentBalls = value; }
    }

    public int CurrentCoins {
        get { return _gs.CurrentCoins; }
        set { _gs.CurrentCoins = value; }
    }

    public int MaxBalls {
        get { return _gs.MaxBalls; }
        set { _gs.MaxBalls = value; }
    }

    public int MaxLives {
        get { return _gs.MaxLives; }
        set { _gs.MaxLives = value; }
    }

    public int CurrentSkips {
        get { return _gs.CurrentSkips; }
        set { _gs.CurrentSkips = value; }
    }

    public int MaxSkips {
        get { return _gs.MaxSkips; }
        set { _gs.MaxSkips = value; }
    }

    public TimeSpan LifeReplenishTimeSpan {
        get { return _gs.LifeReplenishTimeSpan; }
        set { _gs.LifeReplenishTimeSpan = value; }
    }

    public DateTime LastLivesUpdate {
        get { return _gs.LastLivesUpdate; }

        set { _gs.LastLivesUpdate = value;
        }
    }

    public int InitialCoins {
        get { return _gs.InitialCoins; }
        set { _gs.InitialCoins = value; }
    }

    public int BuyCoins1 {
        get { return _gs.BuyCoins1; }
        set { _gs.BuyCoins1 = value; }
    }

    public int BuyCoins2 {
        get { return _gs.BuyCoins2; }
        set { _gs.BuyCoins2 = value; }
    }

    public int BuyCoins3 {
        get { return _gs.BuyCoins3; }
        set { _gs.BuyCoins3 = value; }
    }

    public int EarnCoins {
        get { return _gs.EarnCoins; }
        set { _gs.EarnCoins = value; }
    }
    public int SkipCoinsCost {
        get { return _gs.SkipCoinsCost; }
        set { _gs.SkipCoinsCost = value; }
    }
    public int LifeCoinsCost {
        get { return _gs.LifeCoinsCost; }
        set { _gs.LifeCoinsCost = value; }
    }
    public int BallSlotCoinsCost {
        get { return _gs.BallSlotCoinsCost; }
        set { _gs.BallSlotCoinsCost = value; }
    }
    public List<int> OwnedCats {
        get { return _gs.OwnedCats; }
        set { _gs.OwnedCats = value; }
    }

    public int TreatTilCatUnlocked {
        get { return _gs.TreatsTilCatUnlocked; }
        set { _gs.TreatsTilCatUnlocked = value; }
    }

    public List<CatTreats> CatTreats {
        get { return _gs.CatTreats; }
        set { _gs.CatTreats = value; }
    }

    /// <summary>
    /// File.Create replaces any existing file, so each save writes the full settings object from
    /// scratch.
    /// </summary>
    public void Save() {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/gameInfo.dat");
        binaryFormatter.Serialize(file, _gs);
        file.Close();
    }

    public bool SaveFileExists() {
        if (File.Exists(Application.persistentDataPath + "/gameInfo.dat")) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// On first run the current in-memory values are written out, then read straight back, so the
    /// same load path handles new and existing players.
    /// </summary>
    public void Load() {
        if (!File.Exists(Application.persistentDataPath + "/gameInfo.dat")) {
            Save();
        }
        if (File.Exists(Application.persistentDataPath + "/gameInfo.dat")) {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new GameSettingsBinder();
            FileStream file = File.Open(Application.persistentDataPath + "/gameInfo.dat", FileMode.Open);

            // Deserialize throws if the binder rejects a type or the file does not match
            // GameSettings. That exception propagates to the caller.
            _gs = (GameSettings)binaryFormatter.Deserialize(file);
            file.Close();
        }
    }

    // only the game's own types and the framework types the settings hold may be read back
    private sealed class GameSettingsBinder : SerializationBinder {
        /// <summary>
        /// Resolves the type from its name and assembly. Any type from the game's own assembly
        /// passes, and from elsewhere only the four listed framework types. A type that cannot be
        /// found, or any other type, throws and stops deserialization, so a new framework-typed
        /// setting must be added to this list.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName) {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type != null && (type.Assembly == typeof(GameSettings).Assembly
                || type == typeof(List<int>) || type == typeof(List<CatTreats>)
                || type == typeof(TimeSpan) || type == typeof(DateTime))) {
                return type;
            }
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
    }

}
