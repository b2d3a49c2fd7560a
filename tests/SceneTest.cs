using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program's scene with a PlayerPrefs file of its own, and keeps what it prints.
/// </summary>
public class SceneTest {
    protected StringWriter log = new StringWriter();
    protected string prefs = Path.GetTempFileName();
    protected GameControl game;
    protected UIBottom bottom;

    public SceneTest() {
        File.Delete(prefs);
        Console.SetOut(log);
        Restart();
    }

    protected void Restart() {
        Scene.Start(prefs);
        game = GameControl.gameControl;
        bottom = game.uiBottom;
    }

    protected void Run(params string[] commands) {
        foreach (string command in commands) {
            Scene.Run(command.StartsWith("click ") ? "click Root/" + command.Substring(6) : command);
        }
    }

    protected void WaitFor(Func<bool> done) {
        for (int i = 0; i < 250 && !done(); ++i) {
            Run("wait 0.02");
        }
        Assert.True(done());
    }

    protected CardBase Card(string face) {
        return GameObject.Find("Root/Game/Cards/" + face).GetComponent<CardBase>();
    }

    /// <summary>
    /// Puts the faces on the slot ("-": face down), or with no slot every card face down in the stock.
    /// </summary>
    protected void Lay(CardSlot slot, params string[] faces) {
        List<CardSlot> slots = new[] { game.stock, game.waste }.Concat(game.foundations).Concat(game.tableau).ToList();
        foreach (CardBase card in slot == null ? slots.SelectMany(s => s.cards).ToList() : faces.Select(f => Card(f.TrimStart('-')))) {
            slots.ForEach(s => s.cards.Remove(card));
            card.faceUp = slot != null && !faces.Contains("-" + card.name);
            (slot ?? game.stock).cards.Add(card);
        }
    }
}
