namespace TarotExplorer.Utils.Sound
{
    /// <summary>
    /// Keeps the background music going, song after song, through MusicManager.
    /// </summary>
    public class MusicPlayer
    {
        private static MusicPlayer instance = new MusicPlayer();

        private string[] songs = new string[] { "music/theme1", "music/theme2", "music/theme3" };
        private int nextSong;
        private bool muted;

        public static MusicPlayer Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Called once a second from the music thread: when no song is playing, and the music is
        /// not muted, the next song starts.
        /// </summary>
        public void Update()
        {
            lock (this)
            {
                if (muted || MusicManager.IsPlaying())
                {
                    return;
                }
                MusicManager.Load(songs[nextSong]);
                MusicManager.Play(false);
                nextSong = (nextSong + 1) % songs.Length;
            }
        }

        public void EnableMute()
        {
            lock (this)
            {
                muted = true;
                MusicManager.Pause();
            }
        }

        public void DisableMute()
        {
            lock (this)
            {
                muted = false;
                MusicManager.Resume();
            }
        }
    }
}
