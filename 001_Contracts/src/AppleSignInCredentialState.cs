/*
 * Names the states an Apple sign-in credential can have, with Authorized as the zero default.
 */
namespace Contracts;

public enum AppleSignInCredentialState
{
    Authorized,
    Revoked,
    NotFound,
    Unknown
}
