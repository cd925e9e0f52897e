/*
 * Wraps a MySQL database whose table Login holds one row per player account, with password,
 * highscore, play and point totals and purchased settings. Each public method builds its own
 * connection from the stored connection string, runs parameterized SQL and closes the connection
 * again, so no connection or reader outlives a call. Account creation stores a salted PBKDF2 hash,
 * and login checks either that hash or an older plaintext value. The three ranking methods return
 * at most 20 players keyed by rank, and the remaining methods change single columns of one
 * player's row.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;


namespace drive
{
    public class Datenbank
    {
        /// <summary>
        /// Built once in the constructor and only read afterwards; every method opens a fresh
        /// MySqlConnection from it instead of keeping one open between calls.
        /// </summary>
        private string _connectionString; 
        public Datenbank(string server, uint port, string userID, string password, string database)
        { 

            // The builder assembles the five settings into one connection string, so values
            // containing separator characters are quoted rather than breaking the string apart.
            var cs = new MySqlConnectionStringBuilder()
            {
                Server = server,
                Port = port,
                UserID = userID,
                Password = password,
                Database = database
            };

            _connectionString = cs.ConnectionString; 
        }
        /// <summary>
        /// Opens and closes a connection only to prove the server is reachable with these
        /// credentials; a failure surfaces as the exception thrown by Open, since the method
        /// returns nothing.
        /// </summary>
        public void TesteVerbindung()
        {
            using (MySqlConnection datenbankVerbindung = new MySqlConnection(_connectionString))
            {
                datenbankVerbindung.Open();
                datenbankVerbindung.Close();
            }
        }
        
        // Überprüft ob der Login in der Datenbank existiert.
        public bool kennungok(string username)
        {
            // Variable um zu überprüfen ob ein Konto in der Datenbank existiert
            bool kennungok=true;
            
            // Declared as long because MySQL returns COUNT(*) as a 64-bit integer, and the
            // unboxing cast below only succeeds for that exact type.
            long anzahl = 0;
            
            //Öffnet eine Verbindung mit der Datenbank
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                //Abfrage wie häufig der eingegebene Spielername existiert
                MySqlCommand command = verbindung.CreateCommand();
                
                command.CommandText = "Select Count(*) FROM Login where Kennung = @id";
                // The name is passed as a parameter, so its characters are never parsed as SQL.
                command.Parameters.AddWithValue("@id", username);
                
                anzahl =(long)command.ExecuteScalar();
                
                
                verbindung.Close(); 
            }
            
            // Any count above zero counts as an existing account, including several rows with the
            // same Kennung.
            if (anzahl==0) 
            { 
                kennungok = false;
            }

            return kennungok; 
            
        }
        
        
        // Überprüft ob Kennung und Passwort übereinstimmen
        public bool Einloggen(string username, string passwort)
        {
            // Two flags are combined: gefunden proves that at least one row matched, and einloggen
            // drops to false as soon as any matching row has a different password.
            bool einloggen = true;
            bool gefunden = false;
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                // Überprüft ob Kennung und Passwort übereinstimmen.
                MySqlCommand datenabfrage = verbindung.CreateCommand();
                datenabfrage.CommandText =
                    "Select Kennung, Passwort from Login where Kennung = @id";
                datenabfrage.Parameters.AddWithValue("@id", username);

                // Returns every row with this Kennung; no rows means the loop below never runs.
                MySqlDataReader reader = datenabfrage.ExecuteReader();
                while (reader.Read())
                {
                    // Die abgefragten Daten aus der Datenbank 
                    string dbuser = reader.GetString("Kennung");
                    string dbpasswort = reader.GetString("Passwort");
                    gefunden = true;

                    // PasswortPasst decides per row whether the stored value is compared as
                    // plaintext or as a salted hash.
                    if (!PasswortPasst(passwort, dbpasswort)) // Wenn das Passwort nicht übereinstimmt
                    {
                        einloggen = false;
                    }
                }

                // schließt die Verbindungen wieder          
                reader.Close(); 
                verbindung.Close();
            }

            // For example, an unknown name gives gefunden false and therefore false, while two
            // rows of which only one password matches also give false because einloggen was reset.
            return gefunden && einloggen;
            
        } 
        
        
        // Methode, mit der ein neues Benutzerkonto in der Datenbank angelegt wird
        public void Registrieren(string username, string passwort)
        {
            // Does not check whether the Kennung already exists; kennungok answers that with a
            // separate query.
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                 verbindung.Open(); 
                 
                 // Verweis auf den Command
                 string sql = "INSERT INTO Login (Kennung, Passwort) VALUES (@value1, @value2)";
                 using (MySqlCommand command = new MySqlCommand(sql, verbindung))
                 {
                     // A null name is stored as an empty string, and a null password is hashed as
                     // if it were empty.
                     command.Parameters.AddWithValue("@value1", username ?? "");
                     // The column receives the text "Salz:Hash" from the one-argument
                     // PasswortHash, never the password itself.
                     command.Parameters.AddWithValue("@value2", PasswortHash(passwort ?? ""));
                 
                     int anzahlzeilen = command.ExecuteNonQuery(); // Ausführung des Commands
                 }
                 verbindung.Close(); // Schließt die Verbindung
                 
            }
            
            
        }
        
        // Gespeichert wird nur ein zufälliges Salz und der PBKDF2-Hash des Passworts, als "Salz:Hash" in Base64.
        private static string PasswortHash(string passwort)
        {
            // A fresh 16-byte salt per call means the same password registered twice gives two
            // different stored strings. Encoded, the salt takes 24 characters and the 32-byte hash
            // 44, so with the colon the stored value is 69 characters long.
            byte[] salz = RandomNumberGenerator.GetBytes(16);
            return Convert.ToBase64String(salz) + ":" + Convert.ToBase64String(PasswortHash(passwort, salz));
        }

        // Beim Registrieren und beim Einloggen derselbe PBKDF2-Hash.
        private static byte[] PasswortHash(string passwort, byte[] salz)
        {
            // PBKDF2 with SHA-512, 100000 iterations and a 32-byte result; changing any of these
            // values makes every stored hash fail to match on login.
            return Rfc2898DeriveBytes.Pbkdf2(passwort, salz, 100000, HashAlgorithmName.SHA512, 32);
        }

        // Ein Passwort von vor dem Hashen ist höchstens 30 Zeichen lang und steht als Klartext da.
        private static bool PasswortPasst(string passwort, string gespeichert)
        {
            // Hashed values are 69 characters long, so the 30-character limit separates them from
            // old plaintext entries; a stored plaintext value matches only on exact,
            // case-sensitive equality.
            if (gespeichert.Length <= 30)
            {
                return gespeichert == passwort;
            }
            // The Base64 alphabet contains no colon, so a value written by PasswortHash splits
            // into exactly salt and hash.
            string[] teile = gespeichert.Split(':');
            byte[] hash = PasswortHash(passwort ?? "", Convert.FromBase64String(teile[0]));
            // The salt is reused to hash the entered password again, and FixedTimeEquals compares
            // the two byte arrays in a time that does not depend on where they first differ.
            return CryptographicOperations.FixedTimeEquals(hash, Convert.FromBase64String(teile[1]));
        }
        
        // Methode, mit der der persönliche Highscore des Spielers in die Datenbank eingetragen wird.
        public void Highscoreeintragen(string username, int score)
        {
            // Overwrites the stored highscore without comparing it to the old one, so the caller
            // decides whether the new score is higher.
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                // An unknown Kennung updates zero rows and raises no error.
                string sql = "UPDATE Login SET Highscore = @value1 WHERE Kennung = @id"; 
                using (MySqlCommand command = new MySqlCommand(sql, verbindung))
                {
                    command.Parameters.AddWithValue("@value1", score);
                    command.Parameters.AddWithValue("@id", username); 
                    
                    int anzahlzeilen = command.ExecuteNonQuery();
                }
                verbindung.Close();
            }
        }

        // Methode, mit der der Highscore des Benutzers ausgelesen wird
        public int Highscoreauslesen(string username)
        {
            // Stays 0 when no row has this Kennung or when the Highscore column is NULL.
            int highscore = 0; 
            
            using (MySqlConnection verbindung =new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                MySqlCommand datenauslesen = verbindung.CreateCommand();
                datenauslesen.CommandText="Select Highscore from Login where Kennung = @id";
                datenauslesen.Parameters.AddWithValue("@id", username);
                
                MySqlDataReader reader = datenauslesen.ExecuteReader();

                while (reader.Read())
                {
                    
                    // GetInt32 cannot read a NULL column, so NULL is checked via the column's
                    // ordinal first and then leaves the 0 in place.
                    if(!reader.IsDBNull(reader.GetOrdinal("Highscore")))
                    {
                        highscore = reader.GetInt32("Highscore"); 
                    }

                }
                
                reader.Close();
                verbindung.Close();
            }
            
            return highscore;
        }

        // Methode, mit der die Rangliste der 20 besten Scores aufgebaut wird
        public Dictionary<int, Login> BestenlisteH()
        {
            // Keys are the ranks 1 to 20 in the order the query returns the rows, so rank 1
            // belongs to the first row read.
            Dictionary<int, Login> enthalteneSpieler = new Dictionary<int, Login>();
            int i = 0; 
            
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                MySqlCommand datenauslesen = verbindung.CreateCommand();
                // Rows with a NULL highscore are left out, so accounts that never entered a score
                // do not appear in the ranking.
                datenauslesen.CommandText =
                    "Select Kennung, Highscore, GesSpiele, GesPunkte from Login " +
                    "where Highscore is not null order by Highscore DESC";
                
                MySqlDataReader reader = datenauslesen.ExecuteReader();
                
                // The loop ends after 20 rows or earlier when the result has fewer; rows with
                // equal highscores keep whatever order the database returns.
                while (reader.Read() && i < 20) 
                { 
                    i++; 
                    
                    // Die benötigten Werte aus der Datenbank 
                    string kennung = reader.GetString("Kennung"); 
                    int highscore = reader.GetInt32("Highscore"); 
                    int gesspiele = reader.GetInt32("GesSpiele"); 
                    long gespunkte = reader.GetInt64("GesPunkte"); 
                    
                    // AktPunkte, Farbe, Symbol and Multi are not selected here, so the fixed
                    // values 0, 0, ' ' and 1 are passed for them.
                    enthalteneSpieler.Add(i, new Login(kennung, highscore, gesspiele, gespunkte, 0, 0, ' ', 1)); 
                } 
                reader.Close(); 
                verbindung.Close(); 
            }
            return enthalteneSpieler; 
        }
        
        /// <summary>
        /// Builds the same rank-keyed list of up to 20 players as BestenlisteH, but ordered by the
        /// number of games played; it still skips players whose highscore is NULL.
        /// </summary>
        public Dictionary<int, Login> BestenlisteS()
        {
            Dictionary<int, Login> enthalteneSpieler = new Dictionary<int, Login>();
            int i = 0; 
            
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                MySqlCommand datenauslesen = verbindung.CreateCommand();
                datenauslesen.CommandText =
                    "Select Kennung, Highscore, GesSpiele, GesPunkte from Login " +
                    "where Highscore is not null order by GesSpiele DESC";
                
                MySqlDataReader reader = datenauslesen.ExecuteReader();
                
                while (reader.Read() && i < 20) 
                { 
                    i++; 
                    
                    // Die benötigten Werte aus der Datenbank 
                    string kennung = reader.GetString("Kennung"); 
                    int highscore = reader.GetInt32("Highscore"); 
                    int gesspiele = reader.GetInt32("GesSpiele"); 
                    long gespunkte = reader.GetInt64("GesPunkte"); 
                    
                    enthalteneSpieler.Add(i, new Login(kennung, highscore, gesspiele, gespunkte, 0, 0, ' ', 1)); 
                } 
                reader.Close(); 
                verbindung.Close(); 
            }
            return enthalteneSpieler; 
        }
        
        /// <summary>
        /// Reads all stored columns of one player into a Login; if no row has this Kennung, the
        /// parameterless Login created first is returned.
        /// </summary>
        public Login Statistik(string username)
        {
            Login spieler = new Login();
            int i = 0;
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                MySqlCommand datenauslesen = verbindung.CreateCommand();
                datenauslesen.CommandText =
                    "Select Kennung, Highscore, GesSpiele, GesPunkte, AktPunkte, Farbe, Symbol, Multi from Login " +
                    "where Kennung = @id";
                datenauslesen.Parameters.AddWithValue("@id", username);
                
                MySqlDataReader reader = datenauslesen.ExecuteReader();
                
                while (reader.Read() && i < 20) 
                { 
                    i++; 
                    
                    // Die benötigten Werte aus der Datenbank 
                    string kennung = reader.GetString("Kennung"); 
                    // Highscore is the only column here checked for NULL and turned into 0; the
                    // others are read directly.
                    int highscore = reader.IsDBNull(reader.GetOrdinal("Highscore")) ? 0 : reader.GetInt32("Highscore"); 
                    int gesspiele = reader.GetInt32("GesSpiele"); 
                    long gespunkte = reader.GetInt64("GesPunkte");
                    long aktPunkte = reader.GetInt64("AktPunkte");
                    int farbe = reader.GetInt32("Farbe");
                    // Symbol is stored as a one-character string by the Symbol method, and GetChar
                    // reads it back as a char.
                    char symbol = reader.GetChar("Symbol");
                    int multi = reader.GetInt32("Multi");
                    
                    // With several matching rows each one replaces the previous object, so the
                    // last row read is returned.
                    spieler = new Login(kennung, highscore, gesspiele, gespunkte, aktPunkte, farbe, symbol, multi); 
                }
                reader.Close(); 
                verbindung.Close(); 
            }
            return spieler; 
        }

        /// <summary>
        /// Same rank-keyed list of up to 20 players, ordered by the lifetime point total GesPunkte.
        /// </summary>
        public Dictionary<int, Login> BestenlisteP()
        {
            Dictionary<int, Login> enthalteneSpieler = new Dictionary<int, Login>();
            int i = 0; 
            
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                MySqlCommand datenauslesen = verbindung.CreateCommand();
                datenauslesen.CommandText =
                    "Select Kennung, Highscore, GesSpiele, GesPunkte from Login " +
                    "where Highscore is not null order by GesPunkte DESC";
                
                MySqlDataReader reader = datenauslesen.ExecuteReader();
                
                while (reader.Read() && i < 20) 
                { 
                    i++; 
                    
                    // Die benötigten Werte aus der Datenbank 
                    string kennung = reader.GetString("Kennung"); 
                    int highscore = reader.GetInt32("Highscore"); 
                    int gesspiele = reader.GetInt32("GesSpiele"); 
                    long gespunkte = reader.GetInt64("GesPunkte"); 
                    
                    enthalteneSpieler.Add(i, new Login(kennung, highscore, gesspiele, gespunkte, 0, 0, ' ', 1)); 
                } 
                reader.Close(); 
                verbindung.Close(); 
            }
            return enthalteneSpieler; 
        }
        
        public void AnzSpiele(string username)
        {
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                
                // The increment happens inside the UPDATE, so the count is not read into C# first
                // and the database adds one to whatever value is stored.
                string sql = "UPDATE Login SET GesSpiele = GesSpiele + 1 WHERE Kennung = @id" ; 
                using (MySqlCommand command = new MySqlCommand(sql, verbindung))
                {
                    command.Parameters.AddWithValue("@id", username);
                    command.ExecuteNonQuery();
                }
                verbindung.Close();
            }
        }
        
        /// <summary>
        /// Adds the same points to two columns: GesPunkte, which BestenlisteP ranks by, and
        /// AktPunkte, the balance that Shop later reduces.
        /// </summary>
        public void AnzPunkte(string username, int punkte)
        {
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                string sql = "UPDATE Login SET GesPunkte = GesPunkte + @value1 WHERE Kennung = @id" ; 
                using (MySqlCommand command = new MySqlCommand(sql, verbindung))
                {
                    command.Parameters.AddWithValue("@value1", punkte);
                    command.Parameters.AddWithValue("@id", username);
                    command.ExecuteNonQuery();
                }
                
                // Runs as its own statement on the same connection after the first update, with no
                // transaction around the pair.
                string sql2 = "UPDATE Login SET AktPunkte = AktPunkte + @value1 WHERE Kennung = @id" ; 
                using (MySqlCommand command = new MySqlCommand(sql2, verbindung))
                {
                    command.Parameters.AddWithValue("@value1", punkte);
                    command.Parameters.AddWithValue("@id", username);
                    command.ExecuteNonQuery();
                }
                verbindung.Close();
            }
        }
        
        public void Farbe(string username, int farbe)
        {
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                // Overwrites the stored colour number with the given value.
                string sql = "UPDATE Login SET Farbe = @value1 WHERE Kennung = @id" ; 
                using (MySqlCommand command = new MySqlCommand(sql, verbindung))
                {
                    command.Parameters.AddWithValue("@value1", farbe);
                    command.Parameters.AddWithValue("@id", username);
                    command.ExecuteNonQuery();
                }
                verbindung.Close();
            }
        }
        
        public void Symbol(string username, char symbol)
        {
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                string sql = "UPDATE Login SET Symbol = @value1 WHERE Kennung = @id" ; 
                using (MySqlCommand command = new MySqlCommand(sql, verbindung))
                {
                    // The char is sent as a one-character string, the form in which Statistik
                    // reads it back with GetChar.
                    command.Parameters.AddWithValue("@value1", symbol.ToString());
                    command.Parameters.AddWithValue("@id", username);
                    command.ExecuteNonQuery();
                }
                verbindung.Close();
            }
        }
        
        /// <summary>
        /// Deducts betrag from AktPunkte and then sets Multi to the given value, replacing the old
        /// multiplier rather than adding to it.
        /// </summary>
        public void Shop(string username, int multi, long betrag)
        {
            using (MySqlConnection verbindung = new MySqlConnection(_connectionString))
            {
                verbindung.Open();
                
                // The subtraction is done by the database on the current balance, so Statistik
                // sees the reduced AktPunkte afterwards.
                string sql = "UPDATE Login SET AktPunkte = AktPunkte - @value1 WHERE Kennung = @id" ; 
                using (MySqlCommand command = new MySqlCommand(sql, verbindung))
                {
                    command.Parameters.AddWithValue("@value1", betrag);
                    command.Parameters.AddWithValue("@id", username);
                    command.ExecuteNonQuery();
                }
                
                // Runs only after the deduction statement has finished without throwing, since
                // both run in sequence on one connection.
                string sql1 = "UPDATE Login SET Multi = @value1 WHERE Kennung = @id" ; 
                using (MySqlCommand command = new MySqlCommand(sql1, verbindung))
                {
                    command.Parameters.AddWithValue("@value1", multi);
                    command.Parameters.AddWithValue("@id", username);
                    command.ExecuteNonQuery();
                }
                verbindung.Close();
            }
        }
    } 
}
