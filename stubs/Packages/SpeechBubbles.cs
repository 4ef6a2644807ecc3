// Stand-in for VikingCrewTools.UI speech bubbles: each bubble keeps its text, its speaker and its
// time on screen; `show` lists the visible ones.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VikingCrewTools.UI
{
    public class SpeechBubbleManager
    {
        public enum SpeechbubbleType { NORMAL, ANGRY }

        public class Bubble
        {
            public Transform speaker; public string text; public float from, until;
        }

        public static SpeechBubbleManager Instance { get; } = new SpeechBubbleManager();
        readonly List<Bubble> bubbles = new List<Bubble>();

        public IEnumerable<Bubble> Visible
        {
            get { return bubbles.Where(b => b.speaker && b.speaker.gameObject.activeInHierarchy && b.from <= Time.time && Time.time < b.until); }
        }

        public void AddSpeechBubble(Transform objectToFollow, string text, SpeechbubbleType type, float timeToLive, Color color, Vector3 offset)
        {
            AddDelayedSpeechBubble(0f, objectToFollow, text, type, timeToLive, color, offset);
        }

        /// <summary>
        /// Keeps only text and timing: type, color and offset are ignored and no bubble is drawn,
        /// unlike the library, which displays one.
        /// </summary>
        public void AddDelayedSpeechBubble(float delay, Transform objectToFollow, string text, SpeechbubbleType type, float timeToLive, Color color, Vector3 offset)
        {
            bubbles.RemoveAll(b => b.until <= Time.time);
            bubbles.Add(new Bubble { speaker = objectToFollow, text = text, from = Time.time + delay, until = Time.time + delay + timeToLive });
        }

        public void Clear() { bubbles.Clear(); }
    }
}
