/*
 * Holds firmware and hardware versions, which only this assembly can create and set.
 */
using System;

namespace CalraVia.IRSplit.Network.PelsaRio
{
  public class DeviceInfo
  {
    internal DeviceInfo()
    {
    }

    public Version  FirmwareVersion
    {
      get;
      internal set;
    }

    public Version  HardwareVersion
    {
      get;
      internal set;
    }
  }
}
