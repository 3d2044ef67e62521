// Stand-in for the XNA Framework 3.1 (content): the game's assets are missing, so each asset is a
// blank placeholder that carries its asset name.
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentManager
    {
        internal const int TextureSize = 256;

        private Dictionary<string, object> assets = new Dictionary<string, object>();

        public string RootDirectory { get; set; }

        /// <summary>
        /// Gives each asset once; safe to call from a loading thread. A first load takes a moment,
        /// as reading the asset from disk would, so a loading thread runs alongside the frames.
        /// </summary>
        public T Load<T>(string assetName)
        {
            lock (assets)
            {
                object asset;
                if (!assets.TryGetValue(assetName, out asset))
                {
                    Thread.Sleep(2);
                    asset = Create(typeof(T), assetName);
                    assets.Add(assetName, asset);
                }
                return (T)asset;
            }
        }

        private static object Create(Type type, string name)
        {
            if (type == typeof(Texture2D)) return new Texture2D(name, TextureSize, TextureSize);
            if (type == typeof(SpriteFont)) return new SpriteFont();
            if (type == typeof(Model)) return new Model();
            if (type == typeof(SoundEffect)) return new SoundEffect(name);
            if (type == typeof(Song)) return new Song(name);
            if (type == typeof(Video)) return new Video(name);
            throw new ContentLoadException("No placeholder for " + type.Name + " " + name);
        }
    }

    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
    }
}
