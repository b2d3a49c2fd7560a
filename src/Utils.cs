using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class Utils {
    private static Dictionary<string, string> localization;

    /// <summary>
    /// Seconds as "mm:ss".
    /// </summary>
    public static string FormatTime(int seconds) {
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// The text for a key of the Resources file "Localization" (JSON); the key itself when it has none.
    /// </summary>
    public static string GetLocalizationValue(string key) {
        if (localization == null) {
            localization = JsonConvert.DeserializeObject<Dictionary<string, string>>(((TextAsset)Resources.Load("Localization")).text);
        }
        string value;
        return localization.TryGetValue(key, out value) ? value : key;
    }
}
