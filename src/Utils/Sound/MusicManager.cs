/*
 * Static wrapper over MediaPlayer that holds one loaded Song. Content must be set before Load,
 * which stops any playing music before loading the new asset. Play does nothing until a song is
 * loaded and sets repeating after starting it, while Pause, Resume and Stop act on MediaPlayer
 * directly.
 */
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace TarotExplorer.Utils.Sound
{
    public static class MusicManager
    {
        
        private static Song song;

        public static ContentManager Content { get; set; }
 
        public static void Load(string assetName)
        {
            Stop();          
            song = Content.Load<Song>(assetName);
        }

        public static void Play( bool repeating)
        {
            if (song != null)
            {
                MediaPlayer.Play(song);
                MediaPlayer.IsRepeating = repeating;              
            }
        }

        public static Song GetCurrentSong()
        {
            if (song != null)
            {
                return song;
            }
            return null;
        }

        public static void Pause()
        {
            MediaPlayer.Pause();
        }

        public static void Resume()
        {
            MediaPlayer.Resume();
        }

        public static void Stop()
        {
            MediaPlayer.Stop();
        }

        internal static bool IsPlaying()
        {
            return MediaPlayer.State == MediaState.Playing;
        }
    }
}
