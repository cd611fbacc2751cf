/*
 * Names voice genders Male and Female, with Undefined as the zero default.
 */
namespace Contracts;

public enum VoiceGender
{
    Undefined,
    Male,
    Female
}
