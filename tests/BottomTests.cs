/*
 * Exercises the bottom bar: the deal and layout at start, the left-handed mirror, collapsing, each
 * bar button, the tip box, the order in which the back key closes panels, the Messenger messages
 * the bar handles and the daily notice dialog. Taps go through Run's click paths, and waits
 * advance the scene's time. The lines captured in log show the ad, banner, sound and sync calls.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BottomTests : SceneTest {
    [Fact]
    public void StartDealsAppliesTheSavedBackdropLaysOutTheBarAndSyncs() {
        // The backdrop is saved before Restart, so the new scene must apply it on start.
        Singleton<GameSetting>.Instance.SetBackdrop("BG04");
        Restart();
        // This is a Klondike deal: piles of 1 to 7 cards (28 in all), each with only its last card
        // face up, and the other 24 cards face down in the stock.
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, game.tableau.Select(s => s.cards.Count));
        Assert.All(game.tableau, s => Assert.Equal(s.cards.Count - 1, s.cards.FindIndex(c => c.faceUp)));
        Assert.Equal(24, game.stock.cards.Count(c => !c.faceUp));
        Assert.Equal("BG04", game.uiBackground.mainTexture.name);
        Assert.Equal(bottom.leftContainer[0], bottom.uiOptionBtn.transform.localPosition);
        // When a sync to an unreachable port fails, running becomes 2, so this checks that the
        // sync begun at start has not failed.
        Assert.NotEqual(2, Singleton<NtpClient>.Instance.running);
    }

    [Fact]
    public void LeftHandedMirrorsTheBar() {
        Singleton<GameSetting>.Instance.leftHanded = 1;
        // SetLayout is called directly because leftHanded changed after the scene started. The
        // option button then takes the first right slot and the game button the third left slot.
        bottom.SetLayout();
        Assert.Equal(bottom.rightContainer[0], bottom.uiOptionBtn.transform.localPosition);
        Assert.Equal(bottom.leftContainer[2], bottom.uiGameBtn.transform.localPosition);
    }

    [Fact]
    public void UpDownAndBackgroundToggleTheMenu() {
        // 0.4 seconds outlasts the tweener's default 0.3-second run, so the bar should have
        // reached the tween's to position.
        Run("click Bottom/UpDown", "wait 0.4");
        Assert.True(bottom.IsCollapse());
        Assert.Equal(bottom.uiTween.to, bottom.uiTween.transform.localPosition);
        Run("click Bottom/Bar/Background");
        Assert.False(bottom.IsCollapse());
        bottom.CollapseMenu(true);
        Assert.True(bottom.IsCollapse());
    }

    [Fact]
    public void GameButtonTogglesTheTipBoxThenShowsAnAd() {
        bottom.ShowFlashing(true);
        Run("click Bottom/Bar/GameBtn");
        Assert.True(bottom.uiGameTipBox.IsShowing());
        Assert.False(bottom.uiTweenFlashing.gameObject.activeSelf);
        Assert.DoesNotContain("showInterstitial", log.ToString());
        // The second tap closes the tip box and asks for the new-game interstitial. The slide-in
        // sound must appear once in the whole log.
        Run("wait 0.6", "click Bottom/Bar/GameBtn");
        Assert.Contains("showInterstitial newgame", log.ToString());
        Assert.False(bottom.uiGameTipBox.IsShowing());
        Assert.Single(log.ToString().Split('\n'), l => l.Contains("PlayOneShot main_menu_slide_in-wav"));
        // While autoplay runs, the button leaves the tip box closed.
        game.autoPlaying = true;
        Run("click Bottom/Bar/GameBtn");
        Assert.False(bottom.uiGameTipBox.IsShowing());
    }

    [Fact]
    public void OptionButtonOpensOptionsWithTheBannerOfANonGameType() {
        bottom.ShowOptionTips(true);
        // With the non_game banner type, opening options shows the banner and the back key hides
        // it again.
        Singleton<BannerController>.Instance.bannerType = BannerController.BANNER_TYPE.non_game;
        Run("click Bottom/Bar/OptionBtn");
        Assert.True(bottom.uiOption.IsShowing());
        Assert.False(bottom.uiOptionTipGo.activeSelf);
        Assert.Contains("showBanner True", log.ToString());
        Run("escape");
        Assert.Contains("showBanner False", log.ToString());
    }

    [Fact]
    public void RankButtonOpensTheDailyOnlyOnceSynced() {
        NtpClient ntp = Singleton<NtpClient>.Instance;
        // running leaves 1 once the start-up sync ends, and the synced time must then lie within a
        // minute of the system clock.
        WaitFor(() => ntp.running != 1);
        Assert.True(Math.Abs((ntp.now - DateTime.UtcNow).TotalMinutes) < 1);
        Run("click Bottom/Bar/RankBtn");
        Assert.True(bottom.uiDaily.IsShowing());
        Run("escape");
        // Port 1 makes the next sync fail and leaves running at 2. The rank button then refuses
        // the daily and shows the network message.
        ntp.port = 1;
        ntp.StartSyncTime();
        WaitFor(() => ntp.running == 2);
        Run("click Bottom/Bar/RankBtn");
        Assert.False(bottom.uiDaily.IsShowing());
        Assert.Equal("The daily challenge needs the network.", game.uiMessageBox.uiLabel.text);
        WaitFor(() => ntp.running == 2);
        // Split gives three parts when the failure line was printed twice, so a second sync ran
        // and failed after the refused tap.
        Assert.Equal(3, log.ToString().Split("NtpClient sync failed").Length);
    }

    [Fact]
    public void TipBoxOpensTheTotalsOnEveryOpenAndTheSevenDay() {
        // The first round opens the statistics with nothing played and closes both panels, so the
        // second opening must show the new totals.
        Run("click Bottom/Bar/GameBtn", "click TipBox/Statistics", "escape", "escape");
        // The arguments are mode 1, won, score 300, moves 90 and time 125. 125 seconds shows as
        // 02:05, and one game won gives 100% and a streak of 1.
        Singleton<TotalStats>.Instance.SetGameStats(1, true, 300, 90, 125);
        Run("click Bottom/Bar/GameBtn", "click TipBox/Statistics");
        Assert.Equal("Played: 1\nWon: 1\nWin rate: 100%\nWinning streak: 1\nBest time: 02:05\nBest moves: 90\nBest score: 300\nCumulative score: 300", bottom.uiStatistics.uiLabel.text);
        Run("click TipBox/SevenDay");
        Assert.True(bottom.ui7Day.IsShowing());
    }

    [Fact]
    public void BackKeyClosesTheFirstOpenPanelInOrder() {
        // The array is the order in which the back key closes these panels. Each escape must close
        // exactly the next one, and with none open, OnEscapeKeyDown reports that it handled
        // nothing.
        UIBase[] order = { bottom.uiGameTipBox, bottom.uiOption, bottom.uiDaily, bottom.ui7Day, bottom.uiStatistics };
        Array.ForEach(order, p => p.Show(true));
        for (int i = 0; i < order.Length; ++i) {
            Run("escape");
            Assert.Equal(i + 1, order.Count(p => !p.IsShowing()));
            Assert.False(order[i].IsShowing());
        }
        Assert.False(bottom.OnEscapeKeyDown());
    }

    [Fact]
    public void FinishMessagesLightTheOptionTipAndWinMessagesPlayTheirAnimations() {
        bottom.uiOption.Show(true);
        // While options are open, the rate message leaves the option tip dark. With options
        // closed, the invite message lights it.
        Messenger.Broadcast("ShowFinishRateMessage");
        Assert.False(bottom.uiOptionTipGo.activeSelf);
        bottom.uiOption.Show(false);
        Messenger.Broadcast("ShowFinishInviteMessage");
        Assert.True(bottom.uiOptionTipGo.activeSelf);
        // The label shows the date as yyyy-MM-dd, with a top-score line for the true flag.
        Messenger.Broadcast("ShowDailyWinCrownAniMessage", new DateTime(2026, 12, 1), true);
        Assert.Equal("2026-12-01\nTop score!", bottom.uiDaily.uiLabel.text);
        bottom.ShowOptionTips(false);
        // While the bar is hidden, the rate message and the seven-day crown message change
        // nothing. After Show(true), the crown message sets the clip for day 3.
        bottom.Show(false);
        Messenger.Broadcast("ShowFinishRateMessage");
        Messenger.Broadcast("Show7DayWinCrownAniMessage", 3);
        Assert.False(bottom.uiOptionTipGo.activeSelf);
        Assert.Null(bottom.ui7Day.uiAnimation.clip);
        bottom.Show(true);
        Messenger.Broadcast("Show7DayWinCrownAniMessage", 3);
        Assert.Equal("AM_Daily3_Crown", bottom.ui7Day.uiAnimation.clip);
    }

    [Fact]
    public void DailyNoticeYesOpensTheDailyAndNoCloses() {
        // The test waits for the start-up sync to end in state 0, so that Yes is able to open the
        // daily.
        WaitFor(() => Singleton<NtpClient>.Instance.running == 0);
        bottom.ShowDailyNoticeDialog();
        Run("click DailyNotice/No");
        Assert.False(bottom.uiDailyNotice.IsShowing() || bottom.uiDaily.IsShowing());
        bottom.ShowDailyNoticeDialog();
        Run("click DailyNotice/Yes");
        Assert.False(bottom.uiDailyNotice.IsShowing());
        Assert.True(bottom.uiDaily.IsShowing());
    }
}
