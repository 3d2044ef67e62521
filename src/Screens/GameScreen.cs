using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TarotExplorer.Entities;
using TarotExplorer.Entities.Displays;
using TarotExplorer.Screens.Actions;
using TarotExplorer.Utils.Inputs;

namespace TarotExplorer.Screens
{
    /// <summary>
    /// Runs the reading's steps in order, shuffle, drawing and reading, under the spread's title bar
    /// and the small logo. Each step is created and loaded when the one before it continues.
    /// </summary>
    public class GameScreen : IScreen
    {
        private GameInfo info;
        private ContentManager content;
        private IAction action;
        private SpreadTitle spreadTitle;
        private Logo logo;

        public GameScreen(GameInfo info)
        {
            this.info = info;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            action.Draw(spriteBatch);
            spreadTitle.Draw(spriteBatch);
            logo.Draw(spriteBatch);
        }

        public void Update(GameTime gameTime)
        {
            ScreenManager.Background.IsMain = false;
            spreadTitle.Update(gameTime);
            logo.Update(gameTime);

            // A step that allows it can be left for the title screen; the reading has its own exit
            // popup instead.
            if (action.AllowExit() && (KeyboardInput.IsKeyPressed(Keys.Escape) ||
                GamePadInput.IsButtonPressed(Buttons.B) || GamePadInput.IsButtonPressed(Buttons.Back)))
            {
                ScreenManager.AddAndRemove(new StartScreen());
                return;
            }
            action.Update(gameTime);
        }

        public void LoadContent(ContentManager content)
        {
            this.content = content;
            spreadTitle = new SpreadTitle(info.SelectedSpread);
            spreadTitle.LoadContent(content);
            logo = new Logo();
            logo.LoadContent(content);
            Start(new ShuffleAction(info), Shuffle_Continue);
        }

        private void Start(IAction next, ActionEvent nextContinue)
        {
            next.LoadContent(content);
            next.Continue += nextContinue;
            action = next;
        }

        void Shuffle_Continue()
        {
            Start(new DrawingAction(info), Drawing_Continue);
        }

        void Drawing_Continue()
        {
            Start(new ReadingAction(info), Reading_Continue);
        }

        void Reading_Continue()
        {
            ScreenManager.AddAndRemove(new StartScreen());
        }
    }
}
