-- Sample data for the Money S3 API stand-in: program.db, the users, their rights and the agendas.
CREATE TABLE users (id INTEGER PRIMARY KEY, name TEXT, config_name TEXT, note TEXT, password TEXT);
INSERT INTO users VALUES (1, 'novak', 'accounting', 'Sample user', 'secret');

CREATE TABLE user_rights (user_id INTEGER, name TEXT, value TEXT);
INSERT INTO user_rights VALUES (1, 'PR_UZIVATELE', '1');
INSERT INTO user_rights VALUES (1, 'PR_FAKTURY', '0');
INSERT INTO user_rights VALUES (1, 'PR_TISKMAL', 'true');
INSERT INTO user_rights VALUES (1, 'PR_MA_POVINI', 'A|BC');

CREATE TABLE agendas (ext TEXT PRIMARY KEY, name TEXT, ic TEXT, demo INTEGER);
INSERT INTO agendas VALUES ('DEMO', 'Demo agenda', '00000000', 1);
INSERT INTO agendas VALUES ('AG01', 'Sample agenda', '12345678', 0);

CREATE TABLE years (ext TEXT, year INTEGER, date_from TEXT, date_to TEXT);
INSERT INTO years VALUES ('AG01', 2025, '2025-01-01', '2025-12-31');
INSERT INTO years VALUES ('AG01', 2026, '2026-01-01', '2026-12-31');
