/*
 * Builds card layouts with Lay and checks play on the table: the hint animation and its no-move
 * message, tap moves and undo, the slot rules, auto complete, and HintMoveCtrl stepped frame by
 * frame. Most tests first call Lay(null), which gathers every card face down in the stock, so the
 * layouts they build hold only the named cards.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using State = HintMoveCtrl.State;

public class TableTests : SceneTest {
    [Fact]
    public void HintSlidesALegalMoveAndBackOrTellsThereIsNone() {
        Lay(null);
        // "-2C" lays 2C face down under 5H. The move the hint must show is 5H onto the black 6 in
        // pile 1.
        Lay(game.tableau[0], "-2C", "5H");
        Lay(game.tableau[1], "6S");
        // The target is where the next card would go on pile 1, taken before the hint moves
        // anything.
        Vector3 target = game.tableau[1].GetEmptyPosition(1)[0];
        Run("click Bottom/Bar/HintBtn");
        Assert.True(game.uiHint.activeSelf);
        WaitFor(() => Card("5H").GetPosition() == target);
        Assert.Equal(target, game.uiHint.transform.localPosition);
        WaitFor(() => !game.uiHint.activeSelf);
        // After the hint, 5H is back at its own place and depth: index 1 of pile 0, at y 120.
        Assert.Equal(new Vector3(-300, 120, 0), Card("5H").GetPosition());
        Assert.Equal(1, Card("5H").uiWidget.depth);
        Lay(null);
        // With autoplay on, ShowHint puts up no message even though no move exists.
        game.autoPlaying = true;
        game.ShowHint();
        Assert.False(game.uiMessageBox.IsShowing());
        game.autoPlaying = false;
        Run("click Bottom/Bar/HintBtn");
        Assert.Equal("No move found.", game.uiMessageBox.uiLabel.text);
    }

    [Fact]
    public void TapMovesByTheRulesAndUndoTakesItBack() {
        Lay(null);
        Lay(game.tableau[0], "-9D", "8S", "7H");
        Lay(game.tableau[1], "9H");
        Lay(game.tableau[2], "AD");
        // Only the tap on 8S moves cards: 8S carries 7H onto the red 9H, which turns 9D face up.
        // AD goes to the first foundation.
        Run("click Game/Cards/7H", "click Game/Cards/8S", "click Game/Cards/AD");
        Assert.Equal("9H 8S 7H", string.Join(" ", game.tableau[1].cards.Select(c => c.name)));
        Assert.True(Card("9D").faceUp);
        Assert.Equal(Card("AD"), game.foundations[0].cards.Single());
        CardBase top = game.stock.cards.Last();
        Run("click Game/Cards/" + top.name);
        Assert.True(game.waste.cards.Single().faceUp);
        // The first undo returns the dealt card to the stock face down. The next three bring pile
        // 0 back as it was laid, with 9D face down again.
        Run("click Bottom/Bar/UndoBtn");
        Assert.False(top.faceUp);
        Assert.Equal(top, game.stock.cards.Last());
        Run("click Bottom/Bar/UndoBtn", "click Bottom/Bar/UndoBtn", "click Bottom/Bar/UndoBtn");
        Assert.Equal(new[] { "9D", "8S", "7H" }, game.tableau[0].cards.Select(c => c.name));
        Assert.False(Card("9D").faceUp);
        // Cards step 30 down per index, so 7H at index 2 sits at y 90, where 5H at index 1 sat at
        // y 120.
        Assert.Equal(new Vector3(-300, 90, 0), Card("7H").GetPosition());
    }

    [Fact]
    public void SlotsTakeCardsByTheKlondikeRules() {
        Lay(null);
        CardSlot foundation = game.foundations[0], pile = game.tableau[0];
        List<CardBase> Cards(params string[] faces) => faces.Select(Card).ToList();
        // A foundation starts only with a single ace, and an empty pile takes only a run that
        // starts with a king.
        Assert.False(foundation.Accepts(Cards("2S")) || foundation.Accepts(Cards("AS", "KH")) || pile.Accepts(Cards("QH")));
        Assert.True(foundation.Accepts(Cards("AS")) && pile.Accepts(Cards("KH", "QS")));
        Lay(foundation, "AS");
        Lay(pile, "-KH");
        // A face-down KH accepts nothing. The same card takes QS once it is laid face up.
        Assert.False(foundation.Accepts(Cards("2C")) || pile.Accepts(Cards("QS")));
        Lay(pile, "KH");
        Assert.True(foundation.Accepts(Cards("2S")) && pile.Accepts(Cards("QS")));
        // QD is the same colour as KH, and JS skips a rank.
        Assert.False(pile.Accepts(Cards("QD")) || pile.Accepts(Cards("JS")));
    }

    [Fact]
    public void AutoCompletePlaysTheCardsHomeOnceAllAreFaceUp() {
        Lay(null);
        for (int suit = 0; suit < 4; ++suit) {
            // Each foundation gets A to J of its suit, and each of the first four piles gets that
            // suit's king under a queen of the other colour. That leaves every card face up and
            // none in the stock.
            Lay(game.foundations[suit], "A 2 3 4 5 6 7 8 9 10 J".Split(' ').Select(r => r + "SHCD"[suit]).ToArray());
            Lay(game.tableau[suit], "K" + "SHCD"[suit], "Q" + "HSDC"[suit]);
        }
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Run("wait 0.05");
        UIAutoComplete prompt = game.uiAutoComplete;
        // The prompt's bottom anchor is 650 in landscape and 500 in portrait. SetLayout is called
        // directly after the second change.
        Assert.Equal(650, prompt.uiWidget.bottomAnchor.absolute);
        Screen.orientation = ScreenOrientation.Portrait;
        prompt.SetLayout();
        Assert.Equal(500, prompt.uiWidget.bottomAnchor.absolute);
        Run("click AutoComplete/Confirm");
        Assert.True(game.autoPlaying);
        WaitFor(() => !game.autoPlaying && !prompt.IsShowing());
        Assert.All(game.foundations, f => Assert.Equal(13, f.cards.Count));
        // With the clip cleared, hiding with a null callback must leave it unset.
        prompt.animation.clip = null;
        prompt.Show(false, null);
        Assert.Null(prompt.animation.clip);
    }

    [Fact]
    public void HintMoveCtrlRunsItsStatesAndCallsBack() {
        Lay(null);
        Lay(game.tableau[0], "5H", "4S");
        game.tableau[0].cards.ForEach(c => c.SetPosition(Vector3.zero));
        // A HintMoveCtrl made outside the scene, with sourceSlot set to pile 1. The run must end
        // with pile 0's cards at pile 1's next two free positions.
        HintMoveCtrl ctrl = new HintMoveCtrl { sourceSlot = game.tableau[1] };
        List<State> states = new List<State>();
        State called = State.none;
        ctrl.HintMove(game.tableau[0].cards.ToList(), null, (s) => called = s);
        // Starting the hint raises the cards' depths, so 4S, the second card, is at 1001.
        Assert.Equal(1001, Card("4S").uiWidget.depth);
        // The loop steps the controller by hand: it sleeps 10 ms and advances an engine frame
        // before each OnUpdate, so the delays can pass. A state is recorded only when it changes,
        // and up to 500 steps (about 5 s) are allowed.
        for (int i = 0; i < 500 && ctrl.state != State.none; ++i) {
            if (states.LastOrDefault() != ctrl.state) {
                states.Add(ctrl.state);
            }
            System.Threading.Thread.Sleep(10);
            Engine.Frame();
            ctrl.OnUpdate();
        }
        Assert.Equal(new[] { State.show_frame, State.delay, State.hint_move, State.delay, State.hide_all }, states);
        Assert.Equal(State.hint_move, called);
        Assert.Equal(game.tableau[1].GetEmptyPosition(2), game.tableau[0].cards.Select(c => c.GetPosition()));
        // The controller's card list is empty once hide_all has finished.
        Assert.Empty(ctrl.cardList);
    }
}
