/*
 * Names voices with int values given by declaration order from Undefined at zero, so Oksana is 1
 * and Brian 23.
 */
namespace Contracts;
public enum Voice : int
{
    Undefined,
    Oksana,
    Jane,
    Omazh,
    Zahar,
    Ermil,
    Alyss,
    Nick,
    Maxim,
    Tatyana,
    Nicolay,
    Silaerkan,
    Erkanyavas,
    Zeina,
    Zhiyu,
    Naja,
    Mads,
    Lotte,
    Ruben,
    Nicole,
    Russell,
    Amy,
    Emma,
    Brian,

    Raveena,

    Aditi,

    Salli,

    Joanna,

    Ivy,

    Kendra,

    Kimberly,

    Matthew,

    Justin,

    Joey,

    Geraint,

    Celine,

    Lea,

    Mathieu,

    Chantal,

    Marlene,

    Vicki,

    Hans,

    Dora,

    Karl,

    Bianca,

    Carla,

    Giorgio,

    Mizuki,

    Takumi,

    Seoyeon,

    Liv,

    Ewa,

    Maja,

    Jacek,

    Jan,

    Ines,

    Cristiano,

    Vitoria,

    Camila,

    Ricardo,

    Carmen,

    Lucia,

    Conchita,

    Enriqu,

    Mia,

    Penelope,

    Lupe,

    Miguel,

    Astrid,


    Filiz,


    /// <summary>
    /// No member has an explicit number, so inserting or reordering one shifts the value of every
    /// member after it.
    /// </summary>
    Gwyneth
}
