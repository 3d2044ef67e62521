// Stand-in for the XNA Framework 3.1 (audio and media): no sound is made; sounds, songs and
// videos are plain state, and each SoundEffect.Play and MediaPlayer.Play prints its line.
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState { Stopped, Playing, Paused }

    public class Song
    {
        internal Song(string name) { Name = name; }
        internal string Name { get; private set; }
    }

    public static class MediaPlayer
    {
        private static readonly object guard = new object();

        public static MediaState State { get; private set; }
        public static bool IsRepeating { get; set; }

        public static void Play(Song song)
        {
            lock (guard)
            {
                // Nothing in this stub ever ends a song, so State stays Playing until Pause or
                // Stop, and IsRepeating is never read; in XNA a song that finishes without
                // repeating leaves the state Stopped.
                State = MediaState.Playing;
                ScreenTrace.Say("music: " + song.Name);
            }
        }

        public static void Pause()
        {
            lock (guard)
            {
                if (State == MediaState.Playing) State = MediaState.Paused;
            }
        }

        public static void Resume()
        {
            lock (guard)
            {
                if (State == MediaState.Paused) State = MediaState.Playing;
            }
        }

        public static void Stop()
        {
            lock (guard)
            {
                State = MediaState.Stopped;
            }
        }
    }

    public class Video
    {
        internal Video(string name)
        {
            Texture = new Texture2D(name, ContentManager.TextureSize, ContentManager.TextureSize);
        }

        internal Texture2D Texture { get; private set; }
    }

    public class VideoPlayer
    {
        private Video video;

        public bool IsLooped { get; set; }
        public bool IsMuted { get; set; }
        public MediaState State { get; private set; }

        public void Play(Video video)
        {
            this.video = video;
            State = MediaState.Playing;
        }

        public void Resume() { State = MediaState.Playing; }

        /// <summary>
        /// The video's placeholder texture, which carries the video's asset name.
        /// </summary>
        public Texture2D GetTexture() { return video.Texture; }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect
    {
        internal SoundEffect(string name) { Name = name; }

        internal string Name { get; private set; }

        public bool Play()
        {
            ScreenTrace.Say("sound: " + Name);
            return true;
        }

        public SoundEffectInstance CreateInstance() { return new SoundEffectInstance(this); }
    }

    public class SoundEffectInstance
    {
        private SoundEffect effect;

        internal SoundEffectInstance(SoundEffect effect) { this.effect = effect; }

        public bool IsLooped { get; set; }

        public void Play() { effect.Play(); }

        /// <summary>
        /// Stop does nothing in this stub; in XNA it stops the instance's sound.
        /// </summary>
        public void Stop() { }

        public void Dispose() { }
    }
}
