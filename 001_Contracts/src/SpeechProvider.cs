/*
 * Names speech providers by value; Undefined is zero and Belyash is three.
 */
namespace Contracts;
public enum SpeechProvider
{
    Undefined,
    YaSpeechKit,
    AWSPolly,
    Belyash
}
