/*
 * Drives the backdrop picker, which is opened from the bottom bar's option panel, and checks its
 * item list, the lock on the invite backdrops, what a tap saves and what Done applies. Open taps
 * through to the picker and keeps its component. Unlock writes the invite reward and the notice
 * flag, then refreshes that component, so Unlock can only run after Open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BackdropTests : SceneTest {
    UIBackdrop backdrop;

    UIBackdropItem Item(string name) {
        return backdrop.itemList.Single(i => i.gameObject.name == name);
    }

    void Open() {
        Run("click Bottom/Bar/OptionBtn", "click Option/BackdropBtn", "wait 0.05");
        backdrop = bottom.uiOption.uiBackdrop;
    }

    void Unlock() {
        Singleton<GameSaveData>.Instance.Save("inviteRewarded", "1");
        Singleton<GameSetting>.Instance.newInviteCardbackNotice = 1;
        // The refresh comes after both values are written, so the items can reflect the reward and
        // the new notice; the wait then gives the scene Updates to run.
        backdrop.RefreshBackdrop();
        Run("wait 0.05");
    }

    [Fact]
    public void PickerListsEveryBackdropInOrderAndMarksTheCurrent() {
        Open();
        Assert.Equal("BG01 BG02 BG03 BG04 BG05 BG29 BG30 BG31", string.Join(" ", backdrop.itemList.Select(i => i.textureName)));
        // The zero-padded names keep the ordinal name order the table lays children out by the
        // same as the list order; without padding, "10" would sort before "2".
        Assert.Equal("00 01 02 03 04 05 06 07", string.Join(" ", backdrop.itemList.Select(i => i.gameObject.name)));
        // The table puts a child at x 200 per column and y -150 per row. For index 7 this position
        // means three columns: 7 % 3 = 1 and 7 / 3 = 2, so (200, -300).
        Assert.Equal(new Vector3(200, -300, 0), Item("07").transform.localPosition);
        // With a fresh save the selection frame sits on item 00, which is BG01.
        Assert.Equal(Item("00").transform.localPosition, backdrop.uiSelect.transform.localPosition);
    }

    [Fact]
    public void InviteBackdropsStayLockedUntilTheRewardThenShowNew() {
        Open();
        // Item 05 (BG29) is the first invite backdrop. Before the reward it shows the lock icon
        // but no new icon, while 04 (BG05) is already open.
        Assert.True(Item("05").uiInviteLockIconGo.activeSelf && !Item("05").uiNewIconGo.activeSelf);
        Assert.False(Item("04").Locked());
        Unlock();
        Assert.False(Item("05").Locked());
        Assert.True(Item("05").uiNewIconGo.activeSelf && !Item("04").uiNewIconGo.activeSelf);
    }

    [Fact]
    public void ATapChoosesAnUnlockedBackdropAndSavesIt() {
        Open();
        Run("click Backdrop/ScrollView/Grid/00", "click Backdrop/ScrollView/Grid/05");
        // Neither tap writes the settings. The tap on the locked 05 only brings up the message.
        Assert.Equal("", Singleton<GameSaveData>.Instance.Load("GameSetting"));
        Assert.Equal("Invite a friend to unlock this backdrop.", game.uiMessageBox.uiLabel.text);
        Unlock();
        Run("click Backdrop/ScrollView/Grid/05");
        Assert.Equal(Item("05").transform.localPosition, backdrop.uiSelect.transform.localPosition);
        // Restart loads the scene again on the same prefs file, so the backdrop and the cleared
        // notice must come from the save.
        Restart();
        Assert.Equal("BG29", Singleton<GameSetting>.Instance.backdrop);
        Assert.Equal(0, Singleton<GameSetting>.Instance.newInviteCardbackNotice);
    }

    [Fact]
    public void DonePutsTheChoiceOnTheTableAndCloses() {
        Open();
        Run("click Backdrop/ScrollView/Grid/03", "click Backdrop/Done");
        // Item 03 holds BG04, so Done puts that texture on the table background.
        Assert.Equal("BG04", game.uiBackground.mainTexture.name);
        Assert.False(backdrop.IsShowing());
    }
}
