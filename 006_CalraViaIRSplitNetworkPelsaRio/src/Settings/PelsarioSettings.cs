/*
 * Forwards the model, brand and line values to an IPelsarioSettings given at construction. The
 * constructor that takes it rejects null, and the parameterless one calls
 * _ThrowInvalidConstructorException instead of setting the wrapped object.
 */
using CalraVia.IRSplit.Common.Patterns;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Network.PelsaRio.Settings
{
  public class PelsarioSettings : SingletonEx<PelsarioSettings, IPelsarioSettings>, IPelsarioSettings
  {
    readonly IPelsarioSettings  m_pelsarioSettings;

    PelsarioSettings()
    {
      _ThrowInvalidConstructorException();
    }

    PelsarioSettings(IPelsarioSettings pelsarioSettings)
    {
      Check.ValidateNotNullPrecondition(pelsarioSettings);
      m_pelsarioSettings = pelsarioSettings;
    }

    public ushort  ObjectModel
    {
      get
      {
        return m_pelsarioSettings.ObjectModel;
      }
    }

    public byte  BrandCode
    {
      get
      {
        return m_pelsarioSettings.BrandCode;
      }
    }

    public byte  LineCode
    {
      get
      {
        return m_pelsarioSettings.LineCode;
      }
    }
  }
}
