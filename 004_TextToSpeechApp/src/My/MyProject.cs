using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using TextToSpeechApp;
using TextToSpeechApp.My;

namespace TextToSpeechApp.My;

[StandardModule]
[GeneratedCode("MyTemplate", "11.0.0.0")]
[HideModuleName]
internal sealed class MyProject {
    [MyGroupCollection("System.Windows.Forms.Form", "Create__Instance__", "Dispose__Instance__", "My.MyProject.Forms")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class MyForms {
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Frm_TextToSpeech m_Frm_TextToSpeech;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool Equals(object o) => base.Equals(o);

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetHashCode() => base.GetHashCode();

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override string ToString() => base.ToString();

        public Frm_TextToSpeech Frm_TextToSpeech {
            [DebuggerHidden]
            get => m_Frm_TextToSpeech;
            [DebuggerHidden]
            set {
                if (m_Frm_TextToSpeech != value) m_Frm_TextToSpeech = value;
            }
        }
    }

    [MyGroupCollection("System.Web.Services.Protocols.SoapHttpClientProtocol", "Create__Instance__", "Dispose__Instance__", "")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal sealed class MyWebServices {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerHidden]
        public override bool Equals(object o) => base.Equals(o);

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerHidden]
        public override int GetHashCode() => base.GetHashCode();

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerHidden]
        public override string ToString() => base.ToString();
    }
}
