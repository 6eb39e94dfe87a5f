/*
 * Caches translated strings per culture and turns a set of localization key pairs into a table
 * from resource key name to text. On the first request for a culture, GetValueMap loads a text
 * resource manager for that culture's language id. It reads the value of every known key pair into
 * a dictionary kept for that culture, and later requests reuse this dictionary. Keys with no value
 * in the dictionary fall back to their unique id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using calravia.common.ResManager;
using CalraVia.IRSplit.Common.Patterns;
using System.Windows.Forms;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
  internal class LocalizableValueRepository : Singleton<LocalizableValueRepository>
  {
    private readonly Dictionary<CultureInfo, Dictionary<String, String>> m_valuesMap = new Dictionary<CultureInfo, Dictionary<string, string>>();

    private LocalizableValueRepository()
    {
    }

    private String _GetLanguageId( CultureInfo cultureInfo )
    {
      String languageId = cultureInfo.TwoLetterISOLanguageName;

      if( languageId == "zh" )
      {
        // Chinese is split into two scripts: a culture that is or descends from LCID 31748 selects the
        // "zh-CHT" set, every other zh culture selects "zh-CHS".
        CultureInfo culture = cultureInfo;
        while( culture.LCID != 31748 && !culture.Equals( CultureInfo.InvariantCulture ) )
        {
          culture = culture.Parent;
        }
        if ( culture.LCID == 31748 )
        {
          languageId = "zh-CHT";
        }
        else
        {
          languageId = "zh-CHS";
        }
      }
      return languageId;
    }

    internal Hashtable GetValueMap( IEnumerable<LocalizationKeyPair> localizationKeys, CultureInfo cultureInfo )
    {
      Dictionary<String, String> oValueMap;
      // The culture's dictionary is cached before loading. If no resource manager is found, the
      // empty dictionary stays cached and later calls do not retry, so every key falls back to its
      // unique id.
      if( !m_valuesMap.ContainsKey( cultureInfo ) )
      {
        oValueMap = new Dictionary<string, string>();
        m_valuesMap.Add( cultureInfo, oValueMap );

        TxtResourceManager rm = _TryGetResourceManager( cultureInfo );

        if( rm != null )
        {
          foreach( LocalizationKeyPair kp in Singleton<LocalizationKeyPairRepository>.Instance.GetAllKeyPairs() )
          {
            String value = rm.GetString( kp.UniqueId );
            // Only the first value for each unique id is kept, so duplicate ids do not throw.
            if( !oValueMap.ContainsKey( kp.UniqueId ) )
            {
              oValueMap.Add( kp.UniqueId, value );
            }
          }
        }
      }
      else
      {
        oValueMap = m_valuesMap[cultureInfo];
      }

      Hashtable ht = new Hashtable();
      foreach( LocalizationKeyPair kp in localizationKeys )
      {
        String value;
        if( !oValueMap.TryGetValue( kp.UniqueId, out value ) )
        {
          value = kp.UniqueId;
        }
        // Duplicate resource key names in localizationKeys make Hashtable.Add throw.
        ht.Add( kp.ResourceKey.Name, value );
      }
      return ht;
    }

    private TxtResourceManager _TryGetResourceManager( CultureInfo cultureInfo )
    {
      String languageId = _GetLanguageId( cultureInfo );

      try
      {
        TxtResourceManager rm = LanguageManager.InitLanguage( languageId, CustomComponentResourceManager.ResourceAssemblyNamePrefix );
        return rm;
      }
      catch( Exception )
      {
        // Any failure while initializing the language is turned into null, which GetValueMap
        // treats as having no translations.
        return null;
      }
    }
  }
}
