-- The plainest resource database ResourceServer reads (SQLite; no password): texts, images and files
-- by id, German (_007) and English (_009). Image and file entries are paths beside the database.
CREATE TABLE tText (ID INTEGER PRIMARY KEY, TextID TEXT, _007 TEXT, _009 TEXT);
INSERT INTO tText VALUES (1, 'BTN_OK', 'OK', 'OK'), (2, 'BTN_CANCEL', 'Abbrechen', 'Cancel'), (3, 'LBL_ONLYDE', 'Nur Deutsch', NULL);
CREATE TABLE tImage (ID INTEGER PRIMARY KEY, PictureID TEXT, _007 TEXT, _009 TEXT);
INSERT INTO tImage VALUES (1, 'IMG_LOGO', 'logo_de.png', 'logo_en.png');
CREATE TABLE tFile (ID INTEGER PRIMARY KEY, FileID TEXT, _007 TEXT, _009 TEXT);
INSERT INTO tFile VALUES (1, 'HELP_MAIN', 'hilfe.html', 'help.html');
