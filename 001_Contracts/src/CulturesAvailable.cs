/*
 * Names the selectable cultures; Undefined takes zero, so an unset value reads Undefined.
 */
namespace Contracts;

public enum CulturesAvailable 
{
    Undefined,
    Russian,
    English
}
