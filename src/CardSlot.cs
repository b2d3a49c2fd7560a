using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pile of cards on the table, each offset from the one below.
/// </summary>
public class CardSlot : MonoBehaviour {
    public List<CardBase> cards = new List<CardBase>();
    public Vector3 offset;
    public bool foundation;

    /// <summary>
    /// The count positions that continue the pile.
    /// </summary>
    public List<Vector3> GetEmptyPosition(int count) {
        List<Vector3> positions = new List<Vector3>();
        for (int i = 0; i < count; ++i) {
            positions.Add(transform.localPosition + offset * (cards.Count + i));
        }
        return positions;
    }

    /// <summary>
    /// Klondike: a foundation takes one card, an ace when empty, then the same suit one up; a
    /// tableau pile takes a king when empty, then the other colour one down on a face-up card.
    /// </summary>
    public bool Accepts(List<CardBase> moving) {
        CardBase card = moving[0];
        CardBase top = cards.Count > 0 ? cards[cards.Count - 1] : null;
        if (foundation) {
            return moving.Count == 1 && (top == null ? card.rank == 1 : card.suit == top.suit && card.rank == top.rank + 1);
        }
        return top == null ? card.rank == 13 : top.faceUp && card.suit % 2 != top.suit % 2 && card.rank == top.rank - 1;
    }
}
