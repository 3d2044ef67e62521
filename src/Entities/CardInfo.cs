/*
 * Holds one tarot card's text, read from an XML node, along with its deck index and inverted flag.
 * The loader does not set those two, so callers fill them in.
 */
using System;
using System.Xml;

namespace TarotExplorer.Entities
{
    public class CardInfo
    {
        /// <summary>
        /// The values of a card's type in cards.xml; the suits take 0 to 3 in the order
        /// ReadingInformation loads their logos.
        /// </summary>
        public enum CardType
        {
            Cups = 0,
            Pentacles = 1,
            Swords = 2,
            Wands = 3,
            MajorArcana = 4
        }

        public String Name { get; set; }

        public String Title { get; set; }

        public String Meaning { get; set; }

        public String Inverted { get; set; }

        public int Type { get; set; }

        public int Index { get; set; }

        public Boolean IsInverted { get; set; }

        public void LoadFromXMLNode(XmlNode node)
        {
            Name = node.Attributes["name"].Value;
            Title = node.SelectSingleNode("title").InnerText;
            Meaning = node.SelectSingleNode("meaning").InnerText;
            Inverted = node.SelectSingleNode("inverted").InnerText;
            // Type is a number matching CardType's values; this throws if the type element is
            // absent or its text is not an integer.
            Type = Int32.Parse(node.SelectSingleNode("type").InnerText);
        }

        public override bool Equals(object obj)
        {
            // Cards compare equal by Name alone, so the same card drawn upright and drawn inverted
            // counts as equal.
            return ((CardInfo)obj).Name == Name;
        }
    }
}
