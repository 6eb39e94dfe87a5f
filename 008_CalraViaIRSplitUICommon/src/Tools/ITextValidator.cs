using System;

namespace CalraVia.IRSplit.UI.Common.Tools
{
  /// <summary>
  /// Checks a text as the user types it: after Validate, IsValid tells the result and
  /// InvalidMessage why the text is refused.
  /// </summary>
  public interface ITextValidator
  {
    void Validate( String text );

    Boolean IsValid { get; }

    String InvalidMessage { get; }
  }
}
