using System;
using System.Dynamic;
using CalraVia.IRSplit.Common.Patterns;

namespace CalraVia.IRSplit.Entities
{
	public enum eFanSpeed : int
	{
		Auto = 0,
		Low,
		Medium,
		High,
		Silent,
		Off
	}

	public enum eEntitiesExceptionType
	{
		Generic,

		WaveFormExist,

		ProjectParsingError
	}

	/// <summary>
	/// Bit flags; All is 7, the union of the three sources 1, 2 and 4.
	/// </summary>
	[Flags]
	public enum eDatabaseType
	{
		CalraViaPublic = 1,
		InstallerPersonal = 2,
		CalraViaPersonal = 4,
		All = 7,
		// Brand kinds with a lighter view in the program (no mode capabilities, no search tags,
		// description-only capture); outside All, so no policy shows them as a database.
		DataWedgeOnly = 8,
		Series2 = 16,
		MultipleTags = 32,
		// Brands kept only for a while: the model validator skips their models.
		Temporary = 64
	}

	public enum eEntityType
	{
		Brand,
		Model,
		WaveForm
	}

	public enum eModeId
	{
		Heat = 0,
		Cool,
		NoFrost,
		ThermalProtection,
		AutomaticProtection,
		FanOnly,
		Dry,
		Automatic,
	}

	public enum eModelType
	{
		Standalone,
		Database
	}

	public enum eProjectType
	{
		Standalone,
		Database
	}

	/// <summary>
	/// Values start at 1, not 0.
	/// </summary>
	public enum eTagTypeId : int
	{
		Temperature = 1,  
		FanSpeed = 2,
		Swing = 3,
		Mode = 4,
		Power = 5
	}

	public enum ePowerState : int
	{
		Off = 0,
		On = 1
	}

	public enum eSwingStatus : int
	{
		Off = 0,
		On = 1
	}
}
