/*
 * Each test starts a GameRun, drives it with simulated keys, pad buttons and frame ticks, then
 * checks the screen on top, the text record of the last frame and the console output of sounds,
 * music and the Guide. Where the state under test is private, it is read by reflection through
 * GameRun.Field. OpenSpread and ToReading chain presses to reach later stages, and Step and Info
 * then read the top screen's private action and info fields. ScreenManager, CameraManager,
 * Guide.IsTrialMode and MediaPlayer are reached statically, so a test that changes one of them
 * restores it before the next test starts.
 */
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TarotExplorer.Entities;
using TarotExplorer.Entities.Cameras;
using TarotExplorer.Screens;
using TarotExplorer.Screens.Actions;
using Xunit;

namespace TarotExplorer.Tests
{
    /// <summary>
    /// One test a job of ../shared/JOBS.md, through the game as the program runs it.
    /// </summary>
    public class JobTests
    {
        internal static void OpenSpread(GameRun run)
        {
            // The first Enter leaves the title for the spread menu, and the second opens the
            // spread the menu has selected, which is Single Card unless the menu was moved.
            run.Press(Keys.Enter);
            run.Press(Keys.Enter);
            Assert.IsType<GameScreen>(ScreenManager.Top);
            // One more frame runs so the new GameScreen has updated once before callers read its
            // fields or the frame.
            run.Tick();
        }

        internal static IAction Step(GameRun run)
        {
            // This works only while the top screen has a private instance field named action. If
            // there is no such field, GetField gives null and GetValue then throws.
            return run.Field<IAction>(ScreenManager.Top, "action");
        }

        internal static GameInfo Info(GameRun run)
        {
            return run.Field<GameInfo>(ScreenManager.Top, "info");
        }

        static void ToReading(GameRun run)
        {
            // From the shuffle, Enter starts the drawing, Enter picks the first raised card, and
            // after the card's one-second move Enter starts the reading. The pauses are the ones
            // the drawing test uses.
            OpenSpread(run);
            run.Press(Keys.Enter);
            run.Seconds(0.2);
            run.Press(Keys.Enter);
            run.Seconds(1);
            run.Press(Keys.Enter);
            Assert.IsType<ReadingAction>(Step(run));
        }

        [Fact]
        public void StartShowsTheLoadingScreenThenTheTitleOverTheVideo()
        {
            // Passing false keeps the constructor from waiting for the title, so the loading
            // screen can be seen on top before any frame runs.
            using (GameRun run = new GameRun(false))
            {
                Assert.IsType<LoadingScreen>(ScreenManager.Top);
                Assert.Equal("camera", CameraManager.ActiveCamera.Name);
                run.Tick();
                Assert.Equal("graphics/loading_screen graphics/logo_small_stars x2 graphics/loading_logo", run.Frame);
                // The loading is timed in real time, so frames are run until the title appears
                // instead of for a fixed count.
                run.Until(() => ScreenManager.Top is StartScreen);
                // One frame is ticked so the title has drawn once and the frame record shows it.
                run.Tick();
                Assert.Equal("videos/elvolor_cloud_anim6_audio graphics/background_lens graphics/background_waves graphics/logo_big_stars graphics/start_screen graphics/press_start", run.Frame);
            }
        }

        [Fact]
        public void TitleStartsTheMenuAndEscapeOpensTheQuitPopup()
        {
            using (GameRun run = new GameRun())
            {
                run.Press(Keys.Enter);
                Assert.Contains("sound: sounds/NextButton3", run.Output);
                // The trailing space matches the menu graphic alone and not
                // graphics/main_menu_selector.
                Assert.Contains("graphics/main_menu ", run.Frame);
                run.Press(Keys.Escape);
                // The first Escape returns from the menu to the title, and the second opens the
                // quit popup over it.
                run.Press(Keys.Escape);
                Assert.EndsWith("graphics/press_start graphics/popup_darken graphics/popup_really_quit", run.Frame);
            }
        }

        [Fact]
        public void QuitInTrialShowsTheFullVersionScreenForTenSecondsThenEnds()
        {
            using (GameRun run = new GameRun())
            {
                run.Press(Keys.Escape);
                // The second Escape closes the popup that the first one opened; the assertion
                // after half a second checks that.
                run.Press(Keys.Escape);
                run.Seconds(0.5);
                Assert.DoesNotContain("popup_really_quit", run.Frame);
                run.Press(Keys.Escape);
                // Trial mode is on by default, so confirming the quit shows the full version
                // screen instead of ending.
                run.Press(Keys.Enter);
                Assert.IsType<FullVersionScreen>(ScreenManager.Top);
                // With 570 frames the 10-second screen is still up. The next 60 frames bring the
                // total past 10 s, after which no screen remains and the music has stopped.
                run.Seconds(9.5);
                Assert.Equal("graphics/full_version_screen", run.Frame);
                run.Seconds(1);
                Assert.Null(ScreenManager.Top);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
            }
        }

        [Fact]
        public void QuitWithTheFullVersionOrTheCloseButtonEndsAtOnce()
        {
            using (GameRun run = new GameRun())
            {
                // IsTrialMode is static. Restoring it in finally keeps a failing press from
                // leaving later tests in full version mode.
                Guide.IsTrialMode = false;
                try
                {
                    run.Press(Keys.Escape);
                    run.Press(Keys.Enter);
                }
                finally
                {
                    Guide.IsTrialMode = true;
                }
                Assert.Null(ScreenManager.Top);
            }
            using (GameRun run = new GameRun())
            {
                // The window's close button ends the game loop with no quit popup.
                run.Game.Exit();
                Thread music = run.Field<Thread>(run.Game, "musicThread");
                // A foreground thread still running after Exit would keep the process alive, so
                // the thread must have ended or be a background thread.
                Assert.False(music.IsAlive && !music.IsBackground, "the music thread keeps the closed game's process alive");
                // The thread is stopped and the stack emptied so that Dispose neither ticks the
                // exited game nor waits on a live music thread in its Join.
                music.Abort();
                ScreenManager.RemoveAll();
            }
        }

        [Fact]
        public void SpaceOpensAndClosesTheControlsPopup()
        {
            using (GameRun run = new GameRun())
            {
                run.Press(Keys.Space);
                Assert.EndsWith("graphics/popup_darken graphics/popup_additional_controls", run.Frame);
                // The second Space closes the popup. After 0.5 s the frame ends with the title
                // graphic again.
                run.Press(Keys.Space);
                run.Seconds(0.5);
                Assert.EndsWith("graphics/press_start", run.Frame);
            }
        }

        [Fact]
        public void COpensTheCreditsAndSpaceClosesThem()
        {
            using (GameRun run = new GameRun())
            {
                run.Press(Keys.C);
                Assert.EndsWith("graphics/popup_darken graphics/popup_credits", run.Frame);
                run.Press(Keys.Space);
                run.Seconds(0.5);
                Assert.EndsWith("graphics/press_start", run.Frame);
            }
        }

        [Fact]
        public void MenuMovesAmongSpreadsLocksTheOthersInTrialAndOpensTheFirst()
        {
            using (GameRun run = new GameRun())
            {
                run.Press(Keys.Enter);
                Assert.Contains("\"Single Card\" \"One card that sheds light on a question or on the day ahead.\"", run.Frame);
                run.Seconds(0.2);
                run.Press(Keys.Right);
                run.Seconds(0.2);
                Assert.Contains("\"Past Present Future\"", run.Frame);
                // In trial mode, every spread after the first is drawn with the locked graphic.
                Assert.EndsWith("graphics/spread_locked", run.Frame);
                run.Press(Keys.Enter);
                // Enter on a locked spread plays the locked sound and does not open the spread, so
                // StartScreen stays on top.
                Assert.Contains("sound: sounds/Locked_PleaseRegister", run.Output);
                Assert.IsType<StartScreen>(ScreenManager.Top);
                run.Press(Keys.Y);
                Assert.Contains("guide: ShowMarketplace One refused", run.Output);
                Assert.Contains("guide: ShowSignIn", run.Output);
                run.Press(Keys.Left);
                run.Seconds(0.2);
                Assert.Contains("\"Single Card\"", run.Frame);
                run.Press(Keys.Escape);
                Assert.Contains("graphics/press_start", run.Frame);
                // The menu is back on Single Card, so OpenSpread opens that spread.
                OpenSpread(run);
                Assert.Equal("Single Card", Info(run).SelectedSpread.Name);
            }
        }

        [Fact]
        public void ShuffleReordersAndTurnsTheDeckAndSometimesDropsACard()
        {
            using (GameRun run = new GameRun())
            {
                OpenSpread(run);
                Assert.IsType<ShuffleAction>(Step(run));
                Assert.Contains("models/cards/back x78", run.Frame);
                Assert.EndsWith("graphics/spread_title graphics/main_menu_selector graphics/icons \"Single Card\" graphics/logo_small_stars graphics/logo_small", run.Frame);
                GameInfo info = Info(run);
                bool dropped = false;
                // Up to 100 shuffles are run, stopping at the first that shows the rare drop
                // event. If none of them shows it, the assertion after the loop fails.
                for (int shuffle = 0; shuffle < 100 && !dropped; shuffle++)
                {
                    // The deck held before the press is kept so the wait below can tell when the
                    // shuffle has replaced it.
                    var before = info.CardsToSelect;
                    run.Press(Keys.Space);
                    // The wait ends when the deck differs from the one before, is back to 78
                    // cards, and the action's private shuffle thread has finished.
                    run.Until(() => info.CardsToSelect != before && info.CardsToSelect.Count == 78 && !run.Field<Thread>(Step(run), "thread").IsAlive);
                    run.Seconds(2.5);
                    // 78 distinct names means no card was lost or doubled by the shuffle, even in
                    // a round that drops a card.
                    Assert.Equal(78, info.CardsToSelect.Select(card => card.Name).Distinct().Count());
                    Assert.False(before.SequenceEqual(info.CardsToSelect));
                    Assert.Contains(info.CardsToSelect, card => card.IsInverted);
                    Assert.Contains(info.CardsToSelect, card => !card.IsInverted);
                    dropped = run.Frame.Contains("graphics/drop_card_rare_event");
                }
                Assert.True(dropped);
                // The dropped card's title, in quotes, is among the titles the frame shows.
                Assert.Contains(info.CardsToSelect, card => run.Frame.Contains("\"" + card.Title + "\""));
                // The first Enter clears the rare event, and the second starts the drawing.
                run.Press(Keys.Enter);
                run.Seconds(0.5);
                Assert.DoesNotContain("rare_event", run.Frame);
                run.Press(Keys.Enter);
                Assert.IsType<DrawingAction>(Step(run));
            }
        }

        [Fact]
        public void DrawingPicksTheRaisedCardAndSendsItToTheSpot()
        {
            using (GameRun run = new GameRun())
            {
                OpenSpread(run);
                run.Press(Keys.Enter);
                GameInfo info = Info(run);
                Assert.Contains("\"choose 1 more cards...\"", run.Frame);
                run.Seconds(0.2);
                // Right raises the second card, so the pick below is CardsToSelect[1].
                run.Press(Keys.Right);
                run.Press(Keys.Enter);
                CardInfo picked = info.CardsToSelect[1];
                Assert.Equal(new[] { picked }, info.SelectedCards);
                Assert.Contains("sound: sounds/CardSwish3", run.Output);
                // The frame shows the last word of the card's name in capitals.
                Assert.Contains("\"" + picked.Name.Split(' ').Last().ToUpper() + "\"", run.Frame);
                // The " (inverted)" text appears exactly when the picked card is inverted.
                Assert.Equal(picked.IsInverted, run.Frame.Contains("\" (inverted)\""));
                run.Seconds(1);
                Assert.Contains("graphics/drawing_completed_instructions", run.Frame);
                // Model names count from 1 while Index counts from 0. For Index 0 the text is
                // "models/cards/1 ", and the trailing space keeps it from matching
                // models/cards/12.
                Assert.Contains("models/cards/" + (picked.Index + 1) + " ", run.Frame);
                run.Press(Keys.Enter);
                Assert.IsType<ReadingAction>(Step(run));
            }
        }

        [Fact]
        public void ReadingShowsThePositionAndTheCardZoomsOpensItsTypeAndExits()
        {
            using (GameRun run = new GameRun())
            {
                ToReading(run);
                CardInfo card = Info(run).SelectedCards[0];
                run.Tick();
                // The \\n in the literal is a backslash and n, which is how the frame record
                // writes a line break inside drawn text.
                Assert.Contains("\"The Answer\" \"The heart of the matter: what you most need to\\nknow now.\"", run.Frame);
                Assert.Contains("\"" + card.Title + "\"", run.Frame);
                Assert.Contains("\"[ inverted meaning ]\"", run.Frame);
                Assert.Equal(card.IsInverted, run.Frame.Contains("\"inverted\""));
                string[] logos = { "cups", "pentacles", "swords", "wands" };
                // Type 4 is the major arcana, and types 0 to 3 index the logos array. For example,
                // type 2 expects graphics/reading_minor_arcana_swords.
                Assert.Contains(card.Type == 4 ? "graphics/reading_major_arcana_icon" : "graphics/reading_minor_arcana_" + logos[card.Type], run.Frame);
                run.Press(Keys.Enter);
                run.Seconds(1);
                Assert.Contains("graphics/reading_zoom_back", run.Frame);
                // The first Enter zooms to the card's back, and the second opens its information
                // page; the trailing space below matches that graphic name alone.
                run.Press(Keys.Enter);
                run.Seconds(1.2);
                Assert.Contains("graphics/reading_information ", run.Frame);
                run.Press(Keys.Space);
                run.Seconds(0.3);
                Assert.Contains("graphics/popup_card_type_" + (card.Type == 4 ? "major_arcana" : logos[card.Type]), run.Frame);
                run.Press(Keys.Space);
                run.Seconds(0.3);
                Assert.DoesNotContain("popup_card_type", run.Frame);
                run.Press(Keys.Escape);
                run.Seconds(0.3);
                Assert.Contains("graphics/popup_exit_reading", run.Frame);
                // Space cancels the exit popup. The later Escape reopens it, and Enter then
                // confirms the exit to the title.
                run.Press(Keys.Space);
                run.Seconds(0.3);
                Assert.DoesNotContain("popup_exit_reading", run.Frame);
                run.Press(Keys.Escape);
                run.Seconds(0.3);
                run.Press(Keys.Enter);
                Assert.IsType<StartScreen>(ScreenManager.Top);
            }
        }

        [Fact]
        public void MusicGoesOnSongAfterSongAndTheShouldersMuteIt()
        {
            using (GameRun run = new GameRun())
            {
                run.Until(() => run.Output.Contains("music: "));
                // Stopping the player must make the game start another song on its own within 3 s,
                // which shows as a second music line.
                MediaPlayer.Stop();
                run.Until(() => run.Output.Split('\n').Count(line => line.StartsWith("music: ")) == 2, 3);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // Pad buttons go through GameRun.Press, which ticks two frames. The left shoulder
                // pauses the music and the right shoulder resumes it.
                run.Press(Buttons.LeftShoulder);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                run.Press(Buttons.RightShoulder);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }

        [Fact]
        public void FreeCameraMovesWithItsTarget()
        {
            using (GameRun run = new GameRun())
            {
                Camera camera = CameraManager.ActiveCamera;
                Vector3 start = camera.Position;
                Keys[] keys = { Keys.B, Keys.M, Keys.H, Keys.N, Keys.A, Keys.Z };
                // B, M, H, N, A and Z move the camera by 0.1 along +X, −X, +Z, −Z, +Y and −Y, in
                // the order of the keys array.
                float[][] moves = { new[] { .1f, 0, 0 }, new[] { -.1f, 0, 0 }, new[] { 0, 0, .1f }, new[] { 0, 0, -.1f }, new[] { 0, .1f, 0 }, new[] { 0, -.1f, 0 } };
                for (int i = 0; i < keys.Length; i++)
                {
                    Vector3 before = camera.Position;
                    Vector3 target = camera.Target;
                    run.Press(keys[i]);
                    // Positions are compared to four decimal places, so float rounding in the
                    // moves does not fail the test.
                    Assert.Equal(before.X + moves[i][0], camera.Position.X, 4);
                    Assert.Equal(before.Y + moves[i][1], camera.Position.Y, 4);
                    Assert.Equal(before.Z + moves[i][2], camera.Position.Z, 4);
                    // After the four horizontal moves the target follows the camera at an offset
                    // of (0, −90, 100) from its new position. For example, B from x gives a target
                    // at x+0.1. A and Z leave the target where it was.
                    Vector3 expected = i < 4 ? camera.Position + new Vector3(0, -90, 100) : target;
                    Assert.Equal(expected.X, camera.Target.X, 4);
                    Assert.Equal(expected.Y, camera.Target.Y, 4);
                    Assert.Equal(expected.Z, camera.Target.Z, 4);
                }
            }
        }

        [Fact]
        public void EveryPadWorks()
        {
            using (GameRun run = new GameRun())
            {
                // Pads Two to Four do what the keys do. DPadUp opens the credits as C does, X
                // closes them as Space does, Start opens the menu as Enter does, and B and Back go
                // back as Escape does.
                run.Press(Buttons.DPadUp, PlayerIndex.Four);
                Assert.EndsWith("graphics/popup_credits", run.Frame);
                run.Press(Buttons.X, PlayerIndex.Three);
                run.Seconds(0.5);
                Assert.EndsWith("graphics/press_start", run.Frame);
                run.Press(Buttons.Start, PlayerIndex.Two);
                Assert.Contains("graphics/main_menu ", run.Frame);
                run.Press(Buttons.B, PlayerIndex.Four);
                run.Press(Buttons.Back, PlayerIndex.Three);
                Assert.EndsWith("graphics/press_start graphics/popup_darken graphics/popup_really_quit", run.Frame);
            }
        }
    }
}
