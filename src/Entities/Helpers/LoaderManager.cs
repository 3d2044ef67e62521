/*
 * Reads spread definitions and layouts from XML files under Config, loading the file again on
 * every call. Spots and position meanings both come from a spread's spot elements in layouts.xml,
 * so the two lists have the same order and length. The spread list comes from spreads.xml in
 * document order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace TarotExplorer.Entities.Helpers
{
    public class LoaderManager
    {
        public static List<SpotInfo> LoadSpotsLayout(String spreadName)
        {
            XmlDocument info = new XmlDocument();
            info.Load("Config\\layouts.xml");

            // The spread name goes into the XPath as written; a name that matches no spread gives
            // an empty node list and so an empty result.
            XmlNodeList spots = info.SelectNodes("root/spread[@name='"+spreadName+"']/spot");

            List<SpotInfo> ret = new List<SpotInfo>();

            SpotInfo spot;
            foreach (XmlNode node in spots)
            {
                // Numbers are parsed with the invariant culture, so a dot is the decimal separator
                // whatever the machine's locale; a missing attribute throws.
                spot = new SpotInfo(
                    float.Parse(node.Attributes["x"].Value, CultureInfo.InvariantCulture),
                    float.Parse(node.Attributes["y"].Value, CultureInfo.InvariantCulture),
                    float.Parse(node.Attributes["z"].Value, CultureInfo.InvariantCulture),
                    float.Parse(node.Attributes["rotY"].Value, CultureInfo.InvariantCulture)
                    );

                ret.Add(spot);
            }

            return ret;
        }

        /// <summary>
        /// Title and text of each position of a spread, in the order of its spots.
        /// </summary>
        public static List<PositionMeaningInfo> LoadPositionMeanings(String spreadName)
        {
            XmlDocument info = new XmlDocument();
            info.Load("Config\\layouts.xml");

            XmlNodeList spots = info.SelectNodes("root/spread[@name='" + spreadName + "']/spot");

            List<PositionMeaningInfo> ret = new List<PositionMeaningInfo>();
            foreach (XmlNode node in spots)
            {
                PositionMeaningInfo position = new PositionMeaningInfo();
                position.Title = node.Attributes["title"].Value;
                // InnerText is the spot's body text, including the text of any child elements.
                position.Text = node.InnerText;
                ret.Add(position);
            }

            return ret;
        }

        public static List<SpreadInfo> LoadSpreads()
        {
            List<SpreadInfo> spreads = new List<SpreadInfo>();

            XmlDocument info = new XmlDocument();
            info.Load("Config\\spreads.xml");

            XmlNodeList nodeSpreads = info.GetElementsByTagName("spread");

            int index = 0;
            foreach (XmlNode node in nodeSpreads)
            {

                SpreadInfo spread = new SpreadInfo();
                spread.Name = node.Attributes["name"].Value;
                spread.Description = node.InnerText;
                // Index is the spread's position in spreads.xml, counting from 0.
                spread.Index = index;
                // The card count is fixed at 3 for every spread rather than read from the file.
                spread.CardsToSelect = 3;
                spreads.Add(spread);
                index++;
            }

            return spreads;
        }

        internal static Vector3 LoadPositionLayout(string spreadName)
        {
            XmlDocument info = new XmlDocument();
            info.Load("Config\\layouts.xml");

            // Here the spread element itself carries x, y and z; if no spread matches, node is
            // null and reading its attributes throws.
            XmlNode node = info.SelectSingleNode("root/spread[@name='" + spreadName + "']");

            return new Vector3{
                X = float.Parse(node.Attributes["x"].Value, CultureInfo.InvariantCulture),
                Y = float.Parse(node.Attributes["y"].Value, CultureInfo.InvariantCulture),
                Z = float.Parse(node.Attributes["z"].Value, CultureInfo.InvariantCulture),
            };
        }
    }
}
