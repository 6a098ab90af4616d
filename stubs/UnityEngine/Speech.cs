// Stand-in for UnityEngine.Windows.Speech. Speech recognition is a device here: a started
// recognizer hears each typed line that Engine.Send passes on, on the main thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Windows.Speech
{
    public enum ConfidenceLevel
    {
        High,
        Medium,
        Low,
        Rejected
    }

    public struct PhraseRecognizedEventArgs
    {
        /// <summary>
        /// Unity's event args also carry confidence and timing; here there is only the text.
        /// </summary>
        public string text;
    }

    public abstract class PhraseRecognizer : IDisposable
    {
        static readonly List<PhraseRecognizer> listening = new List<PhraseRecognizer>();

        public delegate void PhraseRecognizedDelegate(PhraseRecognizedEventArgs args);

        public event PhraseRecognizedDelegate OnPhraseRecognized;

        public void Start()
        {
            if (!listening.Contains(this))
            {
                listening.Add(this);
            }
        }

        public void Dispose() => listening.Remove(this);

        protected abstract bool Knows(string phrase);

        internal static void Hear(string line)
        {
            foreach (var recognizer in listening.Where(r => r.Knows(line)).ToList())
            {
                Engine.Guard(() => recognizer.OnPhraseRecognized?.Invoke(new PhraseRecognizedEventArgs { text = line }));
            }
        }
    }

    public class KeywordRecognizer : PhraseRecognizer
    {
        readonly string[] keywords;

        /// <summary>
        /// Unity drops phrases below minimumConfidence; this stub ignores the argument.
        /// </summary>
        public KeywordRecognizer(string[] keywords, ConfidenceLevel minimumConfidence)
        {
            this.keywords = keywords;
        }

        protected override bool Knows(string phrase) => Array.IndexOf(keywords, phrase) >= 0;
    }
}
