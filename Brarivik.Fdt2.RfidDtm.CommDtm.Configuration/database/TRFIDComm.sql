-- Module database of the RFID communication DTM (SQLite; no password): one module type TRFIDCOMM whose channel
-- ConfigIdRS232 holds the serial port of the reader line (Comport: the n of "COMn") and its baud rate.
CREATE TABLE Databaseproperties (id TEXT PRIMARY KEY, value TEXT);
INSERT INTO Databaseproperties VALUES ('Version', '1.0'), ('UpgradeCode', '{00000000-0000-0000-0000-000000000043}'), ('PollingIntervall', '1000');

CREATE TABLE Versions (VERSION_IDX INTEGER PRIMARY KEY, vendor TEXT, version TEXT);
INSERT INTO Versions VALUES (1, 'Brarivik', '1.0');

CREATE TABLE Texts (TEXT_IDX INTEGER PRIMARY KEY, Text_7 TEXT, Text_9 TEXT);
INSERT INTO Texts VALUES (1, 'RFID Kommunikation', 'RFID communication'), (2, 'Serielle Schnittstelle', 'Serial port'),
 (3, 'Haupt', 'Main'), (4, 'Anschluss', 'Port'), (5, 'Baudrate', 'Baud rate'),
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
 (1, 'TRFIDCOMM', '#TRUE#', 1, 1, 'trfidcomm.png', 1, 1, 0, 0, '3', 'RC-1', '1', 'ConfigIdRS232;Comport', '#FALSE#', NULL);

CREATE TABLE Channels (IDX INTEGER PRIMARY KEY, ModuleType INTEGER, ChannelId TEXT, name INTEGER, ChannelType INTEGER,
 "order" INTEGER, mainValue TEXT, EditPlugin TEXT, editPluginArguments TEXT);
INSERT INTO Channels VALUES (1, 1, 'ConfigIdRS232', 2, 0, 1, 'ConfigIdRS232;Comport', NULL, NULL);

CREATE TABLE Blocks (IDX INTEGER PRIMARY KEY, BlockId TEXT, name INTEGER);
INSERT INTO Blocks VALUES (1, 'Main', 3);

CREATE TABLE Groups (IDX INTEGER PRIMARY KEY, Channel INTEGER, GroupId TEXT, name INTEGER, Block INTEGER, GroupType INTEGER,
 "order" INTEGER, description INTEGER, authentification TEXT, EditPlugin TEXT, editPluginArguments TEXT);
INSERT INTO Groups VALUES (1, 1, 'ConfigIdRS232', 2, 1, 0, 1, 0, '#FALSE#', NULL, NULL);

CREATE TABLE Enums (EnumType TEXT, value TEXT, text INTEGER);
CREATE TABLE Scripts ("Group" INTEGER, ScriptId TEXT, script TEXT);

CREATE TABLE Parameters (IDX INTEGER PRIMARY KEY, "Group" INTEGER, ParameterId TEXT, type TEXT, kind INTEGER, name INTEGER,
 description INTEGER, unit TEXT, min TEXT, max TEXT, DefaultValue TEXT, dep TEXT, removeOnDep TEXT, "order" INTEGER,
 editable TEXT, expertOnly TEXT, direction INTEGER, authentification INTEGER, enumType TEXT, format TEXT, displayFormat TEXT,
 realGain TEXT, realOffset TEXT, actionOnChange TEXT, html INTEGER, EditPlugin TEXT, editPluginArguments TEXT, subtype TEXT,
 bitlength INTEGER, trendvariable TEXT, consistency TEXT);
INSERT INTO Parameters VALUES
 (1, 1, 'Comport', 'int', 1, 4, 0, '', '1', '256', '1', NULL, '#FALSE#', 1, '#TRUE#', '0', 1, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 16, '#FALSE#', NULL),
 (2, 1, 'BaudRate', 'int', 1, 5, 0, 'Bd', '1200', '115200', '115200', NULL, '#FALSE#', 2, '#TRUE#', '0', 1, 0, NULL, NULL, NULL, '1', '0', NULL, 0, NULL, NULL, NULL, 32, '#FALSE#', NULL);
