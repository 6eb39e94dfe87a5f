using System;

using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.UI.Common.Globalization
{
  /// <summary>
  /// The key of a localizable resource: the full name of the type that owns it and the name the
  /// resource has in that type's resources (for example "btnOpen.Text").
  /// </summary>
  public class StandardResourceKey
  {
    private readonly String m_typeName;
    private readonly String m_name;

    public StandardResourceKey( String typeName, String name )
    {
      Check.ValidateNotNullPrecondition( typeName );
      Check.ValidateNotNullPrecondition( name );

      m_typeName = typeName;
      m_name = name;
    }

    public String TypeName
    {
      get { return m_typeName; }
    }

    public String Name
    {
      get { return m_name; }
    }

    public override String ToString()
    {
      return m_typeName + ";" + m_name;
    }
  }
}
