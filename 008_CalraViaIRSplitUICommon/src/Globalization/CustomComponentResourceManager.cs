using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
  /// <summary>
  /// Component resource manager that takes the texts listed in the localization keys from the
  /// translation assemblies "&lt;ResourceAssemblyNamePrefix&gt;.resources.&lt;language&gt;" (or shows their
  /// unique ids). While no prefix is set and ids are not shown, it reads the type's own compiled
  /// resources like any ComponentResourceManager.
  /// </summary>
  public class CustomComponentResourceManager : ComponentResourceManager
  {
    private readonly Type m_resourceType;

    /// <summary>
    /// Each localizable text shows its unique id instead of its translation.
    /// </summary>
    public static Boolean ShowTextIdentifier { get; set; }

    /// <summary>
    /// The name prefix of the translation assemblies; null while none is used.
    /// </summary>
    public static String ResourceAssemblyNamePrefix { get; set; }

    public CustomComponentResourceManager( Type resourceType )
      : base( resourceType )
    {
      m_resourceType = resourceType;
    }

    /// <summary>
    /// True when the texts come from the localization keys rather than the compiled resources.
    /// </summary>
    internal static Boolean UsesLocalizationKeys
    {
      get { return ShowTextIdentifier || !String.IsNullOrEmpty( ResourceAssemblyNamePrefix ); }
    }

    protected override ResourceSet InternalGetResourceSet( CultureInfo culture, Boolean createIfNotExists, Boolean tryParents )
    {
      if ( UsesLocalizationKeys )
      {
        return new CustomResourceSet( culture, m_resourceType );
      }
      return base.InternalGetResourceSet( culture, createIfNotExists, tryParents );
    }
  }
}
