/*
 * Names the device platforms Android and iOS, with Undefined as zero.
 */
namespace Contracts;

public enum Platform
{
    Undefined,
    Android,
    iOS
}
