/*
 * Numbers providers explicitly (Vk 2, Google 3, Apple 4); no member takes the value 1.
 */
namespace Contracts;
public enum LoginProvider
{
    Undefined,
    Google = 3,
    Vk = 2,
    Apple = 4,
}
