// Stand-in for Windows.Media.SpeechSynthesis (WinRT speech synthesis) for the desktop program:
// the voices are espeak-ng's and speech is rendered by running espeak-ng.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.Storage.Streams;

namespace Windows.Media.SpeechSynthesis
{
    public sealed class VoiceInformation
    {
        internal VoiceInformation(string language, string file)
        {
            Language = language;
            File = file;
        }

        /// <summary>BCP-47 tag, e.g. en-US.</summary>
        public string Language { get; }

        // espeak-ng's voice file, passed to -v.
        internal string File { get; }
    }

    /// <summary>A rendered WAV clip; Text is what was spoken.</summary>
    public sealed class SpeechSynthesisStream : IRandomAccessStream
    {
        internal SpeechSynthesisStream(string text, byte[] wav)
        {
            Text = text;
            Wav = wav;
        }

        public string ContentType => "audio/wav";

        internal string Text { get; }

        internal byte[] Wav { get; }

        // Length of the samples after the 44-byte header at the header's byte rate (espeak-ng's
        // --stdout leaves the size fields unset; for no text it writes nothing at all).
        internal TimeSpan Duration => Wav.Length <= 44 ? TimeSpan.Zero
            : TimeSpan.FromSeconds((Wav.Length - 44) / (double)BitConverter.ToInt32(Wav, 28));
    }

    public sealed class SpeechSynthesizer
    {
        private static readonly Lazy<IReadOnlyList<VoiceInformation>> Voices = new Lazy<IReadOnlyList<VoiceInformation>>(() =>
            Encoding.UTF8.GetString(Run("--voices", null).Result)
                .Split('\n').Skip(1)
                .Select(line => line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(columns => columns.Length >= 5)
                .Select(columns => new VoiceInformation(ToBcp47(columns[1]), columns[4]))
                .ToList());

        /// <summary>The installed espeak-ng voices.</summary>
        public static IReadOnlyList<VoiceInformation> AllVoices => Voices.Value;

        /// <summary>Null speaks in espeak-ng's default voice.</summary>
        public VoiceInformation Voice { get; set; }

        public async Task<SpeechSynthesisStream> SynthesizeTextToStreamAsync(string text)
        {
            string voice = Voice == null ? "" : "-v " + Voice.File + " ";
            return new SpeechSynthesisStream(text, await Run(voice + "--stdin --stdout", text));
        }

        // espeak-ng lists tags in lower case (en-gb-x-rp); BCP-47 writes regions upper case and
        // scripts title case, up to a private-use "x".
        private static string ToBcp47(string tag)
        {
            string[] parts = tag.Split('-');
            for (int i = 1; i < parts.Length && parts[i] != "x"; i++)
                parts[i] = parts[i].Length == 2 ? parts[i].ToUpperInvariant()
                    : parts[i].Length == 4 ? char.ToUpperInvariant(parts[i][0]) + parts[i].Substring(1) : parts[i];
            return string.Join("-", parts);
        }

        // Runs espeak-ng with the text on standard input; gives its standard output.
        private static Task<byte[]> Run(string arguments, string input) => Task.Run(async () =>
        {
            var start = new ProcessStartInfo("espeak-ng", arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (Process process = Process.Start(start))
            using (var output = new MemoryStream())
            {
                Task copy = process.StandardOutput.BaseStream.CopyToAsync(output);
                Task<string> errors = process.StandardError.ReadToEndAsync();
                byte[] bytes = new UTF8Encoding(false).GetBytes(input ?? "");
                process.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
                process.StandardInput.Close();
                await copy;
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException("espeak-ng failed: " + await errors);
                return output.ToArray();
            }
        });
    }
}
