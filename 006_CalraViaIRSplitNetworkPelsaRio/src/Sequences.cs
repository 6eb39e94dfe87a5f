/*
 * Declares the result codes an operation can end with and the kinds of state a step can report.
 */
using Nit.Pelsario.Comm.Command;
using Nit.Pelsario.Comm.Core;

namespace CalraVia.IRSplit.Network.PelsaRio
{
	public enum eOperationResult
	{
		Ok = 0,
		Error = 1,
		CancelledByUser = 2,
	}

	public enum eStateKind
	{
		Master = 0, Slave = 1, Working = 2, Terminal = 3,
	}
}
