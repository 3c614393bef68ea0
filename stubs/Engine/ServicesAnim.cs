// Stand-in for Unity's legacy Animation, AnimationClip and the Animator (engine not available here): nothing
// moves; a clip only takes its time from the clip table Resources/Animations.txt and fires its events on time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A clip of the table: `Name Length [Event@Time ...]` a line, `#` starts a comment.</summary>
    public class AnimationClip : Object
    {
        internal static Dictionary<string, AnimationClip> table;
        internal List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();

        public float length { get; internal set; }

        /// <summary>A clip the table lacks is null, or, when asked to, an empty clip of 0 s.</summary>
        internal static AnimationClip Find(string name, bool orEmpty)
        {
            if (table == null)
                Load();
            if (!table.TryGetValue(name, out AnimationClip clip) && orEmpty)
                clip = table[name] = new AnimationClip { name = name };
            return clip;
        }

        static void Load()
        {
            table = new Dictionary<string, AnimationClip>();
            string file = Path.Combine(EngineHost.ResourcesDir, "Animations.txt");
            if (!File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                    continue;
                AnimationClip clip = new AnimationClip { name = parts[0], length = Seconds(parts[1]) };
                foreach (string part in parts.Skip(2))
                {
                    int at = part.LastIndexOf('@');
                    clip.events.Add(new KeyValuePair<float, string>(Seconds(part.Substring(at + 1)), part.Substring(0, at)));
                }
                clip.events = clip.events.OrderBy(e => e.Key).ToList();
                table[clip.name] = clip;
            }
        }

        static float Seconds(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// The clip an Animation or Animator plays, advanced by scaled time. Each event is sent like SendMessage
    /// to the object, or, where nothing there has the method, to the nearest parent that has it.
    /// </summary>
    class ClipPlayer
    {
        AnimationClip clip;
        float time;
        int next;
        int serial;

        public string Playing
        {
            get { return clip == null ? null : clip.name; }
        }

        public void Start(AnimationClip newClip)
        {
            clip = newClip;
            time = 0f;
            next = 0;
            serial++;
        }

        public void Stop()
        {
            clip = null;
            serial++;
        }

        public void Advance(GameObject owner, float deltaTime)
        {
            AnimationClip current = clip;
            int started = serial;
            if (current == null)
                return;
            time += deltaTime;
            bool ended = time >= current.length;
            if (ended)
                clip = null;
            // An event handler that plays or stops a clip ends this clip's remaining events.
            while (next < current.events.Count && serial == started && (ended || current.events[next].Key <= time))
            {
                string method = current.events[next++].Value;
                for (Transform t = owner.transform; t != null; t = t.parent)
                    if (EngineHost.Dispatch(t.gameObject, method, null, false))
                        break;
            }
        }
    }

    public class Animation : Behaviour
    {
        readonly ClipPlayer player = new ClipPlayer();

        public bool isPlaying
        {
            get { return player.Playing != null; }
        }

        /// <summary>Plays the default clip, which only the editor sets: here there is none, so nothing plays.</summary>
        public bool Play()
        {
            return false;
        }

        /// <summary>As in Unity, a clip that is already playing goes on without rewinding.</summary>
        public bool Play(string animation)
        {
            if (player.Playing != animation)
                player.Start(AnimationClip.Find(animation, true));
            return true;
        }

        public void Stop()
        {
            player.Stop();
        }

        void Update()
        {
            player.Advance(gameObject, Time.deltaTime);
        }

        void OnDisable()
        {
            player.Stop();
        }
    }

    /// <summary>A parameter change plays the table's clip named `Param=value` (e.g. `StoryEnd=true`), if any.</summary>
    public class Animator : Behaviour
    {
        readonly ClipPlayer player = new ClipPlayer();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetInteger(string name, int value)
        {
            Set(name, value, value.ToString(CultureInfo.InvariantCulture));
        }

        public void SetBool(string name, bool value)
        {
            Set(name, value, value ? "true" : "false");
        }

        void Set(string name, object value, string text)
        {
            object old = parameters.TryGetValue(name, out object known) ? known : Activator.CreateInstance(value.GetType());
            parameters[name] = value;
            AnimationClip clip = old.Equals(value) ? null : AnimationClip.Find(name + "=" + text, false);
            if (clip != null)
                player.Start(clip);
        }

        void Update()
        {
            player.Advance(gameObject, Time.deltaTime);
        }

        void OnDisable()
        {
            player.Stop();
        }
    }
}
