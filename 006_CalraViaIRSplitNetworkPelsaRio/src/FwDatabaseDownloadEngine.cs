/*
 * Drives a firmware-database download through one shared engine instance. The bytes given to
 * StartOperation are copied into a buffer that MemoryBlockState later reads through Instance, so a
 * download must be started on Instance for its states to see the data. Progress is the count of
 * messages reached over a total fixed at start: four setup messages, one per block, and two
 * closing ones. _OnCompleted clears the buffer and the total once the terminal state is reached.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Network.PelsaRio.FwDatabaseDownloadStates;
using CalraVia.IRSplit.Common.Diagnostics;
using System;
using System.Linq;
using CalraVia.IRSplit.Common.Extensions;
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio
{
  public class FwDatabaseDownloadEngine : OperationEngine
  {
    #region <<<<<<<<<<<<<<<<<<<<<<<<<  Singleton   >>>>>>>>>>>>>>>>>>>>>>>>>

    FwDatabaseDownloadEngine()
    {
    }

    /// <summary>
    /// Double-checked creation under ms_locker, so concurrent first calls build only one engine.
    /// </summary>
    static FwDatabaseDownloadEngine ms_instance;
    static readonly object          ms_locker = new object();

    public static FwDatabaseDownloadEngine Instance
    {
      get
      {
        if (ms_instance == null)
        {
          lock (ms_locker)
          {
            if (ms_instance == null)
            {
              ms_instance = new FwDatabaseDownloadEngine();
            }
          }
        }

        return ms_instance;
      }
    }

    #endregion <<<<<<<<<<<<<<<<<<<<<<<<<  Singleton   >>>>>>>>>>>>>>>>>>>>>>>>>

    int                 m_totalNumOfMessagesToSend;
    readonly List<byte> m_fwDatabaseToDownload = new List<byte>();

    protected override void _OnCompleted(eOperationResult operationResult)
    {
      m_totalNumOfMessagesToSend = 0;
      m_fwDatabaseToDownload.Clear();
    }
    
    protected override BaseState _DoGetFirstState()
    {
      return new Go2CfgState();
    }

    protected override void _DoInitializeOnStarting(object data)
    {
      // Rejects null, non-byte or empty data before anything is copied.
      Check.ValidateNotNullPrecondition(data);
      Check.ValidatePrecondition(data is IEnumerable<byte>);

      var fwDatabase = (IEnumerable<byte>) data;
      Check.ValidatePrecondition(fwDatabase.Count() > 0);

      m_fwDatabaseToDownload.Clear();      
      m_fwDatabaseToDownload.AddRange(fwDatabase);

      // Example: if the database splits into 3 blocks the total is 9, and Go2Cfg then reports 1/9,
      // the second block 6/9, EndCfgEx8 8/9 and EndCfg 9/9.
      m_totalNumOfMessagesToSend = 6 + m_fwDatabaseToDownload.Split(MemoryBlockMessage.k_maxBlockSize).Count();
    }

    protected override double _DoCalculateCompletionPercentage()
    {
      // Before the first state is set there is nothing to measure.
      if (CurrentState == null)
      {
        return 0.0;
      }

      if (CurrentState.Kind == eStateKind.Terminal)
      {
        return 1.0;
      }
      
      // Phases not listed below leave this at 0, so they report no progress.
      var numOfMessagesToSend = 0;

      var phase = (eFwDatabaseDownloadPhase) CurrentState.OperationPhase;

      switch (phase)
      {
        case eFwDatabaseDownloadPhase.Go2Cfg:
          numOfMessagesToSend = 1;
          break;

        case eFwDatabaseDownloadPhase.Go2CfgEx8:
          numOfMessagesToSend = 2;
          break;

        case eFwDatabaseDownloadPhase.EraseEx8:
          numOfMessagesToSend = 3;
          break;

        case eFwDatabaseDownloadPhase.FwDatabaseMemoryDefine:
          numOfMessagesToSend = 4;
          break;

        case eFwDatabaseDownloadPhase.FwDatabaseBlockTransfer:
          // Sub-phase starts at 1, so the first block counts as message 5 of the total.
          numOfMessagesToSend = 4 + CurrentState.OperationSubPhase;
          break;
            
        case eFwDatabaseDownloadPhase.EndCfgEx8:
          // The two closing phases count from the end, so the last message sent reports 1.
          numOfMessagesToSend = m_totalNumOfMessagesToSend - 1;
          break;

        case eFwDatabaseDownloadPhase.EndCfg:
          numOfMessagesToSend = m_totalNumOfMessagesToSend;
          break;
      }

      var sentMessages  = (double) numOfMessagesToSend;
      var totalMessages = (double) m_totalNumOfMessagesToSend;

      var completionPercentage = sentMessages/totalMessages;
      Check.ValidatePostcondition(completionPercentage >= 0 && completionPercentage <= 1);

      return completionPercentage;
    }

    /// <summary>
    /// Wraps the live buffer instead of handing out the list itself, so callers cannot change it.
    /// </summary>
    internal ReadOnlyCollection<byte>  FwDatabaseToDownload
    {
      get
      {
        Check.ValidateNotNullPostcondition(m_fwDatabaseToDownload);
        return new ReadOnlyCollection<byte>(m_fwDatabaseToDownload);
      }
    }
  }
}
