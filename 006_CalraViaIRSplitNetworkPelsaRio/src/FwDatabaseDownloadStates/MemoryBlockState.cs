/*
 * Sends the database one block at a time without leaving this state. It splits the engine's buffer
 * once, sends block 0, and on each reply queues the next block until all are sent, then moves to
 * EndOfCfgEx8State.
 */
using CalraVia.IRSplit.Common.Extensions;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalraVia.IRSplit.Network.PelsaRio.Messages;

namespace CalraVia.IRSplit.Network.PelsaRio.FwDatabaseDownloadStates
{
  class MemoryBlockState : BaseState
  {
    readonly ReadOnlyCollection<IEnumerable<byte>>  m_memoryBlockList;
    short                                           m_blockIndex;

    internal MemoryBlockState()
    {
      m_memoryBlockList = FwDatabaseDownloadEngine.Instance.FwDatabaseToDownload.Split(MemoryBlockMessage.k_maxBlockSize);

      var messageToSend = MessageFactory.CreateMemoryBlockMessage(m_blockIndex, m_memoryBlockList[m_blockIndex]);
      _SetMessageToSend(messageToSend);

      // Naming itself as next state keeps the engine here, so each block goes out after the reply
      // to the previous one.
      _SetNextState(this);
    }

    public override void HandleDataReceived(object receivedMessage)
    {
      ++m_blockIndex;

      if (m_blockIndex == m_memoryBlockList.Count)
      {
        _SetNextState(new EndOfCfgEx8State());
      }
      else
      {
        var messageToSend = MessageFactory.CreateMemoryBlockMessage(m_blockIndex, m_memoryBlockList[m_blockIndex]);
        _SetMessageToSend(messageToSend);
      }
    }

    public override int OperationPhase
    {
      get
      {
        return (int)eFwDatabaseDownloadPhase.FwDatabaseBlockTransfer;
      }
    }

    public override int OperationSubPhase
    {
      get
      {
        // One-based: while block 0 is outstanding this reports 1, so the engine counts it as
        // message 5.
        return m_blockIndex + 1;
      }
    }
  }
}
