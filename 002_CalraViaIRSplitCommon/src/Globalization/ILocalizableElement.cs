/*
 * Exposes an element's display text in its already localized form.
 */
namespace CalraVia.IRSplit.Common.Globalization
{
    public interface ILocalizableElement
    {
        string LocalizedText { get; }
    }
}
