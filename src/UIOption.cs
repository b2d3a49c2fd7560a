/// <summary>
/// Options. Its backdrop button opens the backdrop picker.
/// </summary>
public class UIOption : UIDialog {
    public UIButton uiBackdropBtn;
    public UIBackdrop uiBackdrop;

    void Awake() {
        EventDelegate.Add(uiBackdropBtn.onClick, OnBackdropBtnClick);
    }

    void OnBackdropBtnClick() {
        uiBackdrop.Show(true, null);
    }
}
