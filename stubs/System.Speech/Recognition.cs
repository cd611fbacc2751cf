// Stand-in for System.Speech.Recognition (Windows' speech recognition; Mono has none) for the
// desktop program. The "microphone" is standard input: each line typed is one utterance. A line
// that is a phrase of a loaded grammar is recognized with confidence 1.0, any other with 0.3.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.Speech.Recognition
{
    public enum RecognizeMode
    {
        Multiple = 1,
    }

    public class Choices
    {
        internal List<string> Phrases { get; } = new List<string>();

        public void Add(params string[] phrases) => Phrases.AddRange(phrases);
    }

    public class GrammarBuilder
    {
        internal List<Choices> Parts { get; } = new List<Choices>();

        public void Append(Choices alternateChoices) => Parts.Add(alternateChoices);
    }

    public class Grammar
    {
        // Every phrase the appended parts make, one choice from each in turn.
        public Grammar(GrammarBuilder builder) =>
            Phrases = builder.Parts.Aggregate(new[] { "" }.AsEnumerable(),
                (heads, part) => heads.SelectMany(head => part.Phrases.Select(phrase => (head + " " + phrase).Trim()))).ToList();

        internal List<string> Phrases { get; }
    }

    public class RecognitionResult
    {
        internal RecognitionResult(string text, float confidence)
        {
            Text = text;
            Confidence = confidence;
        }

        public string Text { get; }

        public float Confidence { get; }
    }

    public class SpeechRecognizedEventArgs : EventArgs
    {
        internal SpeechRecognizedEventArgs(RecognitionResult result) => Result = result;

        public RecognitionResult Result { get; }
    }

    public class SpeechRecognitionEngine
    {
        private readonly List<Grammar> grammars = new List<Grammar>();
        private TextReader input;

        public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;

        public void LoadGrammar(Grammar grammar) => grammars.Add(grammar);

        /// <summary>Listens to standard input.</summary>
        public void SetInputToDefaultAudioDevice() => input = Console.In;

        /// <summary>Recognizes line after line on a background thread until the input ends.</summary>
        public void RecognizeAsync(RecognizeMode mode)
        {
            if (input == null)
                throw new InvalidOperationException("No input is set.");
            TextReader reader = input;
            new Thread(() =>
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if ((line = line.Trim()).Length == 0)
                        continue;
                    string phrase = grammars.SelectMany(grammar => grammar.Phrases)
                        .FirstOrDefault(candidate => candidate.Equals(line, StringComparison.OrdinalIgnoreCase));
                    SpeechRecognized?.Invoke(this, new SpeechRecognizedEventArgs(
                        new RecognitionResult(phrase ?? line, phrase == null ? 0.3f : 1.0f)));
                }
            }) { IsBackground = true }.Start();
        }
    }
}
