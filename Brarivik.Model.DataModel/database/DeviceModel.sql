-- The plainest device description database the data model reads (SQLite; no password).
-- One module type TESTMOD: channel Ch1 with groups Settings (block Main) and Info (block TREND), one parameter
-- of each kind (int, float, decimal, enum, enum-string, string) plus two with scripted dependencies.
-- Scripts use the "#:" prefix (database version 1). Writing Length from storage runs its actionOnChange.
CREATE TABLE Databaseproperties (id TEXT PRIMARY KEY, value TEXT);
INSERT INTO Databaseproperties VALUES ('Version', '1.0'), ('UpgradeCode', '{00000000-0000-0000-0000-000000000001}'), ('PollingIntervall', '1000');

CREATE TABLE Versions (VERSION_IDX INTEGER PRIMARY KEY, vendor TEXT, version TEXT);
INSERT INTO Versions VALUES (1, 'Brarivik', '1.0');

CREATE TABLE Texts (TEXT_IDX INTEGER PRIMARY KEY, Text_7 TEXT, Text_9 TEXT);
INSERT INTO Texts VALUES
 (1, 'Testmodul', 'Test module'), (2, 'Kanal 1', 'Channel 1'), (3, 'Haupt', 'Main'),
 (4, 'Einstellungen', 'Settings'), (5, 'Info', 'Info'), (10, 'Länge', 'Length'), (11, 'Laufzeit', 'Run time'),
 (12, 'Faktor', 'Factor'), (13, 'Preis', 'Price'), (14, 'Modus', 'Mode'), (15, 'Variante', 'Variant'),
 (16, 'Name', 'Name'), (17, 'Grenze', 'Limit'), (18, 'Zusatz', 'Extra'), (19, 'Verlauf', 'Trend'), (24, 'Temperatur', 'Temperature'),
 (20, 'Aus', 'Off'), (21, 'Ein', 'On'), (22, 'Alpha', 'Alpha'), (23, 'Beta', 'Beta'),
 (30, 'Bediener', 'Operator'), (31, 'Service', 'Service'), (32, 'Experte', 'Expert');

CREATE TABLE Kinds (IDX INTEGER PRIMARY KEY, KindId TEXT);
INSERT INTO Kinds VALUES (1, 'DtmParam'), (2, 'DeviceParam'), (4, 'ProcessData'), (5, 'Diagnosis');

CREATE TABLE ParameterAccess (value INTEGER PRIMARY KEY, valuetext INTEGER, Password TEXT);
INSERT INTO ParameterAccess VALUES (0, 30, ''), (1, 31, 'service'), (2, 32, 'expert');

CREATE TABLE Files (FILE_IDX INTEGER PRIMARY KEY, File_7 TEXT, File_9 TEXT);

CREATE TABLE ModuleTypes (IDX INTEGER PRIMARY KEY, ModuleType TEXT, enable TEXT, name INTEGER, description INTEGER,
 ModuleImage TEXT, FDT2ID INTEGER, FDTVersion INTEGER, FDTdeviceTypeId TEXT, FDTsubDeviceType TEXT, FDTclassificationId TEXT,
 DeviceOrderNumber TEXT, supportedCommandRev TEXT, mainValue TEXT, authentification TEXT, HelpFile TEXT);
INSERT INTO ModuleTypes VALUES
 (1, 'TESTMOD', '#TRUE#', 1, 1, 'testmod.png', 1, 1, '4711', 'A', '1', 'TM-1', '1', 'Ch1;Settings;Length', '#FALSE#', NULL),
 (2, 'OLDMOD', '#FALSE#', 1, 1, NULL, 2, 1, '4712', 'B', '1', 'TM-0', '1', NULL, '#FALSE#', NULL);

CREATE TABLE Channels (IDX INTEGER PRIMARY KEY, ModuleType INTEGER, ChannelId TEXT, name INTEGER, ChannelType INTEGER,
 "order" INTEGER, mainValue TEXT, EditPlugin TEXT, editPluginArguments TEXT);
INSERT INTO Channels VALUES (1, 1, 'Ch1', 2, 0, 1, 'Settings;Length', NULL, NULL);

CREATE TABLE Blocks (IDX INTEGER PRIMARY KEY, BlockId TEXT, name INTEGER);
INSERT INTO Blocks VALUES (1, 'Main', 3), (2, 'TREND', 19);

CREATE TABLE Groups (IDX INTEGER PRIMARY KEY, Channel INTEGER, GroupId TEXT, name INTEGER, Block INTEGER, GroupType INTEGER,
 "order" INTEGER, description INTEGER, authentification TEXT, EditPlugin TEXT, editPluginArguments TEXT);
INSERT INTO Groups VALUES (1, 1, 'Settings', 4, 1, 0, 1, 0, '#FALSE#', NULL, NULL), (2, 1, 'Info', 5, 2, 0, 2, 0, '#FALSE#', NULL, NULL);

CREATE TABLE Enums (EnumType TEXT, value TEXT, text INTEGER);
INSERT INTO Enums VALUES ('Mode', '0', 20), ('Mode', '1', 21), ('Variant', 'A', 22), ('Variant', 'B', 23);

CREATE TABLE Scripts ("Group" INTEGER, ScriptId TEXT, script TEXT);
INSERT INTO Scripts VALUES (1, 'LimitMax', '#:Iif(Val(P("Mode")) = 1, 50, 10)');

-- Alternatives of one parameter share its ParameterId; the first whose dep holds configures it.
CREATE TABLE Parameters (IDX INTEGER PRIMARY KEY, "Group" INTEGER, ParameterId TEXT, type TEXT, kind INTEGER, name INTEGER,
 description INTEGER, unit TEXT, min TEXT, max TEXT, DefaultValue TEXT, dep TEXT, removeOnDep TEXT, "order" INTEGER,
 editable TEXT, expertOnly TEXT, direction INTEGER, authentification INTEGER, enumType TEXT, format TEXT, displayFormat TEXT,
 realGain TEXT, realOffset TEXT, actionOnChange TEXT, html INTEGER, EditPlugin TEXT, editPluginArguments TEXT, subtype TEXT,
 bitlength INTEGER, trendvariable TEXT, consistency TEXT);
INSERT INTO Parameters VALUES
 (1, 1, 'Length', 'int', 2, 10, 0, 'mm', '0', '100', '10', NULL, '#FALSE#', 1, '#TRUE#', '0', 0, 0, NULL, NULL, NULL, '1', '0', '#:ENV.SetVariable("LastLength", P("Length"))', 0, NULL, NULL, NULL, 16, '#FALSE#', NULL),
 (2, 1, 'RunTime', 'int', 2, 11, 0, 's', '0', '86400', '3725', NULL, '#FALSE#', 2, '#TRUE#', '0', 0, 0, NULL, 'seconds', NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 32, '#FALSE#', NULL),
 (3, 1, 'Factor', 'float', 2, 12, 0, '', '-10', '10', '1.5', NULL, '#FALSE#', 3, '#TRUE#', '0', 0, 0, NULL, NULL, '0.00', '1', '0', NULL, 0, NULL, NULL, NULL, 32, '#FALSE#', NULL),
 (4, 1, 'Price', 'decimal', 2, 13, 0, 'EUR', '0', '1000', '12.5', NULL, '#FALSE#', 4, '#TRUE#', '0', 0, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 32, '#FALSE#', NULL),
 (5, 1, 'Mode', 'enum', 2, 14, 0, '', '0', '1', '0', NULL, '#FALSE#', 5, '#TRUE#', '0', 0, 0, 'Mode', NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 8, '#FALSE#', NULL),
 (6, 1, 'Variant', 'enums', 2, 15, 0, '', '0', '0', 'A', NULL, '#FALSE#', 6, '#TRUE#', '0', 0, 0, 'Variant', NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 8, '#FALSE#', NULL),
 (7, 2, 'Name', 'string', 1, 16, 0, '', '0', '8', 'dev', NULL, '#FALSE#', 1, '#TRUE#', '0', 0, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 64, '#FALSE#', NULL),
 (8, 1, 'Limit', 'int', 2, 17, 0, '', '0', '#:P.script("LimitMax")', '5', '#:Val(P("Mode")) = 1', '#FALSE#', 7, '#TRUE#', '0', 0, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 16, '#FALSE#', NULL),
 (9, 1, 'Limit', 'int', 2, 17, 0, '', '0', '#:P.script("LimitMax")', '5', '#:Val(P("Mode")) = 0', '#FALSE#', 7, '#TRUE#', '0', 0, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 16, '#FALSE#', NULL),
 (10, 1, 'Extra', 'int', 2, 18, 0, '', '0', '10', '1', '#:Val(P("Mode")) = 1', '#FALSE#', 8, '#TRUE#', '1', 0, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 16, '#FALSE#', NULL),
 (11, 2, 'Temperature', 'float', 4, 24, 0, '°C', '-40', '125', '21.5', NULL, '#FALSE#', 2, '#FALSE#', '0', 0, 0, NULL, NULL, '0.0', '1', '0', NULL, 0, NULL, NULL, NULL, 32, '#TRUE#', NULL);
