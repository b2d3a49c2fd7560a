using UnityEngine;

/// <summary>
/// Saved strings by key, kept in PlayerPrefs so that they survive a restart.
/// </summary>
public class GameSaveData : Singleton<GameSaveData> {
    public string Load(string key) {
        return PlayerPrefs.GetString(key, "");
    }

    public void Save(string key, string value) {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
