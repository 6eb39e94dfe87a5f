using System;
using System.Collections.Generic;
using System.Text;

namespace CalraVia.IRSplit.UI.Common.Forms
{
  /// <summary>
  /// Builds the Filter string of a file dialog: each AddFileExtensions call adds one entry that
  /// lists its extensions (given with or without the leading dot).
  /// </summary>
  public class DialogFilterBuilder
  {
    private readonly List<String[]> m_entries = new List<String[]>();

    public void AddFileExtensions( params String[] extensions )
    {
      List<String> patterns = new List<String>();
      foreach ( String extension in extensions )
      {
        patterns.Add( "*." + extension.TrimStart( '*' ).TrimStart( '.' ) );
      }
      m_entries.Add( patterns.ToArray() );
    }

    /// <summary>
    /// For example "*.irsplit, *.irsplitz|*.irsplit;*.irsplitz".
    /// </summary>
    public String ToDialogFilter()
    {
      StringBuilder filter = new StringBuilder();
      foreach ( String[] patterns in m_entries )
      {
        if ( filter.Length > 0 )
        {
          filter.Append( '|' );
        }
        filter.Append( String.Join( ", ", patterns ) );
        filter.Append( '|' );
        filter.Append( String.Join( ";", patterns ) );
      }
      return filter.ToString();
    }
  }
}
