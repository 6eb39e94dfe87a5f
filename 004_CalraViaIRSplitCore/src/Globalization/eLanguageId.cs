/*
 * Lists seventeen language identifiers with implicit values 0 to 16, so English, at 0, is the
 * default.
 */
namespace CalraVia.IRSplit.Core.Globalization
{
    public enum eLanguageId
    {
        English,
        Italian,
        Arabic,
        ChineseTraditional,
        ChineseSimplified,
        Nederlands,
        French,
        German,
        Greek,
        Croatian,
        Hungarian,
        Polish,
        Portuguese,
        Russian,
        Slovenian,
        Spanish,
        Turkish
    }
}
