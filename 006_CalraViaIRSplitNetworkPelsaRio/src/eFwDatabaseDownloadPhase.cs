/*
 * Lists, in numeric order, the phases of a firmware database download, from entering configuration
 * to ending it.
 */
namespace CalraVia.IRSplit.Network.PelsaRio
{
	internal enum eFwDatabaseDownloadPhase
	{
		Go2Cfg = 1,
		Go2CfgEx8 = 2,
		EraseEx8 = 3,
		FwDatabaseMemoryDefine = 4,
		FwDatabaseBlockTransfer = 5,
		EndCfgEx8 = 6,
		EndCfg = 7,
	}
}
