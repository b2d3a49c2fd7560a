/// <summary>
/// Asks whether to play the daily challenge: yes and no call nyCallback, then close.
/// </summary>
public class UIDailyNotice : UIDialog {
    public Callback<bool> nyCallback;
    public UIButton uiYesBtn;
    public UIButton uiNoBtn;

    void Awake() {
        EventDelegate.Add(uiYesBtn.onClick, () => Answer(true));
        EventDelegate.Add(uiNoBtn.onClick, () => Answer(false));
    }

    void Answer(bool yes) {
        if (nyCallback != null) {
            nyCallback(yes);
        }
        OnClose();
    }
}
