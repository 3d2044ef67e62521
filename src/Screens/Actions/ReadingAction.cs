/*
 * Runs the reading step. It lays out one card per spot of the chosen spread under a shared, slowly
 * swaying pivot, lets the player step through positions with left and right, and shows the card
 * type or an exit prompt as popups. LoadContent builds every object that Update and Draw use, so
 * it must run first. The selected index lives here and UpdatePositions copies it into the
 * position-meaning and reading-info displays. While either popup shows, input goes only to it, and
 * confirming the exit prompt raises Continue.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Entities;
using TarotExplorer.Entities.Cameras;
using TarotExplorer.Entities.Displays;
using TarotExplorer.Entities.Helpers;
using TarotExplorer.Entities.Models;
using TarotExplorer.Utils;
using TarotExplorer.Utils.Inputs;
using TarotExplorer.Utils.Sound;

namespace TarotExplorer.Screens.Actions
{
    public class ReadingAction : IAction
    {
        PositionMeaning positionMeaning;
        ReadingInformation readingInfo;
        PopUpCardType popUpCardType;
        PopUpExitReading popUpExitReading;
        GameInfo info;
        /// <summary>
        /// Index into both cards and the spread's spots. It starts at 0 and stays within 0 to
        /// SelectedCardsCount - 1.
        /// </summary>
        int selectedPosition;
        List<Card> cards;

        Selector selector;
        /// <summary>
        /// Parent of every card, so its looping sway moves the whole spread together.
        /// </summary>
        Pivot spreadPivot;

        public event ActionEvent Continue;

        public ReadingAction(GameInfo info)
        {
            this.info = info;
            this.selectedPosition = 0;
        }

        /// <summary>
        /// Returns false in every case; leaving the reading goes through the exit popup, which
        /// raises Continue.
        /// </summary>
        public bool AllowExit()
        {
            return false;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Resets the fixed camera every frame, before the selector and cards are drawn.
            SetCamera();

            // For a spot at Y 0 the 2D selector is drawn before all cards, so every card covers
            // it.
            if (info.SelectedSpread.Spots[selectedPosition].Y == 0)
            {
                UpdateSelector(false);
                selector.Draw(spriteBatch);
            }

            SpriteBatchHelper.BeginDraw3d(spriteBatch);

            foreach (Card card in cards)
            {
                // For a raised spot the 3D batch is closed so the selector can be drawn in 2D just
                // before the selected card. Earlier cards end up under it and the selected card on
                // top.
                if (info.SelectedSpread.Spots[selectedPosition].Y > 0 && card == cards[selectedPosition])
                {
                    SpriteBatchHelper.EndDraw3d(spriteBatch);
                    UpdateSelector(false);
                    selector.Draw(spriteBatch);
                    SpriteBatchHelper.BeginDraw3d(spriteBatch);
                }
                card.Draw();
            }
            SpriteBatchHelper.EndDraw3d(spriteBatch);

            // The overlays come last so they sit above the cards and the selector.
            positionMeaning.Draw(spriteBatch);
            readingInfo.Draw(spriteBatch);
            popUpCardType.Draw(spriteBatch);
            popUpExitReading.Draw(spriteBatch);
        }

        private void SetCamera()
        {
            // Looks from (1.6, 10, -2.6) toward a target 90 units lower and 100 units ahead,
            // giving a downward view onto the spread.
            CameraManager.ActiveCamera.Position = new Vector3(1.6f, 10, -2.6f);
            CameraManager.ActiveCamera.Target = new Vector3(1.6f, -80, 97.4f);
        }

        public void Update(GameTime gameTime)
        {
            foreach (Card card in cards)
            {
                card.Update(gameTime);
            }

            // The card-type popup takes input first, then the exit popup; the selection controls
            // run only when neither is showing.
            if (popUpCardType.IsShowing)
            {
                if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Space) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.X))
                {
                    // Hiding waits until the popup's running animation ends.
                    if (!popUpCardType.IsAnimating)
                    {
                        popUpCardType.Hide();
                    }
                }
                popUpCardType.Update(gameTime);
            }
            else if (popUpExitReading.IsShowing)
            {
                if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Space) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.X))
                {
                    if (!popUpExitReading.IsAnimating)
                    {
                        popUpExitReading.Hide();
                    }
                }
                else if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                {
                    if (!popUpExitReading.IsAnimating)
                    {
                        // Raised without a null check, so a handler must be attached before Enter
                        // or B can confirm the exit.
                        Continue();
                    }
                }
                popUpExitReading.Update(gameTime);
            }
            else
            {
                positionMeaning.Update(gameTime);
                readingInfo.Update(gameTime);
                selector.Update(gameTime);
                spreadPivot.Update(gameTime);

                // The bound reads the display's CurrentPosition, which UpdatePositions keeps equal
                // to selectedPosition.
                if ((KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Left) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.LeftTrigger)) && positionMeaning.CurrentPosition > 0)
                {
                    SoundManager.Play("sounds/OtherButton1");
                    this.selectedPosition--;
                    // The displays take the new index, the camera is reset, and then the selector
                    // moves with animation to the new card.
                    UpdatePositions();
                    SetCamera();
                    UpdateSelector(true);
                }
                else if ((KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Right) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.RightTrigger)) && positionMeaning.CurrentPosition < info.SelectedCardsCount - 1)
                {
                    SoundManager.Play("sounds/OtherButton1");
                    this.selectedPosition++;
                    UpdatePositions();
                    SetCamera();
                    UpdateSelector(true);
                }
                else if ((KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Space) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.X)) && !popUpCardType.IsAnimating)
                {
                    // Shows the type of the SelectedCards entry at the selected index, the same
                    // card drawn at that spot.
                    popUpCardType.SetTypeToShow(info.SelectedCards[selectedPosition].Type);
                    popUpCardType.Show();
                }
                else if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Escape) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.B))
                {
                    if (!popUpExitReading.IsAnimating)
                    {
                        popUpExitReading.Show();
                    }
                }
            }
        }

         public void LoadContent(ContentManager content)
        {
            SoundManager.AddSound("sounds/CardSwish3");
            SoundManager.AddSound("sounds/OtherButton1");
            SoundManager.AddSound("sounds/BackButton1");

            positionMeaning = new PositionMeaning(info.SelectedSpread);
            positionMeaning.LoadContent(content);
            readingInfo = new ReadingInformation(info);
            readingInfo.LoadContent(content);
            popUpExitReading = new PopUpExitReading();
            popUpExitReading.LoadContent(content);

            spreadPivot = new Pivot();
            // Offsets the spread's own position by (6, 0, 10). CreateCardsAnimation copies this
            // translation, so it must be set first.
            spreadPivot.Transformation.Translate = new Vector3(6 + info.SelectedSpread.Position.X, 0 + info.SelectedSpread.Position.Y, 10 + info.SelectedSpread.Position.Z);

            cards = new List<Card>();
            // One card per spot, paired by index with SelectedCards, which must hold at least as
            // many entries as Spots.
            for (int i = 0; i < info.SelectedSpread.Spots.Count; i++)
            {
                SpotInfo spot = info.SelectedSpread.Spots[i];
                Card card = new Card(info.SelectedCards[i]);
                card.LoadContent(content);
                card.LoadTexture();
                card.Parent = spreadPivot;
                // Spot units are scaled down and X is mirrored: a spot at (10, 6, 3) lands at (-2,
                // 2, 1) relative to the pivot.
                card.Transformation.Translate = new Vector3(-spot.X / 5, spot.Y / 3, spot.Z / 3);
                // Adds the spot's Y rotation and 180 about Z to the card's existing rotation.
                card.Transformation.Rotate += new Vector3(0, spot.RotY, 180);
                cards.Add(card);
            }

            selector = new Selector();
            selector.LoadContent(content);

            CreateCardsAnimation();

            SetCamera();
            // Pushes the starting index 0 into the displays.
            UpdatePositions();

            // Created last, yet both Update and Draw use it, so neither may run before LoadContent
            // finishes.
            popUpCardType = new PopUpCardType();
            popUpCardType.LoadContent(content);
        }

        private void CreateCardsAnimation()
        {

            spreadPivot.Animation = new Animation3d();
            // Six keyframes play in a loop, each keeping the pivot's translation and scale and
            // tilting its rotation by a small offset; every frame passes the same 0 and 5000
            // arguments.
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate, spreadPivot.Transformation.Rotate + new Vector3(0, -6f, 0), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate, spreadPivot.Transformation.Rotate + new Vector3(-8, 6, 0), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate, spreadPivot.Transformation.Rotate + new Vector3(8, 0, 0), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate, spreadPivot.Transformation.Rotate + new Vector3(0, 0, 8), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate, spreadPivot.Transformation.Rotate + new Vector3(8, -6, -8), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(spreadPivot.Transformation.Translate, spreadPivot.Transformation.Rotate + new Vector3(-8, 6, 0), spreadPivot.Transformation.Scale), 0, 5000));
            spreadPivot.Animation.Loop = true;
            spreadPivot.Animation.Play();
        }

        private void UpdatePositions()
        {
            positionMeaning.CurrentPosition = selectedPosition;
            readingInfo.CurrentPosition = selectedPosition;
        }

        private void UpdateSelector(bool animate)
        {
            // Places the selector at the translation part of the selected card's world matrix.
            selector.SetPosition(cards[selectedPosition].GetWorldMatrix().Translation, animate);
        }
    }
}
