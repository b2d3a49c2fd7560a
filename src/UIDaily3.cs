/// <summary>
/// The seven-day challenge, with the crown animation of a win.
/// </summary>
public class UIDaily3 : UIDialog {
    public void ShowUIDailyWinCrownAni(int dailyStatus) {
        ShowAni(dailyStatus.ToString(), "AM_Daily3_Crown", null);
    }
}
