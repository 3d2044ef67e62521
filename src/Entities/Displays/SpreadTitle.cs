/*
 * Shows a spread's title bar that slides in from the right edge of the screen and stays put, with
 * the spread's icon, a pulsing selector sprite beneath the icon and the spread name drawn at fixed
 * offsets from the bar's animated position. LoadContent must run before Update or Draw because it
 * creates the font, sprites and both animations. Update advances the slide and the pulse each
 * frame, and Draw reads their current transformations.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using TarotExplorer.Utils;

namespace TarotExplorer.Entities.Displays
{
    public class SpreadTitle
    {
        private Sprite background;
        private MotionAnimation animation;
        private FontManager font;

        private Sprite icon;

        private SpreadInfo info;

        private Sprite selector;
        private MotionAnimation selectorAnimation;

        public SpreadTitle(SpreadInfo info)
        {
            this.info = info;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            background.Draw(spriteBatch, animation);
            // The offsets 79 + 31 and 19 + 32 place the selector near the middle of the 63x65 icon
            // drawn at 79, 18; its scale follows the pulse animation.
            selector.Draw(spriteBatch, new Point(animation.CurrentTransformation.Position.X + 79 + 31,
                animation.CurrentTransformation.Position.Y + 19 + 32), 0f,
                selectorAnimation.CurrentTransformation.Scale);
            icon.Draw(spriteBatch, new Point(animation.CurrentTransformation.Position.X + 79, animation.CurrentTransformation.Position.Y + 18));
            // The name starts 170 pixels right of the bar's position, past the icon.
            font.DrawString(info.Name, spriteBatch, new Vector2(animation.CurrentTransformation.Position.X + 170,
                animation.CurrentTransformation.Position.Y + 34), Color.White);
        }

        public void Update(GameTime gameTime)
        {
            selectorAnimation.Update(gameTime);
            animation.Update(gameTime);
        }

        public void LoadContent(ContentManager content)
        {
            font = new FontManager(content.Load<SpriteFont>("fonts/spread_title"));
            background = new Sprite(content.Load<Texture2D>("graphics/spread_title"));

            animation = new MotionAnimation();
            animation.Loop = false;
            // The bar starts at x = screen width, just off-screen, 64 pixels down, with 800 as
            // that frame's time; it ends at width minus the bar's width, e.g. 1280 - 400 = 880 for
            // a 400-pixel bar, so its right side meets the screen edge. With Loop false it stays
            // there.
            animation.Add(new MotionFrame(new Transformation(new Point(Configuration.ScreenConfiguration.Width, 64)), 800));
            animation.Add(new MotionFrame(new Transformation(new Point(Configuration.ScreenConfiguration.Width - background.Width, 64)), 0));
            animation.Mode = MotionAnimation.AnimationMode.Smooth;
            animation.Play();

            selector = new Sprite(content.Load<Texture2D>("graphics/main_menu_selector"), new Point(56, 55));
            CreateSelectorAnimation();

            // Takes a 63x65 region of the icons texture at x = 110 × Index, so Index 2 starts at x
            // = 220.
            icon = new Sprite(new Rectangle(110 * info.Index, 0, 63, 65), content.Load<Texture2D>("graphics/icons"));
        }

        private void CreateSelectorAnimation()
        {
            selectorAnimation = new MotionAnimation();
            // Scale goes from 1.0 up to 1.1 and back, 1000 ms each way, and the animation loops.
            selectorAnimation.Add(new MotionFrame(new Transformation(Point.Zero, 0, 1.0f), 1000));
            selectorAnimation.Add(new MotionFrame(new Transformation(Point.Zero, 0, 1.1f), 1000));
            selectorAnimation.Add(new MotionFrame(new Transformation(Point.Zero, 0, 1.0f), 0));
            selectorAnimation.Loop = true;
            selectorAnimation.Play();

        }

        
    }
}
