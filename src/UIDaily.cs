using System;

/// <summary>
/// The daily challenge, with the medal and crown animations of a daily win.
/// </summary>
public class UIDaily : UIDialog {
    public void ShowUIDailyWinMedalAni(int days, Callback callback) {
        ShowAni(days.ToString(), "AM_Daily_Medal", callback);
    }

    public void ShowUIDailyWinCrownAni(DateTime dt, bool topScore, Callback callback) {
        string text = dt.ToString("yyyy-MM-dd");
        if (topScore) {
            text += "\n" + Utils.GetLocalizationValue(UIConstantString.DAILY_TOP_SCORE);
        }
        ShowAni(text, "AM_Daily_Crown", callback);
    }
}
