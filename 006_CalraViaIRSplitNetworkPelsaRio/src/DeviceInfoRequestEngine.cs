/*
 * Runs the device-information request starting at FirmwareVersionRequestState. Each start replaces
 * DeviceInfo with a fresh empty object, so the property is null before the first start, and
 * progress always reports 0.
 */
using CalraVia.IRSplit.Network.PelsaRio.DeviceInfoRequestStates;
using CalraVia.IRSplit.Network.PelsaRio.Settings;
using CalraVia.IRSplit.Common.Diagnostics;

namespace CalraVia.IRSplit.Network.PelsaRio
{
  public class DeviceInfoRequestEngine : OperationEngine
  {
    DeviceInfo m_deviceInfo;
    public DeviceInfo  DeviceInfo
    {
      get
      {
        return m_deviceInfo;
      }
    }

    protected override BaseState  _DoGetFirstState()
    {
      return new FirmwareVersionRequestState();
    }

    protected override void _DoInitializeOnStarting(object data)
    {
      m_deviceInfo = new DeviceInfo();
    }

    protected override double _DoCalculateCompletionPercentage()
    {
      return 0.0;
    }
  }
}
