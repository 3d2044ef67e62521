/*
 * Shows the details of one card picked in a reading. These are a parchment panel with the card's
 * name, an "inverted" label, scrollable title, meaning and inverted-meaning text, a suit or major
 * arcana logo, and the card as a 3D model in its own viewport. Calls must come in order:
 * LoadContent first, then CurrentPosition, because the setter fills the text and creates the card
 * that Update and Draw use. Enter or A switches zoom: AnimateCard turns the model toward the
 * camera, AnimateParchment fades a blurred parchment, and isZoom picks what Draw shows. Holding up
 * or down scrolls the text.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TarotExplorer.Entities.Actions;
using TarotExplorer.Entities.Cameras;
using TarotExplorer.Entities.Helpers;
using TarotExplorer.Entities.Models;
using TarotExplorer.Screens;
using TarotExplorer.Utils;
using TarotExplorer.Utils.Inputs;
using TarotExplorer.Utils.Sound;

namespace TarotExplorer.Entities.Displays
{
    public class ReadingInformation
    {
        Sprite background;
        Sprite backgroundMotionBlur;
        FontManager fontName;
        FontManager fontNameItalic;
        FontManager fontInverted;

        FontManager fontInformationTitle;
        FontManager fontInformationInverted;
        FontManager fontInformationMeaning;
        FontManager fontInformationInvertedMeaning;

        FontManager fontZoomName;
        FontManager fontZoomNameItalic;
        /// <summary>
        /// Milliseconds since the last scroll step, used to throttle scrolling while a key is held.
        /// </summary>
        double elapsedTime;

        GameInfo info;
        Color color;
        Color invertedColor;

        TextArea textAreaInformation;
        Sprite arrowUp;
        Sprite arrowDown;
        RichText textName;
        RichText textZoomName;
        /// <summary>
        /// True while the card is zoomed; Draw then shows only the zoom name and back hint.
        /// </summary>
        bool isZoom;
        Sprite zoomBack;
        /// <summary>
        /// Fixed camera pose that Draw applies to the shared active camera every frame. The target
        /// is far along a line pointing down and forward, so it mainly sets the view direction.
        /// </summary>
        Vector3 cameraTarget;
        Vector3 cameraPosition;
        Card card;

        Sprite majorArcanaLogo;
        MotionAnimation majorArcanaLogoAnimation;
        Sprite[] minorArcanaLogos;
        MotionAnimation motionBlurAnimation;
        ContentManager content;

        int currentPosition;
        /// <summary>
        /// Index into info.SelectedCards. Setting it rebuilds everything for that card: both name
        /// texts, a new 3D card, the info text, and zoom and scroll reset.
        /// </summary>
        public int CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;

                TextHelper.SetCardName(textName, info.SelectedCards[value].Name, fontName, fontNameItalic, Color.Black);
                TextHelper.SetCardName(textZoomName, info.SelectedCards[value].Name, fontZoomName, fontZoomNameItalic, Color.White);
                isZoom = false;
                LoadCard();

                textAreaInformation.ClearText();
                textAreaInformation.AddText(fontInformationTitle, info.SelectedCards[value].Title, color);
                textAreaInformation.AddText(fontInformationMeaning, info.SelectedCards[value].Meaning, color);
                textAreaInformation.AddText(fontInformationInverted, "[ inverted meaning ]", color);
                textAreaInformation.AddText(fontInformationInvertedMeaning, info.SelectedCards[value].Inverted, color);
                // Each new card starts with its text scrolled to the top.
                textAreaInformation.ScrollerPosition = 0;
            }
        }

        /// <summary>
        /// Creates a new Card for the current position. Besides the constructor's Y turn for
        /// inverted cards, it turns the model 180 on Z, tilts it -6 on X and lifts it by .18.
        /// Lighting is off so the texture shows unshaded.
        /// </summary>
        void LoadCard()
        {
            card = new Card(info.SelectedCards[currentPosition]);
            card.LoadContent(content);
            card.LoadTexture();
            card.ObjectTransformation.Rotate += new Vector3(0, 0, 180);
            card.Transformation.Rotate = new Vector3(-6, 0, 0);
            card.LightingEnabled = false;
            card.Transformation.Translate = new Vector3(0, .18f, 0);
        }

        public ReadingInformation(GameInfo info)
        {
            this.info = info;
            // Brown used for the info text, and a lighter brown for the "inverted" label.
            color = new Color(102, 51, 0);
            invertedColor = new Color(153, 102, 0);
            elapsedTime = 0;
            isZoom = false;
            cameraPosition = new Vector3(.04f, 2.599F, -3.59F);
            cameraTarget = new Vector3(.04f, -87.4F, 96.4F);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            Point position = new Point(646, 128);

            // During a parchment fade the blurred panel is drawn with the animated alpha. When
            // zooming back out, isZoom is already false, so the zoom name is drawn here until the
            // fade ends.
            if (motionBlurAnimation != null && motionBlurAnimation.IsPlaying)
            {
                this.backgroundMotionBlur.Draw(spriteBatch, position, 0, 1, motionBlurAnimation.CurrentTransformation.Alpha);
                if(!isZoom)
                    textZoomName.Draw(spriteBatch);
            }

            if (isZoom)
            {
                textZoomName.Draw(spriteBatch);
                this.zoomBack.Draw(spriteBatch, new Point(860, 606));
            }
            else if (motionBlurAnimation == null || !motionBlurAnimation.IsPlaying)
            {

                background.Draw(spriteBatch, position);

                textName.Draw(spriteBatch);
                if (info.SelectedCards[CurrentPosition].IsInverted)
                {
                    fontInverted.DrawStringCenteredInRect("inverted", spriteBatch, new Rectangle(position.X + 33, position.Y + 98, 484, 22), invertedColor);
                }
                textAreaInformation.Draw(spriteBatch);
                if (textAreaInformation.ScrollerPosition > 0)
                {
                    arrowUp.Draw(spriteBatch, new Point(position.X + 488, position.Y + 350));
                }
                if (textAreaInformation.ScrollerPosition < textAreaInformation.MaxScroller)
                {
                    arrowDown.Draw(spriteBatch, new Point(position.X + 488, position.Y + 500));
                }

                // The major arcana logo spins through its animation. Any other Type is used as the
                // index into the four-entry minorArcanaLogos array, so it must be 0 to 3.
                if (info.SelectedCards[currentPosition].Type == (int)CardInfo.CardType.MajorArcana)
                {
                    majorArcanaLogo.Draw(spriteBatch, majorArcanaLogoAnimation);
                }
                else
                {
                    minorArcanaLogos[info.SelectedCards[currentPosition].Type].Draw(spriteBatch, new Point(765, 314));
                }
            }

            // The 3D card is drawn outside the sprite batch. BeginDraw3d ends the batch, the
            // viewport is cut to the card's area, and the camera is set to this view. EndDraw3d
            // then restarts the batch, so later sprites and the caller's End still have a Begin to
            // pair with.
            SpriteBatchHelper.BeginDraw3d(spriteBatch);

            ViewportManager.SetViewport(new Rectangle(567, 212, 696, 391));
            CameraManager.ActiveCamera.Position = cameraPosition;
            CameraManager.ActiveCamera.Target = cameraTarget;
            card.Draw();
            ViewportManager.RestoreViewport();

            SpriteBatchHelper.EndDraw3d(spriteBatch);
        }

        public void Update(GameTime gameTime)
        {
            // card is created by the CurrentPosition setter, so that must run before the first
            // Update.
            card.Update(gameTime);
            if (motionBlurAnimation != null)
            {
                motionBlurAnimation.Update(gameTime);
            }
            if (isZoom)
            {
                // While zoomed, only Enter or A does anything, and only once the card has finished
                // animating, so a zoom can't be reversed halfway.
                if ((KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A)) && !card.IsAnimating())
                {
                    SoundManager.Play("sounds/CardSwish2");
                    isZoom = false;
                    AnimateCard(false);
                    AnimateParchment(false);
                }
            }
            else
            {
                // Held-key scrolling moves one step whenever more than 10 ms have passed. At about
                // 16 ms per frame, that is one step every frame. Enter is checked inside this gate
                // as well.
                elapsedTime += gameTime.ElapsedGameTime.Milliseconds;
                if (elapsedTime > 10)
                {
                    if (KeyboardInput.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Down) || GamePadInput.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickDown))
                    {
                        textAreaInformation.ScrollerPosition++;
                        elapsedTime = 0;
                    }
                    else if (KeyboardInput.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Up) || GamePadInput.IsButtonDown(Microsoft.Xna.Framework.Input.Buttons.RightThumbstickUp))
                    {
                        textAreaInformation.ScrollerPosition--;
                        elapsedTime = 0;
                    }
                    else if (KeyboardInput.IsKeyPressed(Microsoft.Xna.Framework.Input.Keys.Enter) || GamePadInput.IsButtonPressed(Microsoft.Xna.Framework.Input.Buttons.A))
                    {
                        if (!card.IsAnimating())
                        {
                            SoundManager.Play("sounds/CardSwish2");
                            isZoom = true;
                            AnimateCard(true);
                            AnimateParchment(true);
                        }
                    }
                }

                // The major arcana logo only spins while not zoomed.
                majorArcanaLogoAnimation.Update(gameTime);
            }
        }

        /// <summary>
        /// Builds the blurred-parchment fade. When zooming in, alpha goes from 255 to 0 over 200
        /// ms, so the blur fades away as the card comes forward. When zooming out, alpha is 0 for
        /// 600 ms, then rises to 255 over 200 ms. That is 800 ms in all, after which Draw shows the
        /// full panel again.
        /// </summary>
        private void AnimateParchment(bool zoom)
        {
            motionBlurAnimation = new MotionAnimation();
            if (!zoom)
            {
                motionBlurAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(Point.Zero, 0, 0, (byte)(zoom ? 255 : 0)), 600));
            }
            motionBlurAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(Point.Zero, 0, 0, (byte)(zoom ? 255 : 0)), 200));
            motionBlurAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(Point.Zero, 0, 0, (byte)(zoom ? 0 : 255)), 0));
            motionBlurAnimation.Loop = false;
            motionBlurAnimation.Play();
        }

        /// <summary>
        /// Builds a two-keyframe move from the card's current transformation to a zoomed or rest
        /// pose. Zooming in tilts X by -39, or by +52 and 180 on Y for an inverted card, and moves
        /// it by (.02, .12, -1). Zooming out applies the opposite tilt and offset. An inverted card
        /// turns 180 on Y again, so the two half turns return it to its first orientation.
        /// </summary>
        private void AnimateCard(bool zoom)
        {
            card.Animation = new Animation3d();

            if (zoom)
            {
                card.Animation.AddKeyFrame(new KeyFrame3d(card.Transformation, 0, 800));

                // Cloned so the first keyframe keeps the start pose while the copy gets the
                // offsets.
                Transformation3d final = card.Transformation.Clone();
                final.Rotate += new Vector3(card.Info.IsInverted ? 52 : -39, card.Info.IsInverted ? 180 : 0, 0);
                final.Translate += new Vector3(.02f, .12f, -1);
                card.Animation.AddKeyFrame(new KeyFrame3d(final, 0, 0));
            }
            else
            {
                card.Animation.AddKeyFrame(new KeyFrame3d(card.Transformation, 0, 800));

                Transformation3d final = card.Transformation.Clone();
                final.Rotate += new Vector3(card.Info.IsInverted ? -52 : 39, card.Info.IsInverted ? 180 : 0, 0);
                final.Translate += new Vector3(-.02f, -.12f, 1);
                card.Animation.AddKeyFrame(new KeyFrame3d(final, 0, 0));
            }

            card.Animation.Loop = false;
            card.Animation.Play();
        }

        public void LoadContent(ContentManager content)
        {
            SoundManager.AddSound("sounds/CardSwish2");
            // Stored because each CurrentPosition change calls LoadCard, which loads a new card
            // with it.
            this.content = content;
            fontName = new FontManager(content.Load<SpriteFont>("fonts/reading_name"));
            fontNameItalic = new FontManager(content.Load<SpriteFont>("fonts/reading_name_italic"));
            fontInverted = new FontManager(content.Load<SpriteFont>("fonts/reading_inverted"));
            // The normal name and the zoom name share one rectangle; isZoom and the fade decide
            // which one is drawn.
            textName = new RichText(new Rectangle(679, 186, 484, 22));
            fontInformationTitle = new FontManager(content.Load<SpriteFont>("fonts/reading_information_title"));
            fontInformationMeaning = new FontManager(content.Load<SpriteFont>("fonts/reading_information_meaning"));
            fontInformationInverted = new FontManager(content.Load<SpriteFont>("fonts/reading_information_inverted"));
            fontInformationInvertedMeaning = new FontManager(content.Load<SpriteFont>("fonts/reading_information_inverted_meaning"));
            background = new Sprite(content.Load<Texture2D>("graphics/reading_information"));
            backgroundMotionBlur = new Sprite(content.Load<Texture2D>("graphics/reading_information_blur"));

            majorArcanaLogo = new Sprite(content.Load<Texture2D>("graphics/reading_major_arcana_icon"), new Point(54, 54));
            majorArcanaLogoAnimation = new MotionAnimation();
            // The major arcana logo stays at (765, 314) and turns from 0 to 360 over 10000 ms,
            // looping.
            majorArcanaLogoAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(new Point(765, 314), 0), 10000));
            majorArcanaLogoAnimation.Add(new MotionFrame(new TarotExplorer.Utils.Transformation(new Point(765, 314), 360), 0));
            majorArcanaLogoAnimation.Loop = true;
            majorArcanaLogoAnimation.Play();

            arrowDown = new Sprite(content.Load<Texture2D>("graphics/reading_arrow_down"));
            arrowUp = new Sprite(content.Load<Texture2D>("graphics/reading_arrow_up"));
            // Text area for title, meaning and inverted meaning. The setter clears and refills it,
            // and its ScrollerPosition and MaxScroller drive the arrows.
            textAreaInformation = new TextArea(new Rectangle(716, 478, 415, 144), ScreenManager.GetDevice());

            fontZoomName = new FontManager(content.Load<SpriteFont>("fonts/reading_zoom_name"));
            fontZoomNameItalic = new FontManager(content.Load<SpriteFont>("fonts/reading_zoom_name_italic"));
            textZoomName = new RichText(new Rectangle(679, 186, 484, 22));
            zoomBack = new Sprite(content.Load<Texture2D>("graphics/reading_zoom_back"));

            // The order of the array (cups, pentacles, swords, wands) is the order of the Type
            // values used to index it in Draw.
            minorArcanaLogos = new Sprite[4];
            minorArcanaLogos[0] = new Sprite(content.Load<Texture2D>("graphics/reading_minor_arcana_cups"), new Point(44, 73));
            minorArcanaLogos[1] = new Sprite(content.Load<Texture2D>("graphics/reading_minor_arcana_pentacles"), new Point(44, 73));
            minorArcanaLogos[2] = new Sprite(content.Load<Texture2D>("graphics/reading_minor_arcana_swords"), new Point(44, 73));
            minorArcanaLogos[3] = new Sprite(content.Load<Texture2D>("graphics/reading_minor_arcana_wands"), new Point(44, 73));

        }
    }

}
