/*
 * Keeps game statistics for two draw modes: one Stats for mode 1 and one for every other mode
 * value, each persisted as JSON through GameSaveData under its own key. Awake loads both records,
 * writing fresh zeroed ones where a key holds nothing, and SetGameStats updates the chosen record
 * after a game and saves it at once. The IsNewBest checks compare a result with the stored record,
 * and GetTotalStats merges both records into a new Stats without saving it. A best moves or best
 * time of 0 means none recorded yet.
 */
using UnityEngine;
using Newtonsoft.Json;

public class TotalStats : Singleton<TotalStats> {
    public Stats draw1ModelStats;
    public Stats draw3ModelStats;

	// Use this for initialization
	void Awake () {
         // A missing or empty entry is replaced by a zeroed record, which is saved straight away.
         string draw1Json =  Singleton<GameSaveData>.Instance.Load("draw1ModelStats");         
         if (string.IsNullOrEmpty(draw1Json)) {
             ResetDraw1Data();
         } else {
             draw1ModelStats = JsonConvert.DeserializeObject<Stats>(draw1Json); 
         }

         string draw3Json =  Singleton<GameSaveData>.Instance.Load("draw3ModelStats");
         if ( string.IsNullOrEmpty(draw3Json)) {
             ResetDraw3Data();
         } else {
             draw3ModelStats = JsonConvert.DeserializeObject<Stats>(draw3Json);
         }
	}

    /// <summary>
    /// Plain counters serialized as JSON. bestMoves and bestTime treat 0 as unset, and the first
    /// win seeds bestScore.
    /// </summary>
    public class Stats {
        public int gamePlayed;
        public int gameWon;
        public int winningStreak;
        public bool lastGameResult;
        public int bestMoves;
        public int bestScore;
        public int bestTime;
        public int cumulativeScore;

        public Stats() {
            gamePlayed = 0;
            gameWon = 0;
            winningStreak = 0;
            lastGameResult = false;
            bestMoves = 0;
            bestScore = 0;
            cumulativeScore = 0;
        }

        public string ToString() {
            return "Stats gamePlayed = " + gamePlayed + ",gameWon = " + gameWon + ",winningStreak = " + winningStreak   + ",lastGameResult = " + lastGameResult 
                + ",bestMoves = " + bestMoves + ",bestScore = " + bestScore + ",bestTime = " + bestTime + ",cumulativeScore = " + cumulativeScore;
        }

        public string WinPercentage() {
            // Both zero checks avoid dividing by zero, so with no games the result is "0%".
            if (gamePlayed == 0 || gameWon == 0) {
                return "0%";
            } else {
                // The percentage is rounded to two decimals. For example, 2 wins in 3 games gives
                // 66.67%, and 5 wins in 9 gives 55.56%.
                return "" + System.Math.Round(gameWon * 100.0 / gamePlayed, 2) + "%";
            }
        }

        public string BestTime() {
            // 0 means no winning time has been recorded yet.
            if (bestTime == 0) {
                return "--:--";
            } else {
                return Utils.FormatTime(bestTime);
            }
        }
    }

    /// <summary>
    /// Builds a fresh object from both modes. Changes made to it are not saved.
    /// </summary>
    public Stats GetTotalStats() {
        Stats stats = new Stats();
        stats.gamePlayed = draw1ModelStats.gamePlayed + draw3ModelStats.gamePlayed;
        stats.gameWon = draw1ModelStats.gameWon + draw3ModelStats.gameWon;
        // The streak is the larger of the two modes' streaks, not a combined run.
        stats.winningStreak = draw1ModelStats.winningStreak > draw3ModelStats.winningStreak ? draw1ModelStats.winningStreak : draw3ModelStats.winningStreak;

        // 0 means unset, so when either value is 0 the larger one is the real best. For example, 0
        // and 85 give 85, while 90 and 85 give 85 through the smaller-wins branch.
        if (draw1ModelStats.bestMoves == 0 || draw3ModelStats.bestMoves == 0) {
            stats.bestMoves = draw1ModelStats.bestMoves > draw3ModelStats.bestMoves ? draw1ModelStats.bestMoves : draw3ModelStats.bestMoves;
        } else {
            stats.bestMoves = draw1ModelStats.bestMoves < draw3ModelStats.bestMoves ? draw1ModelStats.bestMoves : draw3ModelStats.bestMoves;
        }
        stats.bestScore = draw1ModelStats.bestScore > draw3ModelStats.bestScore ? draw1ModelStats.bestScore : draw3ModelStats.bestScore;
        
        // Times follow the same rule as moves: the smaller nonzero time wins, and the result is 0
        // only when both are unset.
        if ( draw1ModelStats.bestTime == 0 &&  draw3ModelStats.bestTime != 0) {
            stats.bestTime =  draw3ModelStats.bestTime;
        } else if ( draw1ModelStats.bestTime != 0 &&  draw3ModelStats.bestTime == 0) {
            stats.bestTime =  draw1ModelStats.bestTime;
        } else if ( draw1ModelStats.bestTime != 0 &&  draw3ModelStats.bestTime != 0) {
            stats.bestTime = draw1ModelStats.bestTime < draw3ModelStats.bestTime ? draw1ModelStats.bestTime : draw3ModelStats.bestTime;
        } else {
            stats.bestTime = 0;
        }
    
        // Cumulative scores add up, and lastGameResult keeps its default of false.
        stats.cumulativeScore = draw1ModelStats.cumulativeScore + draw3ModelStats.cumulativeScore;
        return stats;
    }

    /// <summary>
    /// Replaces the record and overwrites the saved entry with the zeroed one.
    /// </summary>
    private void ResetDraw1Data() {
        draw1ModelStats = new Stats();
        string draw1Json = JsonConvert.SerializeObject(draw1ModelStats);
        Singleton<GameSaveData>.Instance.Save("draw1ModelStats", draw1Json);
    }

    private void ResetDraw3Data() {
        draw3ModelStats = new Stats();
        string draw3Json = JsonConvert.SerializeObject(draw3ModelStats);
        Singleton<GameSaveData>.Instance.Save("draw3ModelStats", draw3Json);
    }

    /// <summary>
    /// Clears both modes, both in memory and in storage.
    /// </summary>
    public void ResetData() {
        ResetDraw1Data();
        ResetDraw3Data();
    }

    public Stats GetDraw1Stats() {
        return draw1ModelStats;
    }

    public Stats GetDraw3Stats() {
        return draw3ModelStats;
    }

    public bool IsNewBestScore(int mode, int score) {
        // Mode 1 selects draw-1 stats and any other value selects draw-3, here and in the checks
        // below.
        Stats stats = (mode == 1) ? draw1ModelStats : draw3ModelStats;
        Debug.Log("IsNewBestScore mode = " + mode + ", score = " + score + ", stats.bestScore = " + stats.bestScore);
        // The test is strictly greater, so equalling the best is not a new best.
        if (score > stats.bestScore) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// SetGameStats stores a win's moves as the new best, so calling this after it for the same
    /// game returns false.
    /// </summary>
    public bool IsNewBestMoves(int mode, int moves) {
        Stats stats = (mode == 1) ? draw1ModelStats : draw3ModelStats;
        Debug.Log("IsNewBestMoves mode = " + mode + ", moves = " + moves + ", stats.bestMoves = " + stats.bestMoves);

        // With no best yet, any move count counts as a new best.
        if (stats.bestMoves == 0) {
            return true;
        }
        if (moves < stats.bestMoves) {
            return true;
        }
        return false;
    }

    public bool IsNewBestTime(int mode, int time) {
        Stats stats = (mode == 1) ? draw1ModelStats : draw3ModelStats;
        Debug.Log("IsNewBestTime mode = " + mode + ", time = " + time + ", stats.bestTime = " + stats.bestTime);

        // As with moves, an unset 0 always yields true, and otherwise only a strictly smaller time
        // does.
        if (stats.bestTime == 0) {
            return true;
        }
        if (time < stats.bestTime) {
            return true;
        }
        return false;
    }

    //-- Set Object Data
    public void SetGameStats(int mode, bool result, int score, int moves, int time) {
        Debug.Log("TotalStats SetGameStats mode " + mode + ", result = " + result + ", score = " + score
            + ", moves = " + moves + ", time = " + time);

        Stats stats = (mode == 1) ? draw1ModelStats : draw3ModelStats;

        // Every call counts a game, win or lose.
        ++stats.gamePlayed;

        if (result) {
            ++stats.gameWon;
        }

        // A win after a win grows the streak, another win starts it and a loss resets it. This
        // check must run before lastGameResult is overwritten below.
        if (result && stats.lastGameResult) {
            ++stats.winningStreak;
        } else {
            stats.winningStreak = result ? 1 : 0;
        }

        stats.lastGameResult = result;

        // Only a win sets the bests. The first seeds the best value. After that only a nonzero
        // smaller count replaces it, so 0 moves never displaces a set best.
        if (result && stats.bestMoves == 0) {
            stats.bestMoves = moves;
        }

        if (result && moves != 0 && stats.bestMoves > moves) {
            stats.bestMoves = moves;
        }

        // A win's score seeds the best when none is set, and after that only a higher score
        // replaces it.
        if (result && stats.bestScore == 0) {
            stats.bestScore = score;
        }

        if (result && score > stats.bestScore) {
            stats.bestScore = score;
        }

        // Times follow the moves rule: the first win seeds the best, and later only a nonzero
        // smaller time replaces it.
        if (result && stats.bestTime == 0) {
            stats.bestTime = time;
        }

        if (result && time != 0 && stats.bestTime > time) {
            stats.bestTime = time;
        }

        // Losses add their score to the total as well.
        stats.cumulativeScore = stats.cumulativeScore + score;

        // Saved right away under the mode's key, which is the same key Awake reads.
        string json = JsonConvert.SerializeObject(stats);
        if (mode == 1) {
            Singleton<GameSaveData>.Instance.Save("draw1ModelStats", json);
        } else {
            Singleton<GameSaveData>.Instance.Save("draw3ModelStats", json);
        }
    }
}
