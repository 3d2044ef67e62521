/*
 * Runs the shuffle step of a reading. LoadContent reads the deck from Config\cards.xml, builds a
 * stack of 78 card models, and makes a first random draw into info.CardsToSelect. Space or X
 * starts a background thread that redraws the order and gives every stacked card a jitter
 * animation, and Enter or A plays a sound and raises Continue; neither key is taken while card 0's
 * jitter runs or the thread is alive. When card 0's animation finishes, there is a one-in-ten
 * chance of a pop-up showing a random card, and while it is up, Enter or A only hides it. Each
 * frame fades the previous frame over the new one to leave a trail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TarotExplorer.Entities;
using TarotExplorer.Entities.Cameras;
using TarotExplorer.Entities.Displays;
using TarotExplorer.Entities.Helpers;
using TarotExplorer.Utils;
using System.Threading;
using TarotExplorer.Utils.Inputs;
using TarotExplorer.Configuration;
using System.Xml;
using TarotExplorer.Utils.Sound;
using TarotExplorer.Entities.Models;

namespace TarotExplorer.Screens.Actions
{
    public class ShuffleAction : IAction
    {
        private Sprite instructions;
        private GameInfo info;
        /// <summary>
        /// The card list is read by the update thread and by the shuffle thread.
        /// </summary>
        private volatile List<Card> cards;
        /// <summary>
        /// Number of stacked card models, equal to the deck size.
        /// </summary>
        private int animatedCards = GameConfiguration.maxCards;
        private Random random;
        private PopUpDropCard popUpDropCard;
        private Thread thread;
        /// <summary>
        /// The full deck in file order; SortCards draws from a copy, so this list keeps every card.
        /// </summary>
        private List<CardInfo> cardInfos;
        /// <summary>
        /// Holds the last composited frame, which is faded over the next one.
        /// </summary>
        private ResolveTexture2D colorBuffer;

        public ShuffleAction(GameInfo info)
        {
            this.info = info;
            // The seed is the millisecond part of the current time, so it is a value from 0 to
            // 999.
            this.random = new Random(DateTime.Now.Millisecond);
        }
        
        #region IAction Members

        public bool AllowExit()
        {
            return true;
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            SpriteBatchHelper.BeginDraw3d(spriteBatch);
            foreach (Card card in cards)
            {
                card.Draw();
            }
            SpriteBatchHelper.EndDraw3d(spriteBatch);
            DrawMotionBlur(spriteBatch);
            instructions.Draw(spriteBatch, 
                new Point(0, ScreenConfiguration.Height - instructions.Height));

            popUpDropCard.Draw(spriteBatch);
        }

        /// <summary>
        /// Draws the previous frame over the current one at alpha 160 of 255, resolves the result
        /// into colorBuffer for use in the next frame, and draws it back to the screen unblended.
        /// </summary>
        private void DrawMotionBlur(SpriteBatch spriteBatch)
        {
            byte alpha = 160;
            spriteBatch.Draw(colorBuffer, Vector2.Zero, new Color(255, 255, 255, alpha));
            spriteBatch.End();
            ScreenManager.GetDevice().ResolveBackBuffer(colorBuffer);
            spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.None);
            spriteBatch.Draw(colorBuffer, Vector2.Zero, Color.White);
            spriteBatch.End();
            SpriteBatchHelper.EndDraw3d(spriteBatch);
        }
        
        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            foreach(Card card in cards)
            {
                card.Update(gameTime);
            }
            // While the pop-up is showing, Enter or A only hides it and shuffle input is ignored.
            if (!popUpDropCard.IsShowing)
            {
                // Input is only taken once the first card's animation has stopped and the shuffle
                // thread has ended, so a new shuffle can't start while one is still running.
                if ((cards[0].Animation == null || cards[0].Animation.IsStopped()) && (thread == null || !thread.IsAlive))
                {
                    if (KeyboardInput.IsKeyPressed(Keys.Enter) || GamePadInput.IsButtonPressed(Buttons.A))
                    {
                        SoundManager.Play("sounds/NextButton3");
                        Continue();
                    }
                    else if (KeyboardInput.IsKeyPressed(Keys.Space) || GamePadInput.IsButtonPressed(Buttons.X))
                    {
                        SoundManager.Play("sounds/CardSwish1");
                        thread = new Thread(new ThreadStart(SortAndShuffle));
                        // As a background thread, it does not keep the process running on exit.
                        thread.IsBackground = true;
                        thread.Start();
                    }
                }
            }
            else
            {
                if (KeyboardInput.IsKeyPressed(Keys.Enter) || GamePadInput.IsButtonPressed(Buttons.A))
                {
                    popUpDropCard.Hide();
                }
            }
            popUpDropCard.Update(gameTime);
        }
        
        private void SortAndShuffle()
        {
            SortCards();
            ShuffleAnimation();
        }
        
        /// <summary>
        /// Draws all maxCards cards in random order without replacement, and each card is inverted
        /// with a 50% chance; cards.xml must supply at least maxCards cards.
        /// </summary>
        private void SortCards()
        {
            info.CardsToSelect = new List<CardInfo>();
            List<CardInfo> cardInfos = new List<CardInfo>();
            cardInfos.AddRange(this.cardInfos);
            for (int i = 0; i < GameConfiguration.maxCards; ++i)
            {
                int pos = random.Next(0, cardInfos.Count);
                bool isInverted = random.Next(0, 2) != 0;
                // IsInverted is set on the CardInfo objects taken from this.cardInfos, not on
                // copies made by this method.
                cardInfos[pos].IsInverted = isInverted;
                info.CardsToSelect.Add(cardInfos[pos]);
                cardInfos.RemoveAt(pos);
            }
        }
        
        /// <summary>
        /// Each stacked card gets three keyframes: its current transform, a moved copy, and a copy
        /// with the original translation, so it jumps aside and returns.
        /// </summary>
        private void ShuffleAnimation()
        {
            for (int i = 0; i < animatedCards; ++i)
            {
                cards[i].Animation = new Animation3d();
                cards[i].Animation.AddKeyFrame(new KeyFrame3d(cards[i].Transformation, 400, 800));
                Transformation3d moved = cards[i].Transformation.Clone();
                // random.Next excludes its upper bound, so X moves by -8 to 7 and Y by -2 to 1.
                moved.Translate += new Vector3(-8 + random.Next(0, 16), -2 + random.Next(0, 4), 0);
                cards[i].Animation.AddKeyFrame(new KeyFrame3d(moved, 0, 800));
                Transformation3d back = cards[i].Transformation.Clone();
                back.Translate = new Vector3(cards[i].Transformation.Translate.X, cards[i].Transformation.Translate.Y, cards[i].Transformation.Translate.Z);
                cards[i].Animation.AddKeyFrame(new KeyFrame3d(back, 0, 0));
                cards[i].Animation.Loop = false;
                cards[i].Animation.Play();
            }
            // Only card 0 reports when it finishes; Update also checks card 0 to decide whether
            // the shuffle is over.
            cards[0].Animation.Finished += new Animation3d.FinishedDelegate(Animation_Finished);
        }
        
        private void Animation_Finished()
        {
            // Next(0, 10) equals 0 one time in ten.
            bool showPopUp = random.Next(0, 10) == 0;
            if(showPopUp)
            {
                // The pop-up card is taken from the full deck in file order, not from the drawn
                // order.
                int randomCard = random.Next(0, GameConfiguration.maxCards);
                popUpDropCard.Show(cardInfos[randomCard]);
            }
        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            SoundManager.AddSound("sounds/CardSwish1");
            SoundManager.AddSound("sounds/NextButton3");

            instructions = new Sprite(
                content.Load<Texture2D>("graphics/shuffle_instructions"));

            popUpDropCard = new PopUpDropCard();
            popUpDropCard.LoadContent(content);

            // The spread's layout and position are loaded by name here, and the number of picks is
            // set to its spot count, so the drawing step has one spot for each pick.
            info.SelectedSpread.Spots = LoaderManager.LoadSpotsLayout(info.SelectedSpread.Name);
            info.SelectedSpread.Position = LoaderManager.LoadPositionLayout(info.SelectedSpread.Name);
            info.SelectedSpread.CardsToSelect = info.SelectedSpread.Spots.Count;
            cards = new List<Card>();
            for (int i = 0; i < animatedCards; ++i)
            {
                Card card = new Card(null);
                card.LoadContent(content);
                // -animatedCards/2 is integer division, giving -39, so the stack runs from -0.585
                // for i = 0 to 0.57 for i = 77.
                card.Transformation.Translate += new Vector3(0, (-animatedCards/2 + i) * 0.015f, 0);
                cards.Add(card);
            }
            LoadCards();
            // LoadCards must run before SortCards, which copies cardInfos; this first draw means
            // Continue has a random order even without a shuffle.
            SortCards();
            
            CameraManager.ActiveCamera.Position = new Vector3(0, 6.69f, -7.89f);
            CameraManager.ActiveCamera.Target = new Vector3(0, -83.31f, 92.11f);
            PresentationParameters pp = ScreenManager.GetDevice().PresentationParameters;
            // The buffer matches the back buffer's size and format so it can receive resolves;
            // clearing it and resolving it once makes the first trail transparent black.
            colorBuffer = new ResolveTexture2D(ScreenManager.GetDevice(),
                pp.BackBufferWidth, pp.BackBufferHeight, 1, pp.BackBufferFormat);
            ScreenManager.GetDevice().Clear(Color.TransparentBlack);
            ScreenManager.GetDevice().ResolveBackBuffer(colorBuffer);
        }
        
        private void LoadCards()
        {
            XmlDocument doc = new XmlDocument();
            // The path is relative to the working directory.
            doc.Load("Config\\cards.xml");
            cardInfos = new List<CardInfo>();
            foreach (XmlNode node in doc.SelectNodes("root/card"))
            {
                CardInfo cardInfo = new CardInfo();
                cardInfo.LoadFromXMLNode(node);
                // Index is the card's position in the file, starting at 0.
                cardInfo.Index = cardInfos.Count;
                cardInfos.Add(cardInfo);
            }
        }


        public event ActionEvent Continue;
        #endregion
    }
}
