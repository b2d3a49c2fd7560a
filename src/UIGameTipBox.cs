/// <summary>
/// The game menu that the game button toggles: statistics and the seven-day challenge.
/// </summary>
public class UIGameTipBox : UIBase {
    public UIButton uiStatsBtn;
    public UIButton uiDaily7Btn;
}
