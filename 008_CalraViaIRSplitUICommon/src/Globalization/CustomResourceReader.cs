/*
 * Supplies localized resources for one culture and one type as a key/value enumeration.
 * GetEnumerator gets the type's localization key pairs from the key-pair repository. When the
 * text-identifier switch is on, each resource key name maps to its pair's unique id. Otherwise
 * each name maps to the value looked up for the culture in the value repository.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Resources;

using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
  public class CustomResourceReader : IResourceReader
  {
    private readonly CultureInfo m_cultureInfo;
    private readonly Type m_resourceType;

    public CustomResourceReader( CultureInfo cultureInfo, Type resourceType )
    {
      m_cultureInfo = cultureInfo;
      m_resourceType = resourceType;
    }

    /// <summary>
    /// Close and Dispose do nothing, so the reader can still be enumerated after either call.
    /// </summary>
    public void Close()
    {

    }

    public IDictionaryEnumerator GetEnumerator()
    {
      Hashtable ht;

      LocalizationKeyPairRepository repository = Singleton<LocalizationKeyPairRepository>.Instance;
      ReadOnlyCollection<LocalizationKeyPair> localizationKeys = repository.GetLocalizationKeyPairs( m_resourceType );

      if ( CustomComponentResourceManager.ShowTextIdentifier )
      {
        ht = new Hashtable();

        foreach ( LocalizationKeyPair kp in localizationKeys )
        {
          // Hashtable.Add throws if two pairs share a resource key name.
          ht.Add( kp.ResourceKey.Name, kp.UniqueId );
        }
      }
      else
      {
        ht = Singleton<LocalizableValueRepository>.Instance.GetValueMap( localizationKeys, m_cultureInfo );
      }

      return ht.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #region IDisposable Members

    public void Dispose()
    {

    }

    #endregion
  }
}
