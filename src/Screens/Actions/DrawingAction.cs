/*
 * Runs the card-picking step of a reading. LoadContent lays the shuffled deck (info.CardsToSelect)
 * out as a 78-card arc and builds one spot per spread position as children of a slowly swaying
 * pivot. Update moves a raised highlight left or right, throttled to one step per 100 ms, and
 * Enter or A either picks the highlighted card or, once enough are picked, plays a sound and
 * raises Continue. A pick pauses the sway, flies the card from the arc to its spot, and when the
 * flight ends parents the card to the pivot and resumes the sway. LoadContent must run before
 * Update or Draw, because the lists, sprites and pivot are created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TarotExplorer.Entities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Utils;
using TarotExplorer.Utils.Inputs;
using Microsoft.Xna.Framework.Input;
using TarotExplorer.Entities.Cameras;
using TarotExplorer.Entities.Models;
using TarotExplorer.Configuration;
using TarotExplorer.Entities.Displays;
using TarotExplorer.Entities.Helpers;
using TarotExplorer.Utils.Sound;

namespace TarotExplorer.Screens.Actions
{
    public class DrawingAction : IAction
    {
        private Sprite instructions;
        private Sprite completedInstructions;
        private GameInfo info;
        /// <summary>
        /// Index into cards of the raised card; it is -1 until LoadContent calls SelectCard(0,
        /// false).
        /// </summary>
        private int selectedCardIndex;
        /// <summary>
        /// Milliseconds since the last left or right step; a held direction steps again only after
        /// more than 100.
        /// </summary>
        private double elapsedTime;
        private List<Card> cards;
        private List<Card> selectedCards;
        /// <summary>
        /// The card currently flying to its spot; while it is non-null, Enter or A cannot start
        /// another pick.
        /// </summary>
        private Card animationCard;
        private Pivot spreadPivot;
        private List<Spot> spots;
        private FontManager fontCounter;
        private CardInformation cardInformation;
        private Glow glow;

        public DrawingAction(GameInfo info)
        {
            this.info = info;
            // The picked list is replaced here, so SelectedCardsCount starts at zero for this
            // step.
            this.info.SelectedCards = new List<CardInfo>();
            selectedCards = new List<Card>();

            selectedCardIndex = -1;
        }

        #region IAction Members

        public bool AllowExit()
        {
            return true;
        }

        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            // The glow is drawn before the 3D batches, so the cards and spots render over it.
            glow.Draw(spriteBatch);
            SpriteBatchHelper.BeginDraw3d(spriteBatch);
            foreach (Card card in selectedCards)
            {
                card.Draw();
            }
            foreach (Spot spot in spots)
            {
                spot.Draw();
            }
            if (animationCard != null)
            {
                animationCard.Draw();
            }
            SpriteBatchHelper.EndDraw3d(spriteBatch);

            // The arc and the counter are drawn only while picks remain; for example, with 3 cards
            // to pick and 1 picked, the counter reads "choose 2 more cards...".
            if (info.SelectedCardsCount < info.SelectedSpread.CardsToSelect)
            {
                instructions.Draw(spriteBatch,
                    new Point(0, ScreenConfiguration.Height - instructions.Height));

                SpriteBatchHelper.BeginDraw3d(spriteBatch);
                foreach (Card card in cards)
                {
                    card.Draw();
                }
                SpriteBatchHelper.EndDraw3d(spriteBatch);
                fontCounter.DrawString("choose " + (info.SelectedSpread.CardsToSelect - info.SelectedCardsCount) +
                    " more cards...", spriteBatch, new Vector2(904, 480), Color.White);
            }
            else
            {
                completedInstructions.Draw(spriteBatch,
                    new Point(0, ScreenConfiguration.Height - completedInstructions.Height));
            }

            cardInformation.Draw(spriteBatch);
        }

        public void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            elapsedTime += gameTime.ElapsedGameTime.Milliseconds;
            foreach (Card card in selectedCards)
            {
                card.Update(gameTime);
            }
            foreach (Card card in cards)
            {
                card.Update(gameTime);
            }
            foreach (Spot spot in spots)
            {
                spot.Update(gameTime);
            }
            if (animationCard != null)
            {
                animationCard.Update(gameTime);
            }
            spreadPivot.Update(gameTime);
            cardInformation.Update(gameTime);

            // The glow follows the world position of the most recently settled card, and it is
            // updated only after at least one card has landed.
            if (selectedCards.Count > 0)
            {
                glow.Update(gameTime);
                glow.SetPosition(selectedCards[selectedCards.Count - 1].GetWorldMatrix().Translation);
            }

            if ((KeyboardInput.IsKeyPressed(Keys.Enter) || GamePadInput.IsButtonPressed(Buttons.A)))
            {
                // SelectedCardsCount grows when a pick starts, not when it lands, so it already
                // counts the card that is still in flight.
                if (info.SelectedCardsCount < info.SelectedSpread.CardsToSelect && animationCard == null)
                {
                    SelectNewCard();
                }
                else if (info.SelectedCardsCount == info.SelectedSpread.CardsToSelect)
                {
                    SoundManager.Play("sounds/NextButton3");
                    Continue();
                }
            }
            if (KeyboardInput.IsKeyDown(Keys.Left) || GamePadInput.IsButtonDown(Buttons.LeftThumbstickLeft) ||
                GamePadInput.IsButtonDown(Buttons.DPadLeft))
            {
                // Each step resets elapsedTime, so a held key repeats about every 100 ms; the
                // return stops a right step from also running in the same frame.
                if (selectedCardIndex > 0 && elapsedTime > 100)
                {
                    elapsedTime = 0;
                    SelectCard(selectedCardIndex - 1, true);
                    return;
                }
            }
            if (KeyboardInput.IsKeyDown(Keys.Right) || GamePadInput.IsButtonDown(Buttons.LeftThumbstickRight) ||
                GamePadInput.IsButtonDown(Buttons.DPadRight))
            {
                // The index is bounded by the arc's current length, which shrinks by one with each
                // pick.
                if (selectedCardIndex < cards.Count - 1 && elapsedTime > 100)
                {
                    elapsedTime = 0;
                    SelectCard(selectedCardIndex + 1, true);
                }
            }
        }

        /// <summary>
        /// Picks the highlighted card: it records the card's info, starts the card's flight to the
        /// next free spot, removes the card from the arc, and raises a new card in its place.
        /// </summary>
        private void SelectNewCard()
        {
            StopAnimation();
            SoundManager.Play("sounds/CardSwish3");
            // The card is added first, so SelectedCardsCount - 1 below is this card's spot; the
            // first pick gives a count of 1 and uses spots[0].
            info.SelectedCards.Add(cards[selectedCardIndex].Info);
            cards[selectedCardIndex].LoadTexture();
            cardInformation.ShowCard(cards[selectedCardIndex].Info);
            Card card = cards[selectedCardIndex];
            card.Animation = new Animation3d();
            card.Animation.AddKeyFrame(new KeyFrame3d(cards[selectedCardIndex].
                Transformation, 0, 700));
            Transformation3d final = new Transformation3d();
            // The target is the spot's world matrix because the card has no parent yet, while the
            // spot's own transform is relative to the pivot.
            final.Matrix = spots[info.SelectedCardsCount - 1].GetWorldMatrix();
            final.Scale = new Vector3(1f);
            // The final keyframe is scaled to 1 and turned a further 180 degrees about Z compared
            // with the spot.
            final.Rotate += new Vector3(0, 0, 180);
            card.Animation.AddKeyFrame(new KeyFrame3d(final, 0, 0));
            card.Animation.Loop = false;
            card.Animation.Type = Animation3d.AnimationType.Smooth;
            card.Animation.Finished += new Animation3d.FinishedDelegate(Animation_Finished);
            card.Animation.Play();
            // Removing the card from the arc stops it being drawn, updated or navigated there
            // while it flies.
            cards.Remove(card);
            animationCard = card;
            // If the last card of the arc was picked, the highlight moves to the new last card;
            // for example, picking index 77 of 78 leaves 77 cards and an index of 76.
            if (selectedCardIndex >= cards.Count)
            {
                selectedCardIndex = cards.Count - 1;
            }
            // changePrevious is false because the card that was raised has already left the arc;
            // this call only raises the card that now sits at the index.
            SelectCard(selectedCardIndex, false);
        }

        private void StopAnimation()
        {
            // The sway is paused during a flight, so the spot whose world matrix the flight
            // targets stays where the card lands.
            spreadPivot.Animation.Stop();
        }

        private void PlayAnimation()
        {
            spreadPivot.Animation.Play();
        }

        /// <summary>
        /// Runs when a flight ends. SelectedCardsCount has not changed since the pick, so count - 1
        /// still names this card's spot.
        /// </summary>
        private void Animation_Finished()
        {
            spots[info.SelectedCardsCount - 1].Visible = false;
            animationCard.Transformation = spots[info.SelectedCardsCount - 1].Transformation;
            animationCard.ObjectTransformation = spots[info.SelectedCardsCount - 1].ObjectTransformation;
            // Both orientations get 180 degrees about Z; an upright card also gets 180 degrees
            // about Y, while an inverted card gets 0 about Y.
            animationCard.ObjectTransformation.Rotate += new Vector3(0, animationCard.Info.IsInverted ? 0 : 180, 180);
            // Parenting the card to the pivot makes it sway with the spread from now on, using the
            // spot's local transforms copied above.
            animationCard.Parent = spreadPivot;
            selectedCards.Add(animationCard);
            animationCard = null;
            PlayAnimation();
            glow.Show();
        }

        /// <summary>
        /// Lowers the raised card by 1 on Z and clears its animation when changePrevious is true,
        /// then raises the card at the new index by 1; pass false when no card is raised at the
        /// current index.
        /// </summary>
        private void SelectCard(int newSelectedCardIndex, bool changePrevious)
        {
            if (changePrevious)
            {
                cards[selectedCardIndex].Animation = null;
                cards[selectedCardIndex].Transformation.Translate =
                    new Vector3(cards[selectedCardIndex].Transformation.Translate.X,
                        cards[selectedCardIndex].Transformation.Translate.Y,
                        cards[selectedCardIndex].Transformation.Translate.Z - 1f);
            }
            selectedCardIndex = newSelectedCardIndex;
            cards[selectedCardIndex].Transformation.Translate += new Vector3(0, 0, 1);
        }

        private bool HasCard(CardInfo card)
        {
            return info.SelectedCards.Contains(card);
        }

        /// <summary>
        /// Builds the arc from info.CardsToSelect, which must hold at least maxCards entries, then
        /// builds the spread's spots and pivot and places the camera.
        /// </summary>
        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            SoundManager.AddSound("sounds/CardSwish3");
            SoundManager.AddSound("sounds/NextButton3");
            SoundManager.AddSound("sounds/OtherButton1");

            instructions = new Sprite(
                content.Load<Texture2D>("graphics/drawing_instructions"));

            completedInstructions = new Sprite(
                content.Load<Texture2D>("graphics/drawing_completed_instructions"));

            fontCounter = new FontManager(content.Load<SpriteFont>("fonts/drawing_counter"));

            cardInformation = new CardInformation();
            cardInformation.LoadContent(content);

            glow = new Glow();
            glow.LoadContent(content);

            cards = new List<Card>();

            for (int i = 0; i < GameConfiguration.maxCards; ++i)
            {
                float spread = 22f;
                // The cards span 22 degrees around 90: card 0 sits at 79 degrees and card 77 at
                // about 100.7 degrees, because -11 + 22 * 77 / 78 is about 10.7.
                double angle = MathHelper.PiOver2 + MathHelper.ToRadians(-spread / 2f + spread * i / GameConfiguration.maxCards);
                double rayon = 70;
                Card card = new Card(info.CardsToSelect[i]);
                card.LoadContent(content);
                // On a circle of radius 70 shifted back by 70, card 39 lands at X -1.2, Z 7.7 and
                // card 0 at about X 12.2, Z 6.4; each card is 1/600 higher than the one before.
                card.Transformation.Translate =
                    new Vector3((float)(rayon * Math.Cos(angle)) - 1.2f,
                        i / 600f - 10f,
                        (float)(rayon * Math.Sin(angle)) - (float)rayon + 7.7f);
                // The Y turn is 2.5 times the card's angular offset, so card 0 is turned 27.5
                // degrees and card 39 is turned 0.
                card.Transformation.Rotate =
                    new Vector3(0,
                        -MathHelper.ToDegrees(2.5f * ((float)angle - MathHelper.PiOver2)),
                        0);
                cards.Add(card);
            }
            // The first card starts raised; no card was raised before, so changePrevious is false.
            SelectCard(0, false);

            spreadPivot = new Pivot();
            // The pivot is offset by the spread's stored position, with X negated.
            spreadPivot.Transformation.Translate = new Vector3(-4.9f -
                info.SelectedSpread.Position.X, 6f + info.SelectedSpread.Position.Y,
                -0.5f + info.SelectedSpread.Position.Z);

            spots = new List<Spot>();
            for (int i = 0; i < info.SelectedSpread.Spots.Count; ++i)
            {
                SpotInfo spot = info.SelectedSpread.Spots[i];
                Spot newSpot = new Spot();
                newSpot.LoadContent(content);
                newSpot.Parent = spreadPivot;
                // Layout coordinates are scaled down: X is divided by 5 and negated, and Y and Z
                // are divided by 3.
                newSpot.Transformation.Translate = new Vector3(-spot.X / 5f, 
                    spot.Y / 3f, spot.Z / 3f);
                newSpot.Transformation.Rotate = new Vector3(0, spot.RotY, 0);
                // The spread with index 0 is lifted by a further 2 units on Y.
                if (info.SelectedSpread.Index == 0)
                {
                    newSpot.Transformation.Translate += new Vector3(0, 2f, 0);
                }
                spots.Add(newSpot);
            }
            CreateSpotsAnimation();
            CameraManager.ActiveCamera.Position = new Vector3(0, 20.89f, -15.9f);
            CameraManager.ActiveCamera.Target = new Vector3(0, -69, 84.1f);
        }

        /// <summary>
        /// Builds a looping sway of six 5000-unit keyframes, each a few degrees away from the
        /// pivot's rotation at the time of this call; the keyframes share the pivot's translation
        /// and scale, so only the orientation drifts.
        /// </summary>
        private void CreateSpotsAnimation()
        {
            spreadPivot.Animation = new Animation3d();
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate,
                spreadPivot.Transformation.Rotate + new Vector3(0, -6, 0), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate,
                spreadPivot.Transformation.Rotate + new Vector3(-8, 6, 0), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate,
                spreadPivot.Transformation.Rotate + new Vector3(8, 0, 0), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate,
                spreadPivot.Transformation.Rotate + new Vector3(0, 0, 8), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate,
                spreadPivot.Transformation.Rotate + new Vector3(8, -6, -8), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate,
                spreadPivot.Transformation.Rotate + new Vector3(-8, 6, 0), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.Loop = true;
            spreadPivot.Animation.Play();
        }

        public event ActionEvent Continue;
        #endregion
    }
}
