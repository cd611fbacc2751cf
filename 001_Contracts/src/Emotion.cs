/*
 * Names emotions as values; Undefined holds zero, the default of an unset field.
 */
namespace Contracts;

public enum Emotion
{
    Undefined,
    Neutral,
    Good,
    Evil,
}
