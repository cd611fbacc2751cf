/*
 * Turns the app's enums into display strings: deposit reasons, render statuses, voices, emotions,
 * languages and subscription statuses map to Resource entries, and render statuses also map to hex
 * color strings. NameToVoice goes the other way, from a shown name back to a Voice. Each method is
 * a switch with a fallback after it, so a value without a case never throws; it gets a fixed
 * literal that does not come from Resource. Some methods are extension methods and the rest plain
 * statics, and the view models call both kinds in static form.
 */
using TextToSpeechApp.Resources;

namespace Contracts
{
    public static class Enums2Names
    {
        /// <summary>
        /// Six reasons have their own Resource text; any other DepositReason value, having no case,
        /// returns the unlocalized literal "Undefined".
        /// </summary>
        public static string DepositReasonToName(DepositReason reason)
        {
            switch (reason)
            {
                case DepositReason.Bonus:
                    return Resource.BonusDepositReason;

                case DepositReason.Referal:
                    return Resource.ReferralDepositReason;

                case DepositReason.Refund:
                    return Resource.RefundDepositReason;

                case DepositReason.Registration:
                    return Resource.RegisterDepositReason;

                case DepositReason.Render:
                    return Resource.RenderDepositReason;

                case DepositReason.TopUp:
                    return Resource.TopUpDepositReason;
            }

            return "Undefined";
        }

        /// <summary>
        /// Extension on RenderStatus returning a hex color string. Completed and Failed have their
        /// own values, while Pending and every status without a case share the same value, so an
        /// unknown status is colored like Pending.
        /// </summary>
        public static string StatusToColor(this RenderStatus status)
        {
            switch (status)
            {
                case RenderStatus.Completed:
                    return "#7FD78D";

                case RenderStatus.Failed:
                    return "#E47C7C";

                case RenderStatus.Pending:
                    return "#C5CEDE";
            }

            return "#C5CEDE";
        }

        /// <summary>
        /// An unmatched status here returns "Undefined", not the Pending text, so an unknown status
        /// keeps the Pending color from StatusToColor but gets the "Undefined" label.
        /// </summary>
        public static string StatusToName(this RenderStatus status)
        {
            switch (status)
            {
                case RenderStatus.Completed:
                    return Resource.DoneStatus;

                case RenderStatus.Failed:
                    return Resource.FailedStatus;

                case RenderStatus.Pending:
                    return Resource.PendingStatus;
            }

            return "Undefined";
        }

        /// <summary>
        /// Voice.Undefined and any other value without a case give "Undefined".
        /// </summary>
        public static string VoiceToName(Voice voice)
        {
            switch (voice)
            {
                case Voice.Alyss:
                    return Resource.Alyss;

                case Voice.Ermil:
                    return Resource.Ermil;

                case Voice.Jane:
                    return Resource.Jane;

                case Voice.Nick:
                    return Resource.Nick;

                case Voice.Oksana:
                    return Resource.Oksana;

                case Voice.Omazh:
                    return Resource.Omazh;

                case Voice.Zahar:
                    return Resource.Zahar;

                case Voice.Maxim:
                    return Resource.Maxim;

                case Voice.Tatyana:
                    return Resource.Tatyana;

                // The Resource key for Voice.Nicolay is named Nicolai, so a rename on either side
                // must keep this pairing.
                case Voice.Nicolay:
                    return Resource.Nicolai;

            }

            return "Undefined";
        }

        /// <summary>
        /// Extension method, yet EmotionViewModel calls it as Enums2Names.EmotionToName(emotion);
        /// both forms make the same call.
        /// </summary>
        public static string EmotionToName(this Emotion emotion)
        {
            switch (emotion)
            {
                case Emotion.Evil:
                    return Resource.Evil;

                case Emotion.Good:
                    return Resource.Good;

                case Emotion.Neutral:
                    return Resource.Neutral;
            }

            return "Undefined";
        }

        /// <summary>
        /// Only Russian and EnglishUS have names; any other Language value returns "Undefined".
        /// </summary>
        public static string LanguageToName(Language language)
        {
            switch (language)
            {
                case Language.Russian:
                    return Resource.Russian;

                case Language.EnglishUS:
                    return Resource.English;
            }

            return "Undefined";
        }

        /// <summary>
        /// Four subscription states map to Resource text. Any other value returns a hardcoded
        /// English sentence, which stays English even when the Russian culture is forced.
        /// </summary>
        public static string SubscriptionStatusReponseToName(SubscriptionStatusResponse status)
        {
            switch (status)
            {
                case SubscriptionStatusResponse.Active:
                    return Resource.Active;
                case SubscriptionStatusResponse.ActiveForAnotherJalsaRiaAccount:
                    return Resource.ActiveForAnotherJalsaRiaAccount;
                case SubscriptionStatusResponse.Expired:
                    return Resource.Expired;
                case SubscriptionStatusResponse.PurchaseDoesntExist:
                    return Resource.PurchaseDoesntExist;
            }

            return "Error: something went wrong, please check your Internet connection or contact our support";
        }

        /// <summary>
        /// Matches exact, case-sensitive names in Russian or English, so a name shown in either
        /// culture parses to the same voice. A null or unmatched name falls to the default and
        /// yields Voice.Undefined.
        /// </summary>
        public static Voice NameToVoice(string name)
        {
            switch (name)
            {
                // Seven voices are listed first by their Russian names and then by their English
                // ones. Maxim and Tatyana follow in the same two forms, then Nicolay.
                case "Юлия":
                    return Voice.Alyss;
                case "Денис":
                    return Voice.Ermil;
                case "Мария":
                    return Voice.Jane;
                case "Никита":
                    return Voice.Nick;
                case "Анастасия":
                    return Voice.Oksana;
                case "Ольга":
                    return Voice.Omazh;
                case "Богдан":
                    return Voice.Zahar;
                case "Julia":
                    return Voice.Alyss;
                case "Dennis":
                    return Voice.Ermil;
                case "Mary":
                    return Voice.Jane;
                case "Nick":
                    return Voice.Nick;
                case "Olivia":
                    return Voice.Oksana;
                case "Emma":
                    return Voice.Omazh;
                case "Mason":
                    return Voice.Zahar;
                case "Максим":
                    return Voice.Maxim;
                case "Татьянка":
                    return Voice.Tatyana;
                case "Maxim":
                    return Voice.Maxim;
                case "Tatyana":
                    return Voice.Tatyana;
                // Case fall-through: both spellings reach the single return of Voice.Nicolay.
                case "Николай":
                case "Nicolai":
                    return Voice.Nicolay;
                default:
                    return Voice.Undefined;
            }
        }
    }
}
