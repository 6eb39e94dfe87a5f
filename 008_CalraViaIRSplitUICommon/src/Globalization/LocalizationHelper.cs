using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
  /// <summary>
  /// Applies the texts of the current UI culture again to a form or user control: each component
  /// the class holds in a field (controls, menu and toolbar items, grid columns) gets the resources
  /// named after that field, the class itself those named "$this". Nested user controls are left to
  /// their own call. A LocalizationInfo or a [Localization] attribute turns a control or its
  /// children off.
  /// </summary>
  public class LocalizationHelper
  {
    private const String k_thisName = "$this";

    private readonly Dictionary<Object, LocalizationInfo> m_localizationInfos = new Dictionary<Object, LocalizationInfo>();

    /// <summary>
    /// Says whether the control and its children take part in the localization.
    /// </summary>
    public void AddLocalizationInfo( Control control, bool isLocalizable, bool areChildrenLocalizable )
    {
      Check.ValidateNotNullPrecondition( control );

      m_localizationInfos[control] = new LocalizationInfo( control, isLocalizable, areChildrenLocalizable );
    }

    public void LocalizeForm( Form form )
    {
      Check.ValidateNotNullPrecondition( form );

      _Localize( form, typeof( Form ) );
    }

    public void LocalizeUserControl( UserControl userControl )
    {
      Check.ValidateNotNullPrecondition( userControl );

      _Localize( userControl, typeof( UserControl ) );
    }

    private void _Localize( Control root, Type baseType )
    {
      CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
      ComponentResourceManager resources = new CustomComponentResourceManager( root.GetType() );

      for ( Type type = root.GetType(); type != null && type != baseType; type = type.BaseType )
      {
        foreach ( FieldInfo field in type.GetFields( BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly ) )
        {
          IComponent component = field.GetValue( root ) as IComponent;
          if ( component == null || ReferenceEquals( component, root ) || !_IsLocalizable( component, root ) )
          {
            continue;
          }
          _ApplyResources( resources, component, field.Name, culture );
        }
      }

      if ( _IsLocalizable( root, root ) )
      {
        _ApplyResources( resources, root, k_thisName, culture );
      }
    }

    private static void _ApplyResources( ComponentResourceManager resources, Object component, String name, CultureInfo culture )
    {
      try
      {
        resources.ApplyResources( component, name, culture );
      }
      catch ( System.Resources.MissingManifestResourceException )
      {
        // A class without resources keeps the texts it has.
      }
    }

    /// <summary>
    /// A control is localized unless it, or an ancestor up to the root for its children, is
    /// turned off.
    /// </summary>
    private Boolean _IsLocalizable( IComponent component, Control root )
    {
      Boolean isLocalizable;
      Boolean areChildrenLocalizable;
      _GetFlags( component, out isLocalizable, out areChildrenLocalizable );
      if ( !isLocalizable )
      {
        return false;
      }

      Control control = component as Control;
      if ( control == null || ReferenceEquals( control, root ) )
      {
        return true;
      }
      for ( Control parent = control.Parent; parent != null && !ReferenceEquals( parent, root ); parent = parent.Parent )
      {
        _GetFlags( parent, out isLocalizable, out areChildrenLocalizable );
        if ( !areChildrenLocalizable || parent is UserControl )
        {
          // Nested user controls are localized by their own call.
          return false;
        }
      }
      return true;
    }

    private void _GetFlags( Object target, out Boolean isLocalizable, out Boolean areChildrenLocalizable )
    {
      LocalizationInfo info;
      if ( m_localizationInfos.TryGetValue( target, out info ) )
      {
        isLocalizable = info.IsLocalizable;
        areChildrenLocalizable = info.AreChildrenLocalizable;
        return;
      }

      LocalizationAttribute attribute = (LocalizationAttribute)Attribute.GetCustomAttribute( target.GetType(), typeof( LocalizationAttribute ) );
      isLocalizable = ( attribute == null ) || attribute.IsLocalizable;
      areChildrenLocalizable = ( attribute == null ) || attribute.AreChildrenLocalizable;
    }
  }
}
