/*
 * Declares a platform-supplied Apple sign-in service that reports availability, signs a user in,
 * and looks up credential state by user id.
 */
using System.Threading.Tasks;
using Contracts;

namespace TextToSpeechApp.Dependencies
{
    public interface IAppleSignInService
    {
        bool IsAvailable { get; }
        Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);
        Task<AppleAccount> SignInAsync();
    }
}
