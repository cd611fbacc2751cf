/*
 * Names languages, with regional variants such as EnglishUS and EnglishGB as separate members;
 * values run from zero in declaration order.
 */
namespace Contracts;
public enum Language
{
    Undefined,
    Russian,
    EnglishUS,
    Turkish,
    Arabic,
    Chinese,
    Danish,
    Dutch,
    EnglishAU,
    EnglishGB,
    EnglishIN,
    EnglishWLS,
    French,
    FrenchCA,
    German,
    Hindi,
    Icelandic,
    Italian,
    Japanese,
    Korean,
    Norwegian,
    Polish,
    Portuguese,
    PortugueseBR,
    Romanian,
    Spanish,
    SpanishMX,
    SpanishUS,
    Swedish,
    Welsh,
}
