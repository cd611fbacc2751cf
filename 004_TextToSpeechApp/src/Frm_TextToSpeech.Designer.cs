using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace TextToSpeechApp;

[DesignerGenerated]
public partial class Frm_TextToSpeech : Form {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Txt_Text")]
    private TextBox _Txt_Text;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Lbl_Text")]
    private Label _Lbl_Text;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Btn_Speak")]
    private Button _Btn_Speak;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Lbl_Language")]
    private Label _Lbl_Language;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Cmb_Language")]
    private ComboBox _Cmb_Language;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Btn_SelectWord")]
    private Button _Btn_SelectWord;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Lbl_SelectedWord")]
    private Label _Lbl_SelectedWord;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Txt_Pronunciation")]
    private TextBox _Txt_Pronunciation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Btn_SavePronunciation")]
    private Button _Btn_SavePronunciation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Lbl_Pronunciation")]
    private Label _Lbl_Pronunciation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Lbl_AlternativePronunciation")]
    private Label _Lbl_AlternativePronunciation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Txt_AlternativePronunciation")]
    private TextBox _Txt_AlternativePronunciation;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Btn_SaveAlternative")]
    private Button _Btn_SaveAlternative;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Btn_LoadFile")]
    private Button _Btn_LoadFile;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Lbl_FileName")]
    private Label _Lbl_FileName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Btn_SaveBFile")]
    private Button _Btn_SaveBFile;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    [AccessedThroughProperty("Lbl_BFileName")]
    private Label _Lbl_BFileName;

    internal virtual TextBox Txt_Text {
        get => _Txt_Text;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Txt_Text = value;
    }

    internal virtual Label Lbl_Text {
        get => _Lbl_Text;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Lbl_Text = value;
    }

    internal virtual Button Btn_Speak {
        get => _Btn_Speak;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Btn_Speak = value;
    }

    internal virtual Label Lbl_Language {
        get => _Lbl_Language;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Lbl_Language = value;
    }

    internal virtual ComboBox Cmb_Language {
        get => _Cmb_Language;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Cmb_Language = value;
    }

    internal virtual Button Btn_SelectWord {
        get => _Btn_SelectWord;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Btn_SelectWord = value;
    }

    internal virtual Label Lbl_SelectedWord {
        get => _Lbl_SelectedWord;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Lbl_SelectedWord = value;
    }

    internal virtual TextBox Txt_Pronunciation {
        get => _Txt_Pronunciation;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Txt_Pronunciation = value;
    }

    internal virtual Button Btn_SavePronunciation {
        get => _Btn_SavePronunciation;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Btn_SavePronunciation = value;
    }

    internal virtual Label Lbl_Pronunciation {
        get => _Lbl_Pronunciation;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Lbl_Pronunciation = value;
    }

    internal virtual Label Lbl_AlternativePronunciation {
        get => _Lbl_AlternativePronunciation;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Lbl_AlternativePronunciation = value;
    }

    internal virtual TextBox Txt_AlternativePronunciation {
        get => _Txt_AlternativePronunciation;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Txt_AlternativePronunciation = value;
    }

    internal virtual Button Btn_SaveAlternative {
        get => _Btn_SaveAlternative;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Btn_SaveAlternative = value;
    }

    internal virtual Button Btn_LoadFile {
        get => _Btn_LoadFile;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Btn_LoadFile = value;
    }

    internal virtual Label Lbl_FileName {
        get => _Lbl_FileName;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Lbl_FileName = value;
    }

    internal virtual Button Btn_SaveBFile {
        get => _Btn_SaveBFile;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Btn_SaveBFile = value;
    }

    internal virtual Label Lbl_BFileName {
        get => _Lbl_BFileName;
        [MethodImpl(MethodImplOptions.Synchronized)]
        set => _Lbl_BFileName = value;
    }
}
