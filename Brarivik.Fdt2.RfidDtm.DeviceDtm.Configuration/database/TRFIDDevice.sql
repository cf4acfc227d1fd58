-- Module database of the RFID device DTM (SQLite; no password): one reader type TRFIDREADER (device type id 4660 =
-- 0x1234, read with command 9 "07 40" from reader memory 0x07/0x08). Its Settings live in reader memory 0x10-0x13:
-- read with command 9 (request "10 04": start 0x10, 4 bytes; the answer is the start byte, then the bytes) and
-- written with command 10 (request "10" then the bytes). DBstart*/DBlength* are bit positions in those buffers.
CREATE TABLE Databaseproperties (id TEXT PRIMARY KEY, value TEXT);
INSERT INTO Databaseproperties VALUES ('Version', '1.0'), ('UpgradeCode', '{00000000-0000-0000-0000-000000000045}'), ('PollingIntervall', '1000');

CREATE TABLE Versions (VERSION_IDX INTEGER PRIMARY KEY, vendor TEXT, version TEXT);
INSERT INTO Versions VALUES (1, 'Brarivik', '2.1');

CREATE TABLE Texts (TEXT_IDX INTEGER PRIMARY KEY, Text_7 TEXT, Text_9 TEXT);
INSERT INTO Texts VALUES (1, 'RFID Leser', 'RFID reader'), (2, 'Leser', 'Reader'), (3, 'Haupt', 'Main'),
 (4, 'Einstellungen', 'Settings'), (10, 'Sendeleistung', 'Power'), (11, 'Zyklus', 'Cycle time'), (12, 'Modus', 'Mode'),
 (13, 'Bezeichnung', 'Label'), (20, 'Abfrage', 'Poll'), (21, 'Bericht', 'Report'),
 (30, 'Bediener', 'Operator'), (31, 'Service', 'Service'), (32, 'Experte', 'Expert');

CREATE TABLE Kinds (IDX INTEGER PRIMARY KEY, KindId TEXT);
INSERT INTO Kinds VALUES (1, 'DtmParam'), (2, 'DeviceParam');

CREATE TABLE ParameterAccess (value INTEGER PRIMARY KEY, valuetext INTEGER, Password TEXT);
INSERT INTO ParameterAccess VALUES (0, 30, ''), (1, 31, 'service'), (2, 32, 'expert');

CREATE TABLE Files (FILE_IDX INTEGER PRIMARY KEY, File_7 TEXT, File_9 TEXT);

CREATE TABLE ModuleTypes (IDX INTEGER PRIMARY KEY, ModuleType TEXT, enable TEXT, name INTEGER, description INTEGER,
 ModuleImage TEXT, FDT2ID INTEGER, FDTVersion INTEGER, FDTdeviceTypeId INTEGER, FDTsubDeviceType INTEGER, FDTclassificationId TEXT,
 DeviceOrderNumber TEXT, supportedCommandRev TEXT, mainValue TEXT, authentification TEXT, HelpFile TEXT);
INSERT INTO ModuleTypes VALUES
 (1, 'TRFIDREADER', '#TRUE#', 1, 1, 'trfidreader.png', 2, 1, 4660, 0, '4', 'RR-1', '1', 'Reader;Settings;Power', '#FALSE#', NULL);

CREATE TABLE Channels (IDX INTEGER PRIMARY KEY, ModuleType INTEGER, ChannelId TEXT, name INTEGER, ChannelType INTEGER,
 "order" INTEGER, mainValue TEXT, EditPlugin TEXT, editPluginArguments TEXT);
INSERT INTO Channels VALUES (1, 1, 'Reader', 2, 0, 1, 'Settings;Power', NULL, NULL);

CREATE TABLE Blocks (IDX INTEGER PRIMARY KEY, BlockId TEXT, name INTEGER);
INSERT INTO Blocks VALUES (1, 'Main', 3);

CREATE TABLE Groups (IDX INTEGER PRIMARY KEY, Channel INTEGER, GroupId TEXT, name INTEGER, Block INTEGER, GroupType INTEGER,
 "order" INTEGER, description INTEGER, authentification TEXT, EditPlugin TEXT, editPluginArguments TEXT);
INSERT INTO Groups VALUES (1, 1, 'Settings', 4, 1, 0, 1, 0, '#FALSE#', NULL, NULL);

CREATE TABLE Enums (EnumType TEXT, value TEXT, text INTEGER);
INSERT INTO Enums VALUES ('Mode', '0', 20), ('Mode', '1', 21);
CREATE TABLE Scripts ("Group" INTEGER, ScriptId TEXT, script TEXT);

-- Label is a DTM parameter (kind 1) the reader does not hold: it has no commands and is never transferred.
CREATE TABLE Parameters (IDX INTEGER PRIMARY KEY, "Group" INTEGER, ParameterId TEXT, type TEXT, kind INTEGER, name INTEGER,
 description INTEGER, unit TEXT, min TEXT, max TEXT, DefaultValue TEXT, dep TEXT, removeOnDep TEXT, "order" INTEGER,
 editable TEXT, expertOnly TEXT, direction INTEGER, authentification INTEGER, enumType TEXT, format TEXT, displayFormat TEXT,
 realGain TEXT, realOffset TEXT, actionOnChange TEXT, html INTEGER, EditPlugin TEXT, editPluginArguments TEXT, subtype TEXT,
 bitlength INTEGER, trendvariable TEXT, consistency TEXT,
 cmdRead TEXT, DataRead TEXT, DBstartRead INTEGER, DBlengthRead INTEGER, cmdWrite TEXT, DataWrite TEXT, DBstartWrite INTEGER, DBlengthWrite INTEGER, HARTStatus TEXT);
INSERT INTO Parameters VALUES
 (1, 1, 'Power', 'int', 2, 10, 0, '%', '0', '100', '50', NULL, '#FALSE#', 1, '#TRUE#', '0', 3, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 8, '#FALSE#', NULL,
  '9', '1004', 8, 8, '10', '10', 8, 8, '0'),
 (2, 1, 'Cycle', 'int', 2, 11, 0, 'ms', '0', '60000', '1000', NULL, '#FALSE#', 2, '#TRUE#', '0', 3, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 16, '#FALSE#', NULL,
  '9', '1004', 16, 16, '10', '10', 16, 16, '0'),
 (3, 1, 'Mode', 'enum', 2, 12, 0, '', '0', '1', '0', NULL, '#FALSE#', 3, '#TRUE#', '0', 3, 0, 'Mode', NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 8, '#FALSE#', NULL,
  '9', '1004', 32, 8, '10', '10', 32, 8, '0'),
 (4, 1, 'Label', 'string', 1, 13, 0, '', '0', '16', 'reader', NULL, '#FALSE#', 4, '#TRUE#', '0', 3, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 128, '#FALSE#', NULL,
  NULL, NULL, NULL, NULL, NULL, NULL, NULL, NULL, '0');
