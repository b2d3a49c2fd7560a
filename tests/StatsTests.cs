/*
 * Checks the per-mode statistics: what SetGameStats records, that the results reach the save data
 * and survive a restart, and how the combined totals and the new-best checks treat zero as no
 * record yet.
 */
using Newtonsoft.Json;
using Xunit;

public class StatsTests : SceneTest {
    TotalStats stats => Singleton<TotalStats>.Instance;

    [Fact]
    public void ResultsAreKeptPerModeAndSurviveARestart() {
        // On a fresh start the draw-3 stats are already saved, as the JSON of GetDraw3Stats.
        Assert.Equal(JsonConvert.SerializeObject(stats.GetDraw3Stats()), Singleton<GameSaveData>.Instance.Load("draw3ModelStats"));
        // The arguments are mode, won, score, moves and time. The second win's zero moves and time
        // set no best, and the loss adds its 500 to the cumulative total (850) but sets no best
        // and ends the streak.
        stats.SetGameStats(1, true, 200, 120, 300);
        stats.SetGameStats(1, true, 150, 0, 0);
        stats.SetGameStats(1, false, 500, 90, 250);
        stats.SetGameStats(3, true, 100, 80, 200);
        Restart();
        Assert.Equal("Stats gamePlayed = 3,gameWon = 2,winningStreak = 0,lastGameResult = False,bestMoves = 120,bestScore = 200,bestTime = 300,cumulativeScore = 850", stats.GetDraw1Stats().ToString());
        Assert.Equal(1, stats.GetDraw3Stats().gamePlayed);
        stats.ResetData();
        Restart();
        Assert.Equal(0, stats.GetDraw1Stats().gamePlayed + stats.GetDraw3Stats().gamePlayed);
    }

    [Fact]
    public void TotalsAndBestsTakeZeroAsNoRecord() {
        TotalStats.Stats one = stats.draw1ModelStats, three = stats.draw3ModelStats;
        // With nothing played, the rate is 0% and a zero best time shows as --:--.
        Assert.Equal("0% --:--", stats.GetTotalStats().WinPercentage() + " " + stats.GetTotalStats().BestTime());
        one.bestMoves = 95;
        three.bestTime = 200;
        // A total best takes the one nonzero side: 95 moves from draw 1 plus 200 seconds from draw
        // 3 gives 295.
        Assert.Equal(295, stats.GetTotalStats().bestMoves + stats.GetTotalStats().bestTime);
        Assert.True(stats.IsNewBestMoves(3, 500) && stats.IsNewBestTime(1, 500));
        three.bestMoves = 120;
        one.bestTime = 125;
        three.winningStreak = 4;
        one.gamePlayed = 9;
        one.gameWon = 5;
        TotalStats.Stats total = stats.GetTotalStats();
        // With both sides set, the total takes the lower value: min(95, 120) = 95 moves and
        // min(200, 125) = 125 s (02:05). The streak 4 comes from draw 3, and 5 of 9 games won
        // gives 55.56%.
        Assert.Equal("95 4 55.56% 02:05", total.bestMoves + " " + total.winningStreak + " " + total.WinPercentage() + " " + total.BestTime());
        // A new best has to beat the record strictly, so equal values and a score of 0 don't
        // count, but one better does.
        Assert.False(stats.IsNewBestScore(1, 0) || stats.IsNewBestMoves(3, 120) || stats.IsNewBestTime(1, 125));
        Assert.True(stats.IsNewBestScore(1, 1) && stats.IsNewBestMoves(3, 119) && stats.IsNewBestTime(1, 124));
    }
}
