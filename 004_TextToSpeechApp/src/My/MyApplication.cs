using System;
using System.CodeDom.Compiler;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.ApplicationServices;

namespace TextToSpeechApp.My {
    [GeneratedCode("MyTemplate", "11.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class MyApplication : WindowsFormsApplicationBase {
        [MethodImpl(MethodImplOptions.NoInlining | MethodImplOptions.NoOptimization)]
        [STAThread]
        [DebuggerHidden]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static void Main(string[] Args) => new MyApplication().Run(Args);

        [DebuggerStepThrough]
        protected override void OnCreateMainForm() => MainForm = new Frm_TextToSpeech();

        [DebuggerStepThrough]
        protected override bool OnInitialize(ReadOnlyCollection<string> commandLineArgs) => base.OnInitialize(commandLineArgs);
    }
}
