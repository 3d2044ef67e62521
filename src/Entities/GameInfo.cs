/*
 * Carries one reading's state between actions: the chosen spread, controller index, the shuffled
 * deck to pick from and the picked cards.
 */
using System.Collections.Generic;

namespace TarotExplorer.Entities
{
    public class GameInfo
    {
        public SpreadInfo SelectedSpread { get; set; }
        public int ControllerIndex { get; set; }
        public List<CardInfo> CardsToSelect { get; set; }
        public List<CardInfo> SelectedCards { get; set; }
        public int SelectedCardsCount
        {
            get { return SelectedCards.Count; }
        }
    }
}
