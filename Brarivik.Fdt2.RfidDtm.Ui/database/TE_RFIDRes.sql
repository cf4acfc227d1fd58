-- Resource database of the RFID test screen and the DeBus log (TE_RFIDRes.db in CommonResource; SQLite, no
-- password): the texts ResourceServer reads (a text that is not there shows its id) and the chip makers and
-- models the TID decoding looks up by the 12-bit ids of TID bytes 1-3 (E2 80 11 05: maker 0x801, model 0x105).
CREATE TABLE tText (ID INTEGER PRIMARY KEY, TextID TEXT, _007 TEXT, _009 TEXT);
CREATE TABLE IcManufactors (Id INTEGER PRIMARY KEY, Name TEXT);
INSERT INTO IcManufactors VALUES (0x801, 'Impinj');
CREATE TABLE IcModels (ManufactorId INTEGER, Id INTEGER, Name TEXT, TidWords INTEGER, UserWords INTEGER);
INSERT INTO IcModels VALUES (0x801, 0x105, 'Monza 4QT', 6, 32);
