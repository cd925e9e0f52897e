-- Schema of the game's database gamelogin: one row per player in Login (see src/Datenbank.cs).
-- A new player gets only Kennung and Passwort; the defaults match the Login() constructor.
CREATE DATABASE IF NOT EXISTS gamelogin CHARACTER SET utf8mb4;
USE gamelogin;

CREATE TABLE IF NOT EXISTS Login (
    Kennung   VARCHAR(12) NOT NULL PRIMARY KEY,
    Passwort  VARCHAR(100) NOT NULL,
    Highscore INT         DEFAULT 0,
    GesSpiele INT         NOT NULL DEFAULT 0,
    GesPunkte BIGINT      NOT NULL DEFAULT 0,
    AktPunkte BIGINT      NOT NULL DEFAULT 0,
    Farbe     INT         NOT NULL DEFAULT 1,
    Symbol    VARCHAR(1)  NOT NULL DEFAULT '.',
    Multi     INT         NOT NULL DEFAULT 1
) CHARACTER SET utf8mb4;

-- Passwort holds "salt:hash" in Base64 (69 characters) since passwords are hashed; this widens a table made before.
ALTER TABLE Login MODIFY Passwort VARCHAR(100) NOT NULL;
