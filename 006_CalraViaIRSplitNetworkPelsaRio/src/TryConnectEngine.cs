/*
 * Runs the connection check starting at TryConnectState. It opts out of the pre-connect check, so
 * it opens the port directly instead of nesting another TryConnectEngine.
 */
using CalraVia.IRSplit.Network.PelsaRio.TryConnectStates;

namespace CalraVia.IRSplit.Network.PelsaRio
{
  public class TryConnectEngine : OperationEngine
  {
    protected override BaseState  _DoGetFirstState()
    {
      return new TryConnectState();
    }

    protected override double _DoCalculateCompletionPercentage()
    {
      return 0.0;
    }

    protected override bool _NeedTryConnectBeforeStartingOperation
    {
      get
      {
        return false;
      }
    }
  }
}
