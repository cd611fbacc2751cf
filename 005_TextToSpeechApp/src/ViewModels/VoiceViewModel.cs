/*
 * Pairs a Voice with its display name, set once at construction; Voice.Undefined shows as
 * "Undefined".
 */
using Contracts;

namespace ViewModels
{
    public class VoiceViewModel
    {
        public Voice Type { get; private set; }
        public string VoiceName { get; private set; }

        public VoiceViewModel(Voice type)
        {
            Type = type;
            VoiceName = Enums2Names.VoiceToName(type);
        }
    }
}
