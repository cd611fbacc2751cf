/*
 * Each test gets a new form, built through the program's own startup code after standard error and
 * standard input have been swapped for test objects. Checks run on the test thread, which is also
 * the form's UI thread. A click runs its handler at once, and any message box or file dialog it
 * opens runs its own modal loop, where the answerer timer ticks and closes it, so Click returns
 * once the box is answered. Asynchronous work advances only while Pump runs the message loop.
 * Assertions read the form's private fields by name through reflection, so renaming one breaks
 * these tests only at run time.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Windows.Media.Playback;
using Windows.Media.SpeechSynthesis;
using Xunit;

namespace TextToSpeechApp.Desktop.Tests
{
    /// <summary>
    /// Works the desktop form as the program builds it, under xvfb: text put in the box, buttons
    /// clicked, voice commands typed on the stand-in microphone (standard input), and what was
    /// spoken read from the stand-in player's lines on standard error. A timer answers message
    /// boxes (closing them, noting their text) and file dialogs (with the file to pick).
    /// </summary>
    public sealed class FormTests : IDisposable
    {
        private static readonly string NL = Environment.NewLine;
        /// <summary>
        /// Two paragraphs, with red twice in the second; the tests expect occurrences named
        /// position in paragraph, paragraph, word, so Hello is 1-1-Hello, the first red 1-2-red and
        /// the last 3-2-red.
        /// </summary>
        private static readonly string Text = "Hello big world" + NL + "red blue red";

        /// <summary>
        /// Saved so that Dispose can restore the thread's previous context and standard error.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private readonly TextWriter standardError = Console.Error;
        /// <summary>
        /// Collects all standard error output; Spoken reads the player's clip lines from it.
        /// </summary>
        private readonly StringWriter errors = new StringWriter();
        private readonly Microphone microphone = new Microphone();
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on this thread, and only while a message loop runs: inside
        /// Pump, or inside the modal loop of a message box or file dialog that a click opened,
        /// which is how Answer reaches those boxes every 100 ms.
        /// </summary>
        private readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 100 };
        /// <summary>
        /// A fresh random folder per test for the files to load and save; Dispose deletes it with
        /// its contents.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Frm_TextToSpeech form;
        /// <summary>
        /// The path that Answer types into the next file dialog; it must be set before the click
        /// that opens the dialog.
        /// </summary>
        private string fileToPick;

        public FormTests()
        {
            // Continuations awaited by the form's handlers are posted back to this thread and run
            // when Pump or a modal loop processes messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // Synchronized because writes may come from other threads while the test thread reads
            // the text.
            Console.SetError(TextWriter.Synchronized(errors));
            // Set before the form is created, so any read of standard input the form makes takes
            // the test's lines.
            Console.SetIn(microphone);
            Directory.CreateDirectory(folder);
            answerer.Tick += Answer;
            answerer.Start();

            // The form is built by the non-public OnCreateMainForm of the program's
            // My.MyApplication, as the program starts it; passing true to Activator allows the
            // non-public constructor.
            Type start = typeof(Frm_TextToSpeech).Assembly.GetType("TextToSpeechApp.My.MyApplication");
            object application = Activator.CreateInstance(start, true);
            start.GetMethod("OnCreateMainForm", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(application, null);
            form = (Frm_TextToSpeech)start.GetProperty("MainForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(application);
            // Shown so that its controls are visible; PerformClick raises Click only on a control
            // that can be selected.
            form.Show();
        }

        [Fact]
        public void LanguagesAreTheInstalledVoicesLanguages()
        {
            // One entry per distinct voice language rather than per voice, with the first entry
            // selected.
            List<string> names = Get<ComboBox>("Cmb_Language").Items.Cast<object>().Select(item => item.ToString()).ToList();

            Assert.Equal(SpeechSynthesizer.AllVoices.Select(voice => voice.Language).Distinct().Count(), names.Count);
            Assert.Contains("English (United States)", names);
            Assert.Equal(0, Get<ComboBox>("Cmb_Language").SelectedIndex);
        }

        [Fact]
        public void SpeakSaysEachParagraphInTurnWithSavedPronunciations()
        {
            Get<TextBox>("Txt_Text").Text = Text;
            // world is saved as planet; the last red gets a pronunciation save and then the
            // alternative scarlet, and the expected clips speak it as scarlet while the first red
            // stays as written.
            SelectWord(Text.IndexOf("world"), 5);
            Get<TextBox>("Txt_Pronunciation").Text = "planet";
            Click("Btn_SavePronunciation");
            SelectWord(Text.LastIndexOf("red"), 3);
            Click("Btn_SavePronunciation");
            Get<TextBox>("Txt_AlternativePronunciation").Text = "scarlet";
            Click("Btn_SaveAlternative");

            Click("Btn_Speak");

            // One clip per paragraph, in order.
            Pump(() => Spoken().Count == 2);
            Assert.Equal(new[] { "Hello big planet", "red blue scarlet" }, Spoken());
        }

        [Fact]
        public void SelectWordNamesTheOccurrence()
        {
            Get<TextBox>("Txt_Text").Text = Text;

            SelectWord(Text.LastIndexOf("red"), 3);

            Assert.Equal("Selected Word: red", Get<Label>("Lbl_SelectedWord").Text);
            // The last red is word three of paragraph two, hence 3-2-red.
            Assert.Equal(new[] { "3-2-red" }, Field<List<string>>("FrmO_BFileIdentifiers"));
        }

        [Fact]
        public void SavePronunciationKeepsItForTheOccurrence()
        {
            Get<TextBox>("Txt_Text").Text = Text;
            SelectWord(Text.LastIndexOf("red"), 3);
            // The padding is trimmed before saving.
            Get<TextBox>("Txt_Pronunciation").Text = " crimson ";

            Click("Btn_SavePronunciation");

            Assert.Equal("crimson", Field<Dictionary<string, string>>("FrmO_PronunciationMap")["3-2-red"]);
            // The text comes from Answer, which closed the box.
            Assert.Equal(new[] { "Pronunciation saved successfully." }, messages);
        }

        [Fact]
        public void SaveAlternativeKeepsItForTheOccurrence()
        {
            Get<TextBox>("Txt_Text").Text = Text;
            SelectWord(Text.IndexOf("red"), 3);
            Get<TextBox>("Txt_AlternativePronunciation").Text = "scarlet";

            Click("Btn_SaveAlternative");

            Assert.Equal("scarlet", Field<Dictionary<string, string>>("FrmO_AlternativePronunciationMap")["1-2-red"]);
            Assert.Equal(new[] { "Alternative pronunciation saved successfully." }, messages);
        }

        [Fact]
        public void LoadFilePutsTheFileInTheTextBox()
        {
            fileToPick = Path.Combine(folder, "A.txt");
            File.WriteAllText(fileToPick, Text);

            Click("Btn_LoadFile");

            Assert.Equal(Text, Get<TextBox>("Txt_Text").Text);
            Assert.Equal("File: A.txt", Get<Label>("Lbl_FileName").Text);
        }

        [Fact]
        public void SaveBFileWritesTheSelectedOccurrencesOneALine()
        {
            Get<TextBox>("Txt_Text").Text = Text;
            SelectWord(Text.LastIndexOf("red"), 3);
            SelectWord(0, 5);
            fileToPick = Path.Combine(folder, "B.txt");

            Click("Btn_SaveBFile");

            // Occurrences are written in the order they were selected, one per line.
            Assert.Equal(new[] { "3-2-red", "1-1-Hello" }, File.ReadAllLines(fileToPick));
            Assert.Equal("File: B.txt", Get<Label>("Lbl_BFileName").Text);
        }

        [Fact]
        public void VoiceCommandsRunOnlyAfterOk()
        {
            // The empty second paragraph ends while "next" is still being confirmed.
            string third = "The third paragraph goes on for a while, long enough to be stopped before it ends.";
            // The blank line makes the second paragraph empty; with no text its clip has no
            // samples, so its Duration is zero and it ends at once.
            Get<TextBox>("Txt_Text").Text = "The first paragraph goes on for much longer than it takes to say next and then ok, so that it is still being spoken when the command runs." + NL + NL + third;
            Click("Btn_Speak");
            Pump(() => Spoken().Count == 1);

            Say("next");
            // While ok is awaited the command has not run, so the paragraph counter still holds
            // its old value.
            Assert.Equal(1, Field<int>("FrmV_CurrentParagraph"));
            Say("ok");
            Assert.NotEqual(1, Field<int>("FrmV_CurrentParagraph"));
            // Clips two to five: next for the spoken command, next again as the answer to ok, the
            // empty second paragraph, then the third.
            Pump(() => Spoken().Count == 5);
            Assert.Equal(new[] { "next", "next", "", third }, Spoken().Skip(1));

            Say("stop");
            Say("ok");
            Assert.Equal(TimeSpan.Zero, Field<MediaPlayer>("FrmO_MediaPlayer").Position);
        }

        [Fact]
        public void MissingInputIsAskedFor()
        {
            // With an empty box, Speak and Select Word each show one box; once a word is selected,
            // saving with an empty pronunciation shows a third, and since each Click returns only
            // after Answer closes its box, the messages keep the order of the clicks.
            Click("Btn_Speak");
            Click("Btn_SelectWord");
            Get<TextBox>("Txt_Text").Text = Text;
            SelectWord(0, 5);
            Click("Btn_SavePronunciation");

            Assert.Equal(new[] { "Please enter some text.", "Please select a word first.", "Please enter the pronunciation." }, messages);
        }

        public void Dispose()
        {
            answerer.Dispose();
            form.Dispose();
            // Completing the microphone ends any ReadLine waiting on it with null, the end of
            // input.
            microphone.Dispose();
            Console.SetError(standardError);
            SynchronizationContext.SetSynchronizationContext(context);
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Searches only the form's direct children by name; a control inside a container would
        /// give null.
        /// </summary>
        private T Get<T>(string name) where T : Control => (T)form.Controls[name];

        /// <summary>
        /// Reads a private instance field by name; if the field is renamed, GetField returns null
        /// and this call throws.
        /// </summary>
        private T Field<T>(string name) =>
            (T)typeof(Frm_TextToSpeech).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        private void Click(string button) => Get<Button>(button).PerformClick();

        private void SelectWord(int start, int length)
        {
            Get<TextBox>("Txt_Text").Select(start, length);
            Click("Btn_SelectWord");
        }

        // Says a word and waits until its spoken confirmation has ended.
        private void Say(string word)
        {
            int spoken = Spoken().Count;
            microphone.Lines.Add(word);
            // The count is taken before the word, so the wait needs one new clip (the spoken
            // confirmation) and then the confirmation flag cleared again.
            Pump(() => Spoken().Count > spoken && !Field<bool>("FrmV_IsSpeakingConfirmation"));
        }

        // What the player was given to speak, clip by clip.
        private List<string> Spoken() => errors.ToString().Split('\n')
            .Where(line => line.StartsWith("MediaPlayer: played \""))
            .Select(line => line.Substring(21, line.LastIndexOf('"') - 21)).ToList();

        private static void Pump(Func<bool> done)
        {
            // Gives up after 30 seconds; the final assertion then fails the test rather than
            // letting it hang.
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            while (!done() && DateTime.UtcNow < end)
            {
                // Runs pending messages on this thread, which is where timer ticks and posted
                // continuations execute.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done());
        }

        private void Answer(object sender, EventArgs e)
        {
            // Copied to a list first, because closing a form changes OpenForms while it is being
            // walked.
            foreach (Form open in Application.OpenForms.Cast<Form>().Where(open => open != form).ToList())
            {
                // A message box is told apart from a file dialog by its private msgbox_text field,
                // which holds the text it shows.
                FieldInfo message = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (message != null)
                {
                    messages.Add((string)message.GetValue(open));
                    open.Close();
                }
                else
                {
                    // In a file dialog the editable combo box is the file name entry; the path is
                    // put there and the dialog's accept button pressed.
                    open.Controls.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown).Text = fileToPick;
                    ((Button)open.AcceptButton).PerformClick();
                }
            }
        }

        // The stand-in microphone: each line is one utterance.
        private sealed class Microphone : TextReader
        {
            public BlockingCollection<string> Lines { get; } = new BlockingCollection<string>();

            /// <summary>
            /// Blocks until Say adds a line; once CompleteAdding has run and nothing is left,
            /// TryTake gives false and ReadLine gives null.
            /// </summary>
            public override string ReadLine() => Lines.TryTake(out string line, Timeout.Infinite) ? line : null;

            /// <summary>
            /// Disposing only stops further lines from being added.
            /// </summary>
            protected override void Dispose(bool disposing) => Lines.CompleteAdding();
        }
    }
}
