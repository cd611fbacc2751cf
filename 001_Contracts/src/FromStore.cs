/*
 * Names the app stores a value can refer to; Undefined is zero.
 */
namespace Contracts;

public enum FromStore
{
    Undefined,
    AppStore,
    GooglePlay
}
