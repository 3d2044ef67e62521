/*
 * Plays sound effects by asset name, loading each one through the shared ContentManager on first
 * use and caching it. Content must be set before any play call. One-shot sounds are fired and left
 * to finish, while looped sounds are kept by asset name so they can be stopped and disposed one at
 * a time or all together.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework;


namespace TarotExplorer.Utils.Sound
{
    public static class SoundManager
    {
        private static Dictionary<String, SoundEffect> sounds;
        private static Dictionary<string, SoundEffectInstance> instances;
        private static ContentManager content;

        public static ContentManager Content
        {
            get { return content; }
            set { SoundManager.content = value; }
        }

        static SoundManager()
        {
            sounds = new Dictionary<string, SoundEffect>();

            instances = new Dictionary<string, SoundEffectInstance>();
        }


        public static void Play(String assetName)
        {
            AddSound(assetName);

            // Each call starts a new playback of the cached effect, so repeated calls overlap.
            sounds[assetName].Play();
        }

        public static void AddSound(string assetName)
        {
            if (!sounds.ContainsKey(assetName))
            {
                sounds.Add(assetName, content.Load<SoundEffect>(assetName));
            }
        }

        public static void PlayLoop(string assetName)
        {
            AddSound(assetName);

            // At most one loop runs per name: a running loop is stopped and disposed before the
            // new one starts, which also keeps Add from throwing on a duplicate key.
            if (instances.ContainsKey(assetName))
                StopLoop(assetName);

            SoundEffectInstance instance = sounds[assetName].CreateInstance();
            instance.IsLooped = true;
            instance.Play();
            instances.Add(assetName, instance);
        }

        public static void StopLoop(string assetName)
        {
            if (instances.ContainsKey(assetName))
            {
                instances[assetName].Stop();
                instances[assetName].Dispose();
                instances.Remove(assetName);
            }
        }

        internal static void StopAllSounds()
        {
            foreach (SoundEffectInstance instance in instances.Values)
            {
                instance.Stop();
                instance.Dispose();
            }
            // Only looped instances are tracked, so one-shot sounds started by Play keep going.
            instances.Clear();
        }
    }
}
