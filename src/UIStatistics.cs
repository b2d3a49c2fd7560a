/// <summary>
/// Shows the totals of both draw modes, read again on every open.
/// </summary>
public class UIStatistics : UIDialog {
    protected override void OnShow() {
        TotalStats.Stats stats = Singleton<TotalStats>.Instance.GetTotalStats();
        uiLabel.text = string.Format(Utils.GetLocalizationValue(UIConstantString.STATISTICS), stats.gamePlayed, stats.gameWon,
            stats.WinPercentage(), stats.winningStreak, stats.BestTime(), stats.bestMoves, stats.bestScore, stats.cumulativeScore);
    }
}
