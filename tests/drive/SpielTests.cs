/*
 * Plays the game end to end through Spiel, moving through the menus by waiting for prompt text and
 * typing keys, then checks the outcome through Datenbank or raw SQL on the gamelogin database.
 * Players get random names from FreierName, which records each one so that Dispose deletes its
 * Login row after the test. Settings come from environment variables, and defaults are written
 * back so that each game process started later inherits the same host and credentials. Score
 * checks count the cursor-home escapes to learn how many frames a round drew, then multiply by the
 * level's factor.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MySql.Data.MySqlClient;
using Xunit;

namespace drive.Tests
{
    /// <summary>
    /// Each job played in the game against MariaDB, checked through Datenbank. The test players
    /// get random names and are deleted afterwards.
    /// </summary>
    public class SpielTests : IDisposable
    {
        /// <summary>
        /// These static initialisers run before any instance exists, so the environment is set
        /// before the first game process starts.
        /// </summary>
        static readonly string Host = Einstellung("DRIVE_DB_HOST", "127.0.0.1");
        static readonly string User = Einstellung("DRIVE_DB_USER", "drive");
        static readonly string Pwd = Einstellung("DRIVE_DB_PASSWORD", "drive");
        readonly Datenbank _db = new(Host, 3306, User, Pwd, "gamelogin");
        readonly List<string> _namen = new();

        /// <summary>
        /// A setting of the game; unset, it takes this machine's MariaDB as drive/run.sh sets it up
        /// and is set for the game started from here, so that no test calls the host the game's code names.
        /// </summary>
        static string Einstellung(string name, string standard)
        {
            var wert = Environment.GetEnvironmentVariable(name);
            // Writing the default into this process's environment is what passes it on, because
            // the game started by Spiel inherits the environment.
            if (wert == null) Environment.SetEnvironmentVariable(name, wert = standard);
            return wert;
        }

        string FreierName()
        {
            var random = new Random();
            // "Tx" plus ten random lowercase letters makes exactly 12 characters, the longest name
            // the registration test expects the game to accept, with 26^10 possible names.
            var name = "Tx";
            while (name.Length < 12) name += (char)('a' + random.Next(26));
            // The name is recorded before any use, so Dispose removes it however the row was
            // created: through the game, Datenbank or raw SQL.
            _namen.Add(name);
            return name;
        }

        string NeuerSpieler()
        {
            var name = FreierName();
            _db.Registrieren(name, "geheim");
            return name;
        }

        /// <summary>
        /// Each call opens its own connection and always binds all four parameters, with 0 for
        /// those the statement ignores. ExecuteScalar gives the first column of the first row, or
        /// null when there is none, as with UPDATE or DELETE.
        /// </summary>
        object Sql(string sql, string name, long highscore = 0, long spiele = 0, long punkte = 0)
        {
            using var verbindung = new MySqlConnection(new MySqlConnectionStringBuilder { Server = Host, UserID = User, Password = Pwd, Database = "gamelogin" }.ConnectionString);
            verbindung.Open();
            using var command = new MySqlCommand(sql, verbindung);
            command.Parameters.AddWithValue("@id", name);
            command.Parameters.AddWithValue("@h", highscore);
            command.Parameters.AddWithValue("@s", spiele);
            command.Parameters.AddWithValue("@p", punkte);
            return command.ExecuteScalar();
        }

        public void Dispose()
        {
            // Every name handed out is deleted, including names that never got a row. A DELETE
            // that matches nothing simply affects no rows.
            foreach (var name in _namen) Sql("DELETE FROM Login WHERE Kennung = @id", name);
        }

        static Spiel Einloggen(string name)
        {
            var spiel = new Spiel();
            // "e" at the start menu chooses login, and the password matches the one NeuerSpieler
            // registers.
            spiel.Antworte("Deine Eingabe:", "e");
            spiel.Antworte("Username:", name);
            spiel.Antworte("Passwort:", "geheim");
            return spiel;
        }

        /// <summary>Starts a round from the main menu and returns what it showed up to Game Over.</summary>
        static string Runde(Spiel spiel)
        {
            // "1" in the main menu starts a round and any key starts play. Reading up to "Play
            // Again" captures every frame and the Game Over screen in one string.
            spiel.Antworte("Ihre Eingabe:", "1");
            spiel.Bis("Press to start");
            spiel.Tippe("x");
            return spiel.Bis("Play Again");
        }

        /// <summary>Frames drawn in a round: each frame and the Game Over screen put the cursor home.</summary>
        static int Bilder(string runde) => Regex.Matches(runde, @"\u001b\[1;1H").Count - 1;

        /// <summary>
        /// Uses the first "Score: n" in the text, which is one round because Bis returns only what
        /// arrived since the last wait. It throws if the text has no score.
        /// </summary>
        static int Score(string bild) => int.Parse(Regex.Match(bild, @"Score: (\d+)").Groups[1].Value);

        [Fact]
        public void RegistrierenPrueftNamenUndPasswortUndLegtSpielerAn()
        {
            var name = FreierName();
            using (var spiel = new Spiel())
            {
                spiel.Antworte("Deine Eingabe:", "r");
                // "Tom1" is refused for its digit and "Abcdefghijklm" (13 letters) for its length.
                // After each message a keypress returns to the prompt.
                spiel.Antworte("Buchstaben)eingeben:", "Tom1");
                spiel.Bis("nicht erlaubte Zeichen");
                spiel.Tippe("x");
                spiel.Antworte("Buchstaben)eingeben:", "Abcdefghijklm");
                spiel.Bis("zu lang(max. 12 Zeichen)");
                spiel.Tippe("x");
                spiel.Antworte("Buchstaben)eingeben:", name);
                // A 31-character password must be refused as too long.
                spiel.Antworte("Passwort eingeben:", new string('p', 31));
                spiel.Bis("Passwort ist zu lang");
                spiel.Tippe("x");
                spiel.Antworte("Passwort eingeben:", "geheim");
                Assert.Equal(0, spiel.Beenden());
            }
            Assert.True(_db.Einloggen(name, "geheim"));
            var spieler = _db.Statistik(name);
            // A new player starts with 0 games, colour 1, symbol '.' and multiplier 1.
            Assert.Equal((0, 1, '.', 1), (spieler.GesSpiele, spieler.Farbe, spieler.Symbol, spieler.Multi));

            using (var spiel = new Spiel())
            {
                spiel.Antworte("Deine Eingabe:", "r");
                spiel.Antworte("Buchstaben)eingeben:", name);
                // A second registration of the same name is refused. The game is not quit here;
                // Dispose kills it.
                spiel.Bis("User existiert bereits");
            }
        }

        [Fact]
        public void EinloggenWeistUnbekanntenNamenUndFalschesPasswortAb()
        {
            var name = NeuerSpieler();
            using var spiel = new Spiel();
            spiel.Antworte("Deine Eingabe:", "e");
            // The unknown name also comes from FreierName, so it is never registered but is still
            // cleaned up.
            spiel.Antworte("Username:", FreierName());
            spiel.Bis("Dieser User existiert nicht");
            spiel.Tippe("x");
            spiel.Antworte("Username:", name);
            spiel.Antworte("Passwort:", "falsch");
            spiel.Bis("Falsches Passwort");
            spiel.Tippe("x");
            spiel.Antworte("Passwort:", "geheim");
            Assert.Equal(0, spiel.Beenden());
        }

        [Fact]
        public void PasswortStehtGesalzenUndGehashtUndAlteKontenMeldenSichAn()
        {
            string a = NeuerSpieler(), b = NeuerSpieler(), alt = FreierName();
            var gespeichert = (string)Sql("SELECT Passwort FROM Login WHERE Kennung = @id", a);
            // The stored value must not contain the plain password. Two players with the same
            // password must store different values, which shows a per-player salt.
            Assert.DoesNotContain("geheim", gespeichert);
            Assert.NotEqual(gespeichert, Sql("SELECT Passwort FROM Login WHERE Kennung = @id", b));
            Assert.True(_db.Einloggen(a, "geheim"));
            // A row written straight into the table with a plain-text password must still log in.
            Sql("INSERT INTO Login (Kennung, Passwort) VALUES (@id, 'geheim')", alt);
            Assert.True(_db.Einloggen(alt, "geheim"));
        }

        [Fact]
        public void GastSpieltOhneKonto()
        {
            using var spiel = new Spiel();
            // "p" plays as a guest without logging in. After "n" at Play Again the game ends at
            // once with exit code 0, with no main menu to quit from.
            spiel.Antworte("Deine Eingabe:", "p");
            spiel.Bis("Press to start");
            spiel.Tippe("x");
            Assert.Matches(@"Score: \d+", spiel.Bis("Play Again"));
            spiel.Tippe("n");
            Assert.Equal(0, spiel.Ende());
        }

        [Fact]
        public void RundeSpeichertSpielePunkteUndHighscore()
        {
            var name = NeuerSpieler();
            // Gives the player the 2X multiplier, which the score check relies on. Current points
            // are not reduced, as the final totals show.
            _db.Shop(name, 2, 0);
            using var spiel = Einloggen(name);
            var runde = Runde(spiel);
            int erste = Score(runde);
            // "y" plays again, and the second score is read only from text written after the first
            // Play Again.
            spiel.Tippe("y");
            int zweite = Score(spiel.Bis("Play Again"));
            spiel.Tippe("n");
            Assert.Equal(0, spiel.Beenden());

            // Level 2 (factor 5) with the 2X multiplier: frames × 10.
            Assert.Equal(Bilder(runde) * 10, erste);
            var spieler = _db.Statistik(name);
            // Both rounds add to total and current points, and the highscore is the larger score.
            // For example, scores of 120 and 80 give 2 games, 200, 200 and 120.
            Assert.Equal((2, (long)erste + zweite, (long)erste + zweite, Math.Max(erste, zweite)),
                (spieler.GesSpiele, spieler.GesPunkte, spieler.AktPunkte, spieler.Highscore));
        }

        [Fact]
        public void SchwierigkeitSetztWegbreiteUndFaktor()
        {
            using var spiel = Einloggen(NeuerSpieler());
            // "2" opens the difficulty choice and "4" picks level 4.
            spiel.Antworte("Ihre Eingabe:", "2");
            spiel.Antworte("Deine Wahl:", "4");
            var runde = Runde(spiel);
            spiel.Tippe("n");
            Assert.Equal(0, spiel.Beenden());

            // Level 4: track width 3, so five open cells between the walls, and factor 40.
            Assert.Matches(@"\. {5}\.", runde);
            // For example, 30 frames at factor 40 give 1200 points.
            Assert.Equal(Bilder(runde) * 40, Score(runde));
        }

        [Fact]
        public void StatistikZeigtSummenUndSchnitt()
        {
            var name = NeuerSpieler();
            using var spiel = Einloggen(name);
            spiel.Antworte("Ihre Eingabe:", "3");
            spiel.Bis("noch nicht gespielt");
            spiel.Tippe("x");

            // The counters are changed directly while the game stays logged in, so the second view
            // must read fresh values from the database.
            for (int i = 0; i < 3; i++) _db.AnzSpiele(name);
            _db.AnzPunkte(name, 1000);
            spiel.Antworte("Ihre Eingabe:", "3");
            var bild = spiel.Bis("Aktueller Multiplikator");
            spiel.Tippe("x");
            Assert.Equal(0, spiel.Beenden());
            Assert.Contains("Spiele gesamt: 3", bild);
            // 1000 points over 3 games is 333.33. Either decimal separator is accepted, because
            // the game's culture is not fixed here.
            Assert.Matches(@"durchschnittlich: 333[.,]33", bild);
        }

        [Fact]
        public void BestenlistenOrdnenNachHighscoreSpielenUndPunkten()
        {
            string a = NeuerSpieler(), b = NeuerSpieler(), c = NeuerSpieler();
            const string setze = "UPDATE Login SET Highscore = @h, GesSpiele = @s, GesPunkte = @p WHERE Kennung = @id";
            // Highscores and game counts above the int range, and points near the long maximum,
            // check that the lists handle large values. Each list puts a different player first:
            // highscore a, b, c; games c, a, b; points b, c, a.
            Sql(setze, a, 2_100_000_003, 2_100_000_002, 9_000_000_000_000_000_001);
            Sql(setze, b, 2_100_000_002, 2_100_000_001, 9_000_000_000_000_000_003);
            Sql(setze, c, 2_100_000_001, 2_100_000_003, 9_000_000_000_000_000_002);

            using var spiel = Einloggen(a);
            foreach (var (wahl, reihe) in new[] { ("1", new[] { a, b, c }), ("2", new[] { c, a, b }), ("3", new[] { b, c, a }) })
            {
                spiel.Antworte("Ihre Eingabe:", "4");
                spiel.Antworte("Eingabe:", wahl);
                // Waiting for the third entry means the whole list has been written, and the first
                // two are then checked in the same text.
                var liste = spiel.Bis($"3.  {reihe[2]}");
                Assert.Contains($"1.  {reihe[0]}", liste);
                Assert.Contains($"2.  {reihe[1]}", liste);
                spiel.Tippe("x");
            }
            Assert.Equal(0, spiel.Beenden());
        }

        [Fact]
        public void FarbeUndSymbolBleibenBeimSpieler()
        {
            var name = NeuerSpieler();
            using (var spiel = Einloggen(name))
            {
                // "5" opens appearance. Option "1" then "4" sets colour 4, and option "2" sets the
                // symbol, where "ab" is refused as longer than one character.
                spiel.Antworte("Ihre Eingabe:", "5");
                spiel.Antworte("Eingabe:", "1");
                spiel.Antworte("Eingabe:", "4");
                spiel.Antworte("Ihre Eingabe:", "5");
                spiel.Antworte("Eingabe:", "2");
                spiel.Antworte("Banden eingeben:", "ab");
                spiel.Bis("Länge 1");
                spiel.Tippe("x");
                spiel.Antworte("Banden eingeben:", "#");
                Assert.Equal(0, spiel.Beenden());
            }
            var spieler = _db.Statistik(name);
            Assert.Equal((4, '#'), (spieler.Farbe, spieler.Symbol));

            using (var spiel = Einloggen(name))
            {
                var runde = Runde(spiel);
                spiel.Tippe("n");
                Assert.Equal(0, spiel.Beenden());
                // At the next login the round uses the stored colour, shown by the ANSI
                // red-foreground escape, and the '#' symbol, which are both read from the
                // database.
                Assert.Contains("\u001b[31m", runde);
                Assert.Contains("#####", runde);
            }
        }

        [Fact]
        public void ShopVerkauftNurMitGenugPunktenUndNurEinmal()
        {
            var name = NeuerSpieler();
            // 400000 current points are too few for item 5 but enough for item 2.
            _db.AnzPunkte(name, 400000);
            using (var spiel = Einloggen(name))
            {
                spiel.Antworte("Ihre Eingabe:", "6");
                spiel.Antworte("0 drücken", "5");
                spiel.Bis("Du hast zu wenig aktuelle Punkte");
                spiel.Tippe("x");
                spiel.Antworte("Ihre Eingabe:", "6");
                spiel.Antworte("0 drücken", "2");
                spiel.Antworte("Ihre Eingabe:", "6");
                spiel.Antworte("0 drücken", "2");
                spiel.Bis("Du besitzt diesen Multiplikator bereits");
                spiel.Tippe("x");
                Assert.Equal(0, spiel.Beenden());
            }
            var spieler = _db.Statistik(name);
            // Item 2 is the 2X multiplier and left 50000 of 400000 points, so it cost 350000. The
            // second attempt charged nothing.
            Assert.Equal((2, 50000L), (spieler.Multi, spieler.AktPunkte));
        }
    }
}
