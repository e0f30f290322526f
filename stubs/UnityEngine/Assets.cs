// Stand-in for the game engine (UnityEngine): assets, Resources.Load, and the components that play
// sound and animation or draw, keeping what they were told so a run can read it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class AudioClip : Object
    {
    }

    public class AnimationClip : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// The file at path, with any extension, under the Resources folder beside the program; null
        /// when there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.EnumerateFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            Object asset = typeof(T) == typeof(TextAsset) ? new TextAsset { text = File.ReadAllText(file) } : Activator.CreateInstance<T>();
            asset.name = Path.GetFileName(path);
            return asset as T;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        /// <summary>
        /// Every clip played, in order.
        /// </summary>
        public List<AudioClip> played { get; } = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public float time { get; set; }
    }

    /// <summary>
    /// Each copy of the component gets its own states for the clips added to the original.
    /// </summary>
    public class Animation : Component, IEnumerable
    {
        [SerializeField]
        List<AnimationClip> clips = new List<AnimationClip>();
        List<AnimationState> states;

        public AnimationClip clip;
        public bool isPlaying { get; private set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            clip.name = newName;
            clips.Add(clip);
            states = null;
        }

        public IEnumerator GetEnumerator()
        {
            if (states == null)
                states = clips.ConvertAll(c => new AnimationState { clip = c });
            return states.GetEnumerator();
        }

        public bool Play()
        {
            isPlaying = clip != null;
            return isPlaying;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Material : Object
    {
        public Color color = new Color(1f, 1f, 1f);
        internal Renderer owner;
    }

    public class Renderer : Component
    {
        [SerializeField]
        Material shared = new Material();

        /// <summary>
        /// This renderer's own copy of its material, made on first use.
        /// </summary>
        public Material material
        {
            get
            {
                if (shared.owner != this)
                    shared = new Material { color = shared.color, owner = this };
                return shared;
            }
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        /// <summary>
        /// The object hit.
        /// </summary>
        public GameObject gameObject { get; }
    }
}
