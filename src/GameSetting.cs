/*
 * Holds the player's options, filled from the saved JSON when the singleton awakes, and written
 * back in full whenever the backdrop changes.
 */
using Newtonsoft.Json;

/// <summary>
/// The player's settings, saved as JSON under the key "GameSetting".
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
public class GameSetting : Singleton<GameSetting> {
    [JsonProperty] public int leftHanded;
    [JsonProperty] public int rateNotice;
    [JsonProperty] public int newInviteCardbackNotice;
    [JsonProperty] public string backdrop = "BG01";

    void Awake() {
        string json = Singleton<GameSaveData>.Instance.Load("GameSetting");
        if (!string.IsNullOrEmpty(json)) {
            // PopulateObject overwrites only the fields present in the JSON, so missing ones keep
            // defaults such as BG01.
            JsonConvert.PopulateObject(json, this);
        }
    }

    public void SetBackdrop(string name) {
        backdrop = name;
        Singleton<GameSaveData>.Instance.Save("GameSetting", JsonConvert.SerializeObject(this));
    }
}
