/*
 * Supplies display text for tag types, tag literals and mode capabilities.
 */
namespace CalraVia.IRSplit.Entities
{
	public interface IEntitiesLocalizer
	{
		string GetLocalizedText(TagType element);
		string GetLocalizedText(TagLiteral element);
		string GetLocalizedText(ModeCapability element);
	}
}
