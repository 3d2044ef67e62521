/*
 * Fills a RichText with a card name in upper case, except the words THE and OF, which are
 * lower-cased and drawn in the italic font, with a space between words. For example "Ace of Cups"
 * becomes "ACE ", "of  " in italics, then "CUPS", since "of" gets an extra space before the usual
 * separator.
 */
using System;
using System.Linq;
using TarotExplorer.Utils;
using Microsoft.Xna.Framework.Graphics;

namespace TarotExplorer.Entities.Helpers
{
    public class TextHelper
    {
        public static void SetCardName(RichText richText, string name, FontManager font, FontManager fontItalic, Color color)
        {
            richText.ClearText();

            string[] lowerCases = new string[] { "THE", "OF" };

            // Splitting on single spaces turns doubled spaces into empty words, which are added in
            // the regular font.
            string[] cardNameComponents = name.ToUpper().Split(' ');

            for (int i = 0; i < cardNameComponents.Length; i++)
            {
                FontManager currentFont = font;

                if (lowerCases.Contains(cardNameComponents[i]))
                {
                    currentFont = fontItalic;
                    cardNameComponents[i] = cardNameComponents[i].ToLower();
                    if (cardNameComponents[i] == "of")
                        cardNameComponents[i] = cardNameComponents[i]+" ";
                }

                richText.AddText(currentFont, cardNameComponents[i] + (i < cardNameComponents.Length - 1 ? " " : ""), color);
            }
        }
    }
}
