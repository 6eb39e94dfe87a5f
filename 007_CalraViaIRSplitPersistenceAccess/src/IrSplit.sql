-- Database of brands, models, mode capabilities and wave forms, at schema version 4
-- (SchemaManager.k_expectedSchemaVersion). The build turns this script into IrSplit.mdb, a SQLite
-- file opened through the OLE DB stand-in (stubs/OleDb). Column types follow what the persisters
-- read: Long -> INTEGER, Integer -> SMALLINT, Byte -> TINYINT, Yes/No -> BIT, Text -> VARCHAR,
-- Memo -> TEXT, Decimal -> DECIMAL. Deleting a brand, model or wave form removes its rows below.

CREATE TABLE [DatabaseInfo] (
    [SchemaVersion] INTEGER NOT NULL
);

CREATE TABLE [IdentityTable] (
    [TableName] VARCHAR(50) NOT NULL PRIMARY KEY,
    [ID] INTEGER NOT NULL
);

CREATE TABLE [Scope] (
    [ID] SMALLINT NOT NULL PRIMARY KEY,
    [Name] VARCHAR(50) NOT NULL
);

CREATE TABLE [Brand] (
    [ID] INTEGER NOT NULL PRIMARY KEY,
    [Name] VARCHAR(255) NOT NULL UNIQUE,
    [Guid] VARCHAR(38) NOT NULL,
    [ScopeId] SMALLINT NOT NULL REFERENCES [Scope]([ID])
);

CREATE TABLE [Model] (
    [ID] INTEGER NOT NULL PRIMARY KEY,
    [BrandID] INTEGER NOT NULL REFERENCES [Brand]([ID]) ON DELETE CASCADE,
    [Name] VARCHAR(255) NOT NULL,
    [Guid] VARCHAR(38) NOT NULL,
    UNIQUE ([BrandID], [Name])
);

CREATE TABLE [ModeCapability] (
    [Id] INTEGER NOT NULL,
    [ModelId] INTEGER NOT NULL REFERENCES [Model]([ID]) ON DELETE CASCADE,
    [IsEnabled] BIT NOT NULL,
    [TemperatureSetpoint] BIT NOT NULL,
    [HalfDegree] BIT NOT NULL,
    [FanAutoAvailable] BIT NOT NULL,
    [FanSlowAvailable] BIT NOT NULL,
    [FanHighSpeedAvailable] BIT NOT NULL,
    [FanSilentAvailable] BIT NOT NULL,
    [SwingAvailable] BIT NOT NULL,
    [LowestTemperature] DECIMAL(4,1) NOT NULL,
    [HighestTemperature] DECIMAL(4,1) NOT NULL,
    [FanMediumAvailable] BIT NOT NULL,
    PRIMARY KEY ([Id], [ModelId])
);

CREATE TABLE [WaveForm] (
    [ID] INTEGER NOT NULL PRIMARY KEY,
    [ModelId] INTEGER NOT NULL REFERENCES [Model]([ID]) ON DELETE CASCADE,
    [CarrierFrequency] INTEGER NOT NULL,
    [Description] VARCHAR(255) NOT NULL DEFAULT '',
    [HashValue] INTEGER NOT NULL,
    [Guid] VARCHAR(38) NOT NULL,
    [Segments] TEXT
);

CREATE TABLE [TagType] (
    [ID] INTEGER NOT NULL PRIMARY KEY,
    [Name] VARCHAR(50) NOT NULL,
    [Kind] VARCHAR(50) NOT NULL
);

CREATE TABLE [TagType_Numeric] (
    [TagTypeId] INTEGER NOT NULL PRIMARY KEY REFERENCES [TagType]([ID]),
    [Min] DECIMAL(4,1) NOT NULL,
    [Max] DECIMAL(4,1) NOT NULL,
    [Decimals] TINYINT NOT NULL
);

CREATE TABLE [TagType_Enumerative] (
    [TagTypeId] INTEGER NOT NULL REFERENCES [TagType]([ID]),
    [LiteralId] INTEGER NOT NULL,
    [LiteralName] VARCHAR(50) NOT NULL,
    PRIMARY KEY ([TagTypeId], [LiteralId])
);

CREATE TABLE [WaveForm_Tags] (
    [WaveFormId] INTEGER NOT NULL REFERENCES [WaveForm]([ID]) ON DELETE CASCADE,
    [TagTypeId] INTEGER NOT NULL REFERENCES [TagType]([ID]),
    [Value] VARCHAR(50) NOT NULL,
    PRIMARY KEY ([WaveFormId], [TagTypeId])
);

-- Saved queries of the Access file.
CREATE VIEW [qryNumericTypes] AS
    SELECT [TagType].[ID], [TagType].[Name], [TagType].[Kind],
           [TagType_Numeric].[Min], [TagType_Numeric].[Max], [TagType_Numeric].[Decimals]
    FROM [TagType] INNER JOIN [TagType_Numeric] ON [TagType].[ID] = [TagType_Numeric].[TagTypeId];

CREATE VIEW [qryEnumTypes] AS
    SELECT [ID], [Name], [Kind] FROM [TagType]
    WHERE [ID] IN (SELECT [TagTypeId] FROM [TagType_Enumerative]);

INSERT INTO [DatabaseInfo] ([SchemaVersion]) VALUES (4);

INSERT INTO [Scope] ([ID], [Name]) VALUES (1, 'CalraViaPublic');
INSERT INTO [Scope] ([ID], [Name]) VALUES (2, 'InstallerPersonal');
INSERT INTO [Scope] ([ID], [Name]) VALUES (4, 'CalraViaPersonal');

-- Tag types, ids as eTagTypeId; literal ids as eFanSpeed, eSwingStatus, eModeId, ePowerState.
INSERT INTO [TagType] ([ID], [Name], [Kind]) VALUES (1, 'Temperature', 'Numeric');
INSERT INTO [TagType] ([ID], [Name], [Kind]) VALUES (2, 'FanSpeed', 'Enumerative');
INSERT INTO [TagType] ([ID], [Name], [Kind]) VALUES (3, 'Swing', 'Enumerative');
INSERT INTO [TagType] ([ID], [Name], [Kind]) VALUES (4, 'Mode', 'Enumerative');
INSERT INTO [TagType] ([ID], [Name], [Kind]) VALUES (5, 'Power', 'Enumerative');

INSERT INTO [TagType_Numeric] ([TagTypeId], [Min], [Max], [Decimals]) VALUES (1, 16, 30, 1);

INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (2, 0, 'Auto');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (2, 1, 'Low');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (2, 2, 'Medium');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (2, 3, 'High');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (2, 4, 'Silent');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (2, 5, 'Off');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (3, 0, 'Off');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (3, 1, 'On');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (4, 0, 'Heat');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (4, 1, 'Cool');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (4, 2, 'NoFrost');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (4, 3, 'ThermalProtection');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (4, 4, 'AutomaticProtection');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (4, 5, 'FanOnly');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (4, 6, 'Dry');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (4, 7, 'Automatic');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (5, 0, 'Off');
INSERT INTO [TagType_Enumerative] ([TagTypeId], [LiteralId], [LiteralName]) VALUES (5, 1, 'On');
