namespace CalraVia.IRSplit.Entities
{
	///<summary>
	/// Implements a default localizer that does not localize anything
	///</summary>
	internal class DefaultLocalizer : IEntitiesLocalizer
	{
		#region IEntitiesLocalizer implementation

		/// <summary>
		/// Returns the localized text for a TagType
		/// </summary>
		/// <param name="element">The element to get the localized text.</param>
		/// <returns>The localized text for the element</returns>
		public string GetLocalizedText(TagType element)
		{
			// With no localization the enum name is shown, e.g. for Temperature the text is
			// "Temperature".
			return element.Id.ToString();
		}

		/// <summary>
		/// Returns the localized text for a TagLiteral
		/// </summary>
		/// <param name="element">The element to get the localized text.</param>
		/// <returns>The localized text for the element</returns>
		public string GetLocalizedText(TagLiteral element)
		{
			return element.Name;
		}

		/// <summary>
		/// Returns the localized text for a ModeCapability
		/// </summary>
		/// <param name="element">The element to get the localized text.</param>
		/// <returns>The localized text for the element</returns>
		public string GetLocalizedText(ModeCapability element)
		{
			return element.Id.ToString();
		}

		#endregion IEntitiesLocalizer implementation
	}
}
