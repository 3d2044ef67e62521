/*
 * Tests that pin down behaviour the game relies on: 3D pose matrices, word wrapping, key edge
 * detection, music auto-advance and mute, the shipped card and spread data, 2D and 3D animation
 * timing, text scrolling, card-name casing and screen navigation. The helpers at the top build a
 * game time from milliseconds, load a font manager, capture the text recorded for one drawn frame,
 * and read the card list from Config/cards.xml. Many tests act on static state such as the
 * keyboard, MediaPlayer, MusicManager, ScreenManager, the current directory and the thread
 * culture. The data test restores the directory and culture it changes in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TarotExplorer.Entities;
using TarotExplorer.Entities.Helpers;
using TarotExplorer.Screens;
using TarotExplorer.Screens.Actions;
using TarotExplorer.Utils;
using TarotExplorer.Utils.Inputs;
using TarotExplorer.Utils.Sound;
using Xunit;

namespace TarotExplorer.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Wraps a duration in milliseconds as the game time handed to Update; tests use it as the
        /// length of one step.
        /// </summary>
        static GameTime Time(double milliseconds)
        {
            return new GameTime(TimeSpan.FromMilliseconds(milliseconds));
        }

        /// <summary>
        /// Each call loads the test font through a new content manager, so no font state carries
        /// over between calls.
        /// </summary>
        static FontManager Font()
        {
            return new FontManager(new ContentManager().Load<SpriteFont>("fonts/test"));
        }

        /// <summary>
        /// What drawing gives in the stand-in's record of a frame.
        /// </summary>
        static string Drawn(Action<SpriteBatch> draw)
        {
            SpriteBatch spriteBatch = new SpriteBatch(null);
            // The frame is opened before Begin and closed after End, so LastFrame holds only what
            // the draw callback produced.
            ScreenTrace.BeginFrame();
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend);
            draw(spriteBatch);
            spriteBatch.End();
            ScreenTrace.EndFrame();
            return ScreenTrace.LastFrame;
        }

        /// <summary>
        /// Reads the cards from Config under the build output's base directory, one CardInfo per
        /// root/card node, in document order.
        /// </summary>
        static List<CardInfo> Cards()
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config", "cards.xml"));
            List<CardInfo> cards = new List<CardInfo>();
            foreach (XmlNode node in doc.SelectNodes("root/card"))
            {
                CardInfo card = new CardInfo();
                card.LoadFromXMLNode(node);
                // Index is set after LoadFromXMLNode to the card's position in file order,
                // counting from 0, so the first card read has Index 0.
                card.Index = cards.Count;
                cards.Add(card);
            }
            return cards;
        }

        [Fact]
        public void Transformation3dMatrixSetThenGetGivesTheSameMatrix()
        {
            Transformation3d pose = new Transformation3d(new Vector3(1, -2, 3), new Vector3(20, -35, 170), new Vector3(.05f));
            Matrix matrix = pose.Matrix;
            Transformation3d copy = new Transformation3d();
            copy.Matrix = matrix;
            // An affine matrix is known by where it takes the origin and the three axes.
            foreach (Vector3 point in new[] { Vector3.Zero, new Vector3(1, 0, 0), Vector3.Up, Vector3.Forward })
            {
                Vector3 expected = Vector3.Transform(point, matrix), actual = Vector3.Transform(point, copy.Matrix);
                Assert.Equal(expected.X, actual.X, 4);
                Assert.Equal(expected.Y, actual.Y, 4);
                Assert.Equal(expected.Z, actual.Z, 4);
            }
            // A point straight up from the origin, short of length 1, lies at +90 degrees.
            Assert.Equal(MathHelper.PiOver2, QuaternionHelper.ArcTanAngle(0, 0.8f));
        }

        [Fact]
        public void FormatStringBreaksBetweenWordsWithinTheWidth()
        {
            FontManager font = Font();
            // "one two three" at width 70 breaks after "two", so a break lands between words. The
            // third case keeps a newline already in the text and adds no other break.
            Assert.Equal("one two\nthree", font.FormatString("one two three", 70));
            Assert.Equal("elephants\nant", font.FormatString("elephants ant", 50));
            Assert.Equal("a b\nc", font.FormatString("a b\nc", 100));
        }

        [Fact]
        public void AKeyIsPressedOnTheUpdateItGoesDownOnly()
        {
            // Enter is held across two frames and released on the third. Traced: frame 1 is down
            // and pressed, frame 2 is still down but not pressed, and frame 3 is neither.
            // IsKeyPressed is true only on the frame the key goes from up to down.
            Keyboard.Hold(2, Keys.Enter);
            bool[] pressed = new bool[3], down = new bool[3];
            for (int i = 0; i < 3; i++)
            {
                Keyboard.NextFrame();
                KeyboardInput.Update(Time(16));
                pressed[i] = KeyboardInput.IsKeyPressed(Keys.Enter);
                down[i] = KeyboardInput.IsKeyDown(Keys.Enter);
            }
            Assert.Equal(new[] { true, false, false }, pressed);
            Assert.Equal(new[] { true, true, false }, down);
        }

        [Fact]
        public void MusicPlayerStartsTheNextSongWhenNoneIsPlayingButNotWhileMuted()
        {
            MusicManager.Content = new ContentManager();
            // With nothing playing, one Update starts a song. A second Update while it plays keeps
            // the same song, and Stop followed by Update brings in a different one.
            MusicManager.Stop();
            MusicPlayer.Instance.Update();
            Song first = MusicManager.GetCurrentSong();
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            MusicPlayer.Instance.Update();
            Assert.Same(first, MusicManager.GetCurrentSong());
            MusicManager.Stop();
            MusicPlayer.Instance.Update();
            Assert.NotSame(first, MusicManager.GetCurrentSong());

            // EnableMute pauses the player. While muted, Update leaves a stopped manager alone and
            // the current song stays the same. After DisableMute, the next Update starts a new
            // song and the player is Playing again.
            MusicPlayer.Instance.EnableMute();
            Assert.Equal(MediaState.Paused, MediaPlayer.State);
            MusicManager.Stop();
            Song muted = MusicManager.GetCurrentSong();
            MusicPlayer.Instance.Update();
            Assert.Same(muted, MusicManager.GetCurrentSong());
            MusicPlayer.Instance.DisableMute();
            MusicPlayer.Instance.Update();
            Assert.NotSame(muted, MusicManager.GetCurrentSong());
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
        }

        [Fact]
        public void TheShippedDataLoadsAsTheGameReadsIt()
        {
            // LoaderManager resolves Config against the current directory, as the temporary-folder
            // part below relies on, so the directory is first pointed at the build output.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            List<CardInfo> cards = Cards();
            // A tarot deck has 78 cards, 22 of them Major Arcana. The test checks that every name
            // is unique and every Type is a defined CardType value.
            Assert.Equal(78, cards.Count);
            Assert.Equal(78, cards.Select(card => card.Name).Distinct().Count());
            Assert.All(cards, card => Assert.True(Enum.IsDefined(typeof(CardInfo.CardType), card.Type)));
            Assert.Equal(22, cards.Count(card => card.Type == (int)CardInfo.CardType.MajorArcana));
            List<SpreadInfo> spreads = LoaderManager.LoadSpreads();
            Assert.Equal(7, spreads.Count);
            foreach (SpreadInfo spread in spreads)
            {
                // For each spread there must be at least one spot, and one position meaning per
                // spot with non-blank title and text. The LoadPositionLayout result is not
                // checked; the call only has to complete.
                List<SpotInfo> spots = LoaderManager.LoadSpotsLayout(spread.Name);
                LoaderManager.LoadPositionLayout(spread.Name);
                List<PositionMeaningInfo> positions = LoaderManager.LoadPositionMeanings(spread.Name);
                Assert.NotEmpty(spots);
                Assert.Equal(spots.Count, positions.Count);
                Assert.All(positions, position => Assert.False(string.IsNullOrWhiteSpace(position.Title) || string.IsNullOrWhiteSpace(position.Text)));
            }

            // A layout with decimals reads the same where the comma is the decimal separator.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "Config"));
            File.WriteAllText(Path.Combine(folder, "Config", "layouts.xml"),
                "<root><spread name=\"S\" x=\"0.5\" y=\"0\" z=\"0\"><spot x=\"1.5\" y=\"0\" z=\"-2.25\" rotY=\"90\" title=\"T\">t</spot></spread></root>");
            // The culture is saved so that the finally block can restore it, along with the
            // directory, and delete the temporary folder even when an assertion fails.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Directory.SetCurrentDirectory(folder);
                // de-DE uses a comma as the decimal separator, so these values read back exactly
                // only if the layout parse does not follow the thread culture.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                SpotInfo spot = LoaderManager.LoadSpotsLayout("S").Single();
                Assert.Equal(new[] { 1.5f, 0, -2.25f, 90 }, new[] { spot.X, spot.Y, spot.Z, spot.RotY });
                // The spread element's own x attribute is what LoadPositionLayout returns as X.
                Assert.Equal(0.5f, LoaderManager.LoadPositionLayout("S").X);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MotionAnimationInterpolatesLoopsAndFinishes()
        {
            MotionAnimation animation = new MotionAnimation();
            // The first frame lasts 100 ms and the second lasts 0. At 50 ms every value is halfway
            // to the second frame: X 0→100 gives 50, rotation 0→90 gives 45, scale reaches 1.5
            // toward 2, and alpha reaches 128 toward 0.
            animation.Add(new MotionFrame(new Transformation(new Point(0, 0), 0), 100));
            animation.Add(new MotionFrame(new Transformation(new Point(100, 10), 90, 2, 0), 0));
            int finished = 0;
            animation.Finished += () => finished++;
            animation.Play();
            animation.Update(Time(50));
            Assert.Equal(50, animation.CurrentTransformation.Position.X);
            Assert.Equal(45f, animation.CurrentTransformation.Rotation);
            Assert.Equal(1.5f, animation.CurrentTransformation.Scale);
            Assert.Equal(128, animation.CurrentTransformation.Alpha);
            // At exactly 100 ms the animation is still playing. The 10 ms after that end it, raise
            // Finished once, and leave X on the last frame's 100.
            animation.Update(Time(50));
            Assert.True(animation.IsPlaying);
            animation.Update(Time(10));
            Assert.False(animation.IsPlaying);
            Assert.Equal(1, finished);
            Assert.Equal(100, animation.CurrentTransformation.Position.X);

            // When looping, the 140 ms total wraps at the 100 ms length to 40 ms in, so X is 40.
            // Wrapping does not raise Finished, which stays at 1.
            animation.Loop = true;
            animation.Play();
            animation.Update(Time(130));
            animation.Update(Time(10));
            Assert.Equal(40, animation.CurrentTransformation.Position.X);
            Assert.True(animation.IsPlaying);
            Assert.Equal(1, finished);
        }

        [Fact]
        public void Animation3dHoldsThenBlendsToTheNextKeyframeAndStopsAfterTheLast()
        {
            Animation3d animation = new Animation3d();
            animation.Type = Animation3d.AnimationType.Normal;
            // The first keyframe holds its pose for 100 ms and then blends over 200 ms to the
            // next. At 50 ms X is still 0. At 200 ms it is 100 ms into the 200 ms blend, so it is
            // halfway: X 5 and Y rotation 45.
            animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(Vector3.Zero, Vector3.Zero, new Vector3(1)), 100, 200));
            animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(new Vector3(10, 0, 0), new Vector3(0, 90, 0), new Vector3(1)), 0, 0));
            int finished = 0;
            animation.Finished += () => finished++;
            animation.Play();
            animation.Update(Time(50));
            Assert.Equal(0f, animation.GetTransformation().Translate.X);
            animation.Update(Time(150));
            Assert.Equal(5f, animation.GetTransformation().Translate.X, 3);
            Assert.Equal(45f, animation.GetTransformation().Rotate.Y, 3);
            // At 400 ms the last pose is reached, but the animation still reports running. Only
            // the next update stops it and raises Finished once.
            animation.Update(Time(200));
            Assert.Equal(10f, animation.GetTransformation().Translate.X);
            Assert.False(animation.IsStopped());
            animation.Update(Time(1));
            Assert.True(animation.IsStopped());
            Assert.Equal(1, finished);

            // On the update that reaches the next keyframe, that keyframe holds its own pose.
            animation = new Animation3d();
            animation.Type = Animation3d.AnimationType.Normal;
            for (int x = 0; x <= 20; x += 10)
            {
                animation.AddKeyFrame(new KeyFrame3d(new Transformation3d(new Vector3(x, 0, 0), Vector3.Zero, new Vector3(1)), 100, 100));
            }
            animation.Play();
            // With keyframes at X 0, 10 and 20, each holding 100 ms and blending over 100 ms, 210
            // ms passes the second keyframe by 10 ms. X is exactly 10 because that time falls
            // inside the second keyframe's hold.
            animation.Update(Time(210));
            Assert.Equal(10f, animation.GetTransformation().Translate.X);
        }

        [Fact]
        public void TextAreaScrollsWithinItsText()
        {
            TextArea area = new TextArea(new Rectangle(0, 0, 100, 40), new GraphicsDevice(new PresentationParameters()));
            area.AddText(Font(), "one two three four five six", Color.White);
            // The text wraps within the 100-wide area, and MaxScroller comes out at 30. Setting
            // positions outside 0 to 30 clamps them, so 100 becomes 30 and -5 becomes 0.
            Assert.Equal(60 - 40 + 10, area.MaxScroller);
            area.ScrollerPosition = 100;
            Assert.Equal(30, area.ScrollerPosition);
            area.ScrollerPosition = -5;
            Assert.Equal(0, area.ScrollerPosition);
            area.ScrollerPosition = 30;
            // After the text is cleared and replaced by one short line, the position of 30 drops
            // to 0, and 5 also clamps to 0, so there is nothing left to scroll.
            area.ClearText();
            area.AddText(Font(), "short", Color.White);
            Assert.Equal(0, area.ScrollerPosition);
            area.ScrollerPosition = 5;
            Assert.Equal(0, area.ScrollerPosition);
        }

        [Fact]
        public void SetCardNameUpperCasesTheNameButTheAndOf()
        {
            RichText text = new RichText(new Rectangle(0, 0, 300, 20));
            // Each quoted item is one string drawn by the RichText. Words are upper-cased except
            // "of" and "the", and "The" at the start is drawn lower-case.
            TextHelper.SetCardName(text, "Ace of Cups", Font(), Font(), Color.White);
            Assert.Equal("\"ACE \" \"of  \" \"CUPS\"", Drawn(text.Draw));
            TextHelper.SetCardName(text, "The Fool", Font(), Font(), Color.White);
            Assert.Equal("\"the \" \"FOOL\"", Drawn(text.Draw));
        }

        [Fact]
        public void TheShuffleAndTheDrawingLeaveForTheTitleButTheReadingAsksFirst()
        {
            using (GameRun run = new GameRun())
            {
                // Escape during the shuffle, and Back during the drawing, both return to
                // StartScreen. Reaching the reading takes Enter, a 0.2 s wait, Enter, a 1 s wait,
                // then A.
                JobTests.OpenSpread(run);
                run.Press(Keys.Escape);
                Assert.IsType<StartScreen>(ScreenManager.Top);
                JobTests.OpenSpread(run);
                run.Press(Keys.Enter);
                run.Press(Buttons.Back);
                Assert.IsType<StartScreen>(ScreenManager.Top);
                JobTests.OpenSpread(run);
                run.Press(Keys.Enter);
                run.Seconds(0.2);
                run.Press(Keys.Enter);
                run.Seconds(1);
                run.Press(Buttons.A);
                Assert.IsType<ReadingAction>(JobTests.Step(run));
                // In the reading, Escape followed by B leaves the reading step in place, and the
                // drawn frame contains the exit-reading popup.
                run.Press(Keys.Escape);
                run.Press(Buttons.B);
                Assert.IsType<ReadingAction>(JobTests.Step(run));
                Assert.Contains("graphics/popup_exit_reading", run.Frame);
            }
        }

        [Fact]
        public void ReadingPositionsStopAtTheEndsAndThePanelFollows()
        {
            using (GameRun run = new GameRun())
            {
                GameInfo info = new GameInfo();
                info.SelectedSpread = LoaderManager.LoadSpreads()[1];
                // Spots are loaded and set on the spread before ReadingAction is built from info,
                // and the first three cards from cards.xml fill the positions.
                info.SelectedSpread.Spots = LoaderManager.LoadSpotsLayout(info.SelectedSpread.Name);
                info.SelectedCards = Cards().Take(3).ToList();
                ReadingAction reading = new ReadingAction(info);
                reading.LoadContent(run.Game.Content);
                // Each step presses one key, runs two keyboard-and-reading update frames, and
                // returns the text of one drawn frame.
                Func<Keys, string> step = key =>
                {
                    Keyboard.Press(key);
                    for (int i = 0; i < 2; i++)
                    {
                        Keyboard.NextFrame();
                        KeyboardInput.Update(Time(16));
                        reading.Update(Time(16));
                    }
                    return Drawn(reading.Draw);
                };
                // Left on the first position stays on "The Past". Right moves to the second and
                // third positions, where the panel names the second and third cards read. A
                // further Right stays on "The Future".
                Assert.Contains("\"The Past\"", step(Keys.Left));
                string middle = step(Keys.Right);
                Assert.Contains("\"The Present\"", middle);
                Assert.Contains("\"MAGICIAN\"", middle);
                string last = step(Keys.Right);
                Assert.Contains("\"The Future\"", last);
                Assert.Contains("\"HIGH \" \"PRIESTESS\"", last);
                Assert.Contains("\"The Future\"", step(Keys.Right));
            }
        }
    }
}
