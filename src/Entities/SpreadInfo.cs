/*
 * Describes a spread: its name, description, index, number of cards to pick, spot layout and 3D
 * offset; Spots starts as an empty list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace TarotExplorer.Entities
{
    public class SpreadInfo
    {
        public SpreadInfo()
        {
            Spots = new List<SpotInfo>();
        }
        public string Name { get; set; }
        public string Description { get; set; }
        public int Index { get; set; }
        public int CardsToSelect { get; set; }
        public List<SpotInfo> Spots { get; set; }
        public Vector3 Position { get; set; }
    }
}
