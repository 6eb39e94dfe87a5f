using System;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
  /// <summary>
  /// Used to set per class a custom localization behaviour. This is valid for formatter's UIs only.
  /// </summary>
  [AttributeUsage( AttributeTargets.Class, AllowMultiple = false, Inherited = false )]
  public class LocalizationAttribute : Attribute
  {
    /// <summary>
    /// Initializes the attribute.
    /// </summary>
    public LocalizationAttribute()
    {
      // Both flags default to true, so applying the attribute without arguments changes nothing.
      IsLocalizable = true;
      AreChildrenLocalizable = true;
    }

    /// <summary>
    /// Enables/disables the resource localization for the entity which is accessible through the "Tag" property.
    /// </summary>
    public bool IsLocalizable
    {
      // Applies to the entity reachable through its Tag.
      set;
      get;
    }

    /// <summary>
    /// Enables/disables only the resource localization for the entity's direct children which are accessible through the "Children" property.
    /// </summary>
    public bool AreChildrenLocalizable
    {
      // Covers direct children only; deeper descendants are not governed by this flag.
      set;
      get;
    }
  }
}
