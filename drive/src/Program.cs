/*
 * Runs a console driving game: the player steers a marker along a corridor whose walls drift
 * randomly while the scene scrolls, and menus for accounts, statistics, leaderboards, design and a
 * shop sit around it. Main creates the database object, runs Login, and then either loops over the
 * main menu for a logged-in user or runs game directly for a guest. A round is InitializeScene
 * followed, once per frame, by HandleInput, Update and Render with a 33 ms pause, until a
 * collision, Escape or a too-small window stops it. All state is held in static fields shared by
 * these methods. This includes the scene grid, the player's column and speed, the score, and the
 * user's color, wall symbol, multiplier and difficulty. LadeUser loads these from _db, and the
 * shop, the game-over screen and the menu exit write them back.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace drive
{
    /// <summary>
    /// Holds all program state as static fields, so every method reads and writes the same scene,
    /// score and settings without passing them around.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Window size as measured (and on Windows possibly enlarged) by Initialize; only used
        /// there to size the console buffer.
        /// </summary>
        static int fensterBreite;
        static int fensterHoehe;

        /// <summary>
        /// Scene grid indexed [row, column], hoehe by breite; row hoehe-1 is the newest row, drawn
        /// at the top, and row 1 is the row the player drives in.
        /// </summary>
        static char[,] szene;
        /// <summary>
        /// Player column within the scene; starts at breite / 2 (60) and moves by Geschwindigkeit
        /// each frame.
        /// </summary>
        static int Position;
        /// <summary>
        /// Sideways step per frame: -1, 0 or +1 as set by HandleInput; Render also uses its sign to
        /// pick the player glyph.
        /// </summary>
        static int Geschwindigkeit;
        /// <summary>
        /// True while the current round runs; cleared by a collision in Update or by Escape in
        /// HandleInput.
        /// </summary>
        static bool LaeuftSpiel;
        /// <summary>
        /// Counts frames survived in the current round; GameOverScreen multiplies it into the final
        /// score.
        /// </summary>
        static int punkte = 0;

        /// <summary>
        /// Controls the outer loop in game: false after Escape, after answering N on the game-over
        /// screen, or when the window gets too small.
        /// </summary>
        static bool weiterspielen = true;
        /// <summary>
        /// Set when the window shrank below breite x hoehe during a round, so game prints the
        /// minimum size after leaving the loop.
        /// </summary>
        static bool consoleSizeError = false;

        static Random random = new();
        /// <summary>
        /// Sideways shift applied to the walls in the previous frame (-1, 0 or 1); Update repeats
        /// it most of the time so the corridor bends smoothly.
        /// </summary>
        static int vorherigeswegupdate = 0;

        // Konsolengröße
        static int breite = 120;
        /// <summary>
        /// breite and hoehe are both the scene dimensions and the minimum console size the game
        /// loop checks every frame.
        /// </summary>
        static int hoehe = 30;

        /// <summary>
        /// Created once by db(); every account, statistics, shop and leaderboard call goes through
        /// this object.
        /// </summary>
        static Datenbank _db = null;
        /// <summary>
        /// username and passwort stay null for a guest; Main and GameOverScreen test them to decide
        /// whether to use the database.
        /// </summary>
        static string username = null;
        static string passwort = null;
        /// <summary>
        /// Last user record read from _db; refreshed before the shop and statistics screens so they
        /// show current values.
        /// </summary>
        static Login user;
        /// <summary>
        /// Corridor width and score factor; the defaults 10 and 5 match difficulty choice 2 in
        /// Schwierigkeit.
        /// </summary>
        static int wegbreite = 10;
        static int schwierigkeit = 5;
        /// <summary>
        /// Wall character written by InitializeScene and Update; loaded from the user record and
        /// saved on leaving the menu.
        /// </summary>
        static char symbol = '.';
        /// <summary>
        /// Color as a number 1 to 7 in the same order as the design menu and LadeUser; this is the
        /// form sent to _db.
        /// </summary>
        static int aktfarbe = 1;
        /// <summary>
        /// Score multiplier bought in the shop; GameOverScreen multiplies the frame count by it.
        /// </summary>
        static int multi = 1;
        /// <summary>
        /// Foreground color for the game screen, applied at the start of game and reset to white
        /// afterwards.
        /// </summary>
        static ConsoleColor c = ConsoleColor.White;

        static void Main(string[] args)
        {
            Console.CursorVisible = false;
            // The database object must exist before TesteVerbindung and Login, which call it.
            db();
            try
            {
                _db.TesteVerbindung();
                Login();

                // Only login or registration fills username and passwort, so this separates
                // accounts from guests choosing p.
                if (username != null || passwort != null)
                {
                    // Loads color, symbol and multiplier once before the menu so the first round
                    // uses the stored settings.
                    LadeUser();
                    string eingabe;
                    do
                    {
                        eingabe = Anfangsmenu();

                        switch (eingabe)
                        {
                            case "1":
                                // Reset because a previous round may have left it false (Escape or
                                // N); otherwise game would skip straight to the end.
                                weiterspielen = true;
                                game();
                                break;
                            case "2":
                                Schwierigkeit();
                                break;
                            case "3":
                                Statistik();
                                break;
                            case "4":
                                Bestenliste();
                                break;
                            case "5":
                                DesignAnpassung();
                                break;
                            case "6":
                                Shop();
                                break;
                        }
                    } while (eingabe != "0");
                }
                else
                {
                    // A guest plays rounds until Escape or N and the program then ends, without
                    // menus or database writes.
                    game();
                }
            }
            finally
            {
                // Restores the cursor hidden at startup even if a database call throws.
                Console.CursorVisible = true;
            }
        }
        /// <summary>
        /// Lists the multipliers above the current one, reads a choice until it is 0, 2, 5, 10, 20
        /// or 50, and then tries one purchase before returning to the main menu. _db.Shop is called
        /// every time, with cost 0 and the unchanged multiplier when nothing was bought.
        /// </summary>
        static void Shop()
        {
            user = _db.Statistik(username); // LADE USER 

            string eingabe = "";
            do
            {
                Console.Clear();
                Console.WriteLine($"Aktuelle Punkte: {user.AktPunkte}");
                Console.WriteLine("-----------------------------------------------");
                // With a multiplier of 50 nothing is left to buy; the prompt still accepts input,
                // and any purchase is then refused as already owned.
                if (user.Multi < 50)
                {
                    Console.WriteLine("Multiplikator kaufen:");
                    if (user.Multi < 2)
                    {
                        Console.WriteLine("2X Multiplikator kostet          350.000 Punkte");
                    }
                    if (user.Multi < 5)
                    {
                        Console.WriteLine("5X Multiplikator kostet        2.000.000 Punkte");
                    }
                    if (user.Multi < 10)
                    {
                        Console.WriteLine("10X Multiplikator kostet      10.000.000 Punkte");
                    }
                    if (user.Multi < 20)
                    {
                        Console.WriteLine("20X Multiplikator kostet   1.000.000.000 Punkte");
                    }
                    if (user.Multi < 50)
                    {
                        Console.WriteLine("50X Multiplikator kostet 100.000.000.000 Punkte");
                    }

                    Console.WriteLine("-----------------------------------------------");
                    Console.Write("Eingabe: ");
                }
                else
                {
                    Console.WriteLine("Shop ist aktuell leer");
                }
                Console.WriteLine("Zum Beenden des Shops 0 drücken");
                eingabe = Console.ReadLine();

                // The same condition ends the loop, so after it eingabe is one of these six
                // strings and int.Parse cannot fail.
                if (eingabe != "2" && eingabe != "5" && eingabe != "10" && eingabe != "20" && eingabe != "50" && eingabe != "0")
                {
                    Console.WriteLine("Ungültige Eingabe");
                    Console.WriteLine("Bitte erneut versuchen");
                    Console.ReadKey();
                }
            } while (eingabe != "2" && eingabe != "5" && eingabe != "10" && eingabe != "20" && eingabe != "50" && eingabe != "0");
            // 0 matches no branch below, so leaving the shop keeps the multiplier and sends cost
            // 0.
            int mult = int.Parse(eingabe);
            long kosten = 0;
            // Starts as the current multiplier so every refused or skipped purchase writes back
            // the old value.
            int multi1 = user.Multi;
            // Each branch follows one pattern. If the multiplier is already owned or exceeded, the
            // purchase is refused. If points are short, it is refused too. Otherwise the price and
            // new multiplier are set. Example: Multi 5, choice 10 with 12,000,000 current points
            // gives cost 10,000,000 and multiplier 10.
            if (mult == 2)
            {
                if (user.Multi < 2)
                {
                    if (user.AktPunkte >= 350000)
                    {
                        kosten = 350000;
                        multi1 = 2;
                    }
                    else
                    {
                        Console.WriteLine("Du hast zu wenig aktuelle Punkte");
                        Console.WriteLine("Spiele mehr, dann kannst du es erneut versuchen");
                        Console.ReadKey();
                        multi1 = user.Multi;
                    }
                }
                else
                {
                    Console.WriteLine("Du besitzt diesen Multiplikator bereits");
                    Console.ReadKey();
                    kosten = 0;
                    multi1 = user.Multi;
                }
            }
            else if (mult == 5)
            {
                if (user.Multi < 5)
                {
                    if (user.AktPunkte >= 2000000)
                    {
                        kosten = 2000000;
                        multi1 = 5;
                    }
                    else
                    {
                        Console.WriteLine("Du hast zu wenig aktuelle Punkte");
                        Console.WriteLine("Spiele mehr, dann kannst du es erneut versuchen");
                        Console.ReadKey();
                        multi1 = user.Multi;
                    }
                }
                else
                {
                    Console.WriteLine("Du besitzt diesen Multiplikator bereits");
                    Console.ReadKey();
                    kosten = 0;
                    multi1 = user.Multi;
                }
            }
            else if (mult == 10)
            {
                if (user.Multi < 10)
                {
                    if (user.AktPunkte >= 10000000)
                    {
                        kosten = 10000000;
                        multi1 = 10;
                    }
                    else
                    {
                        Console.WriteLine("Du hast zu wenig aktuelle Punkte");
                        Console.WriteLine("Spiele mehr, dann kannst du es erneut versuchen");
                        Console.ReadKey();
                        multi1 = user.Multi;
                    }
                }
                else
                {
                    Console.WriteLine("Du besitzt diesen Multiplikator bereits");
                    Console.ReadKey();
                    kosten = 0;
                    multi1 = user.Multi;
                }
            }
            else if (mult == 20)
            {
                if (user.Multi < 20)
                {
                    if (user.AktPunkte >= 1000000000)
                    {
                        kosten = 1000000000;
                        multi1 = 20;
                    }
                    else
                    {
                        Console.WriteLine("Du hast zu wenig aktuelle Punkte");
                        Console.WriteLine("Spiele mehr, dann kannst du es erneut versuchen");
                        Console.ReadKey();
                        multi1 = user.Multi;
                    }
                }
                else
                {
                    Console.WriteLine("Du besitzt diesen Multiplikator bereits");
                    Console.ReadKey();
                    kosten = 0;
                    multi1 = user.Multi;
                }
            }
            else if (mult == 50)
            {
                if (user.Multi < 50)
                {
                    // The price is above the int range, which is why kosten is a long.
                    if (user.AktPunkte > 100000000000)
                    {
                        kosten = 100000000000;
                        multi1 = 50;
                    }
                    else
                    {
                        Console.WriteLine("Du hast zu wenig aktuelle Punkte");
                        Console.WriteLine("Spiele mehr, dann kannst du es erneut versuchen");
                        Console.ReadKey();
                        multi1 = user.Multi;
                    }
                }
                else
                {
                    Console.WriteLine("Du besitzt diesen Multiplikator bereits");
                    Console.ReadKey();
                    kosten = 0;
                    multi1 = user.Multi;
                }
            }

            // Updating the field makes the new multiplier apply to the next round without
            // reloading the user.
            multi = multi1;
            // The deduction of kosten from the stored points is left to _db.Shop; the local user
            // record is not changed here.
            _db.Shop(username, multi1, kosten);
        }
        /// <summary>
        /// Changes either the game color or the wall symbol in memory only; Anfangsmenu writes both
        /// to the database when the user exits with 0.
        /// </summary>
        static void DesignAnpassung()
        {
            Console.Clear();
            string eingabe = "";
            do
            {
                Console.WriteLine("1: Farbe anpassen");
                Console.WriteLine("2: Symbole anpassen");
                Console.Write("Eingabe: ");
                eingabe = Console.ReadLine();

                if (eingabe != "1" && eingabe != "2")
                {
                    Console.WriteLine("Ungültige Eingabe");
                    Console.WriteLine("Bitte erneut versuchen");
                    Console.ReadKey();
                }
            } while (eingabe != "1" && eingabe != "2");
            Console.Clear();
            switch (eingabe)
            {
                case "1":
                    string texteingabe = "";
                    do
                    {
                        Console.WriteLine("1: Weiß");
                        Console.WriteLine("2: Grün");
                        Console.WriteLine("3: Blau");
                        Console.WriteLine("4: Rot");
                        Console.WriteLine("5: Gelb");
                        Console.WriteLine("6: Magenta");
                        Console.WriteLine("7: Cyan");
                        Console.Write("Eingabe: ");
                        texteingabe = Console.ReadLine();

                        // The same condition ends the loop, so the switch always matches and
                        // int.Parse below gets a digit 1 to 7.
                        if (texteingabe != "1" && texteingabe != "2" && texteingabe != "3" && texteingabe != "4" && texteingabe != "5" && texteingabe != "6" && texteingabe != "7")
                        {
                            Console.WriteLine("Ungültige Eingabe");
                            Console.WriteLine("Bitte erneut versuchen");
                            Console.ReadKey();
                        }
                    } while (texteingabe != "1" && texteingabe != "2" && texteingabe != "3" && texteingabe != "4" && texteingabe != "5" && texteingabe != "6" && texteingabe != "7");
                    switch (texteingabe)
                    {
                        case "1":
                            c = ConsoleColor.White;
                            break;
                        case "2":
                            c = ConsoleColor.Green;
                            break;
                        case "3":
                            c = ConsoleColor.Blue;
                            break;
                        case "4":
                            c = ConsoleColor.Red;
                            break;
                        case "5":
                            c = ConsoleColor.Yellow;
                            break;
                        case "6":
                            c = ConsoleColor.Magenta;
                            break;
                        case "7":
                            c = ConsoleColor.Cyan;
                            break;
                    }
                    // Keeps the color number in step with c; the numbering matches the menu shown
                    // above and the table in LadeUser.
                    aktfarbe = int.Parse(texteingabe);
                    break;
                case "2":
                    bool istOk = true;
                    string schreiben = "";
                    do
                    {
                        Console.Write("Symbol für die seitlichen Banden eingeben: ");
                        schreiben = Console.ReadLine();
                        // Accepts exactly one character, so char.Parse below cannot fail; a space
                        // is allowed.
                        if (schreiben.Length > 1)
                        {
                            Console.WriteLine("Ein Symbol hat die Länge 1!");
                            Console.WriteLine("Bitte erneut versuchen");
                            Console.ReadKey();
                            istOk = false;
                        }
                        else if (schreiben == "")
                        {
                            Console.WriteLine("Ein Symbol darf nicht leer sein!");
                            Console.WriteLine("Bitte erneut versuchen");
                            Console.ReadKey();
                            istOk = false;
                        }
                        else
                        {
                            istOk = true;
                        }
                    } while (!istOk);
                    symbol = char.Parse(schreiben);
                    break;
            }
        }
        /// <summary>
        /// Reads the user record and copies its color, symbol and multiplier into the static fields
        /// used by the game. Color numbers outside 1 to 7 leave c unchanged.
        /// </summary>
        static void LadeUser()
        {
            user = _db.Statistik(username);
            switch (user.Farbe)
            {
                case 1:
                    c = ConsoleColor.White;
                    break;
                case 2:
                    c = ConsoleColor.Green;
                    break;
                case 3:
                    c = ConsoleColor.Blue;
                    break;
                case 4:
                    c = ConsoleColor.Red;
                    break;
                case 5:
                    c = ConsoleColor.Yellow;
                    break;
                case 6:
                    c = ConsoleColor.Magenta;
                    break;
                case 7:
                    c = ConsoleColor.Cyan;
                    break;
            }
            symbol = user.Symbol;
            multi = user.Multi;
        }
        /// <summary>
        /// Shows the stored statistics; the average is total points divided by games, e.g. 1500
        /// points over 4 games shows 375.00.
        /// </summary>
        static void Statistik()
        {
            Console.Clear();
            user = _db.Statistik(username);
            // Guards the division below against zero games.
            if (user.GesSpiele == 0)
            {
                Console.WriteLine("Du hast bisher noch nicht gespielt also ist auch keine Statistik vorhanden");
            }
            else
            {
                Console.WriteLine("User: " + user.Kennung);
                Console.WriteLine($"Highscore: {user.Highscore}");
                Console.WriteLine($"Spiele gesamt: {user.GesSpiele}");
                Console.WriteLine($"Punkte gesamt: {user.GesPunkte}");
                // Casts to double before dividing so the average keeps its fraction instead of
                // being truncated by integer division.
                double punkteanz = (double)user.GesPunkte / user.GesSpiele;
                Console.WriteLine($"Punkte durchschnittlich: {punkteanz:N2}");
                Console.WriteLine($"Aktuelle Punkte: {user.AktPunkte}");
                // Prints the stored color number, not a color name.
                Console.WriteLine($"Aktuelle Farbe: {user.Farbe}");
                Console.WriteLine($"Aktuelles Symbol: {user.Symbol}");
                Console.WriteLine($"Aktueller Multiplikator: {user.Multi}");
            }
            Console.ReadKey();
        }
        /// <summary>
        /// Maps the chosen level to corridor width and score factor; both stay in memory for the
        /// session and are not saved.
        /// </summary>
        static void Schwierigkeit()
        {
            string eingabe = "";
            do
            {
                Console.Clear();
                Console.WriteLine("Schwierigkeit 0: Breite 40  Punkte X 1");
                Console.WriteLine("Schwierigkeit 1: Breite 20  Punkte X 2");
                Console.WriteLine("Schwierigkeit 2: Breite 10  Punkte X 5");
                Console.WriteLine("Schwierigkeit 3: Breite  5  Punkte X 20");
                Console.WriteLine("Schwierigkeit 4: Breite  3  Punkte X 40");
                Console.Write("Deine Wahl: ");
                eingabe = Console.ReadLine();

                if (eingabe != "0" && eingabe != "1" && eingabe != "2" && eingabe != "3" && eingabe != "4")
                {
                    Console.WriteLine("Ungültige Eingabe");
                    Console.WriteLine("Bitte erneut versuchen");
                    Console.ReadKey();
                }

            } while (eingabe != "0" && eingabe != "1" && eingabe != "2" && eingabe != "3" && eingabe != "4");

            // The loop above only lets 0 to 4 through, so parsing cannot fail and one case always
            // matches.
            int auswahl = int.Parse(eingabe);

            switch (auswahl)
            {
                case 0:
                    wegbreite = 40;
                    schwierigkeit = 1;
                    break;
                case 1:
                    wegbreite = 20; 
                    schwierigkeit = 2;
                    break;
                case 2:
                    wegbreite = 10;
                    schwierigkeit = 5;
                    break;
                case 3:
                    wegbreite = 5;
                    schwierigkeit = 20;
                    break;
                case 4:
                    wegbreite = 3;
                    schwierigkeit = 40;
                    break;
            }
        }
        /// <summary>
        /// Asks for one of three leaderboard orders, fetches it from _db and prints each entry as
        /// its key, a dot and its value. Invalid input just redraws the prompt without a message.
        /// </summary>
        static void Bestenliste()
        {
            string eingabe = "";
            do
            {
                Console.Clear();
                Console.WriteLine("1: Bestenliste sortiert nach Highscore");
                Console.WriteLine("2: Bestenliste sortiert nach meiste Spiele");
                Console.WriteLine("3: Bestenliste sortiert meiste Punkte");
                Console.Write("Eingabe: ");
                eingabe = Console.ReadLine();
            } while (eingabe != "1" && eingabe != "2" && eingabe != "3");
            // Keyed by rank; the order of entries printed is the dictionary's enumeration order.
            Dictionary<int, Login> Auflistung = new();
            switch (eingabe)
            {
                case "1":
                    Auflistung = _db.BestenlisteH();
                    break;
                case "2":
                    Auflistung = _db.BestenlisteS();
                    break;
                case "3":
                    Auflistung = _db.BestenlisteP();
                    break;
            }
            Console.Clear();
            foreach (var el in Auflistung)
            {
                Console.WriteLine($"{el.Key}. {el.Value}");
            }
            Console.ReadKey();
        }
        /// <summary>
        /// Plays rounds until weiterspielen turns false. Each round rebuilds the scene, then runs
        /// input, update and render per frame. The game-over screen is skipped when the round ended
        /// through Escape or a too-small window, since both clear weiterspielen.
        /// </summary>
        static void game()
        {
            Initialize();
            LaunchScreen();
            Console.ForegroundColor = c;
            while(weiterspielen)
            {
                InitializeScene();

                while (LaeuftSpiel)
                {
                    // Checked every frame because Update and Render index the fixed breite x hoehe
                    // grid and draw it from the top-left; a smaller window would break the
                    // drawing.
                    if (Console.WindowHeight < hoehe || Console.WindowWidth < breite)
                    {
                        consoleSizeError = true;
                        weiterspielen = false;
                        break;
                    }
                    HandleInput();
                    Update();
                    Render();

                    // No pause after the crashing frame, so the game-over text appears at once
                    // over the last rendered picture.
                    if (LaeuftSpiel)
                    {
                        // About 30 frames per second; since the score counts frames, this also
                        // sets how fast points grow.
                        Thread.Sleep(TimeSpan.FromMilliseconds(33));
                    }
                }

                if(weiterspielen)
                { 
                    GameOverScreen();
                }  
            }
            Console.Clear();
            Console.ForegroundColor = ConsoleColor.White;

            if (consoleSizeError)
            {
                Console.WriteLine("Konsole ist zu klein");
                Console.WriteLine($"Minimum ist {breite} breite x {hoehe} hoehe.");
            }
        }
        /// <summary>
        /// Repeats the e/r/p choice only after invalid input. e loops until an existing username
        /// and then a matching password are entered. r loops until the name is free, letters only
        /// and at most 12 characters, and the password is at most 30 characters, then registers. p
        /// leaves username and passwort null for guest play.
        /// </summary>
        static private void Login()
        {
            bool istOk = false;
            bool istRichtigeKennung = true;
            bool istRichtigesPasswort = true;

            do
            {
                Console.WriteLine("Willst du dich einloggen(e) oder registrieren(r) oder einfach nur so spielen(p)");
                Console.Write("Deine Eingabe: ");
                string eingabe = Console.ReadLine();
                Console.Clear();
                if (eingabe == "e" || eingabe == "E")
                {
                    do
                    {
                        Console.Write("Username: ");
                        username = Console.ReadLine();

                        // Username is checked first, so a wrong password never leads back to the
                        // username prompt.
                        istRichtigeKennung = _db.kennungok(username);
                        if(istRichtigeKennung == false)
                        {
                            Console.WriteLine("Dieser User existiert nicht");
                            Console.WriteLine("Beliebige Taste drücken um fortzufahren...");
                            Console.ReadKey();
                            Console.Clear();
                        }
                    } while (istRichtigeKennung == false);
                    do
                    {
                        Console.Write("Passwort: ");
                        passwort = Console.ReadLine();

                        istRichtigesPasswort = _db.Einloggen(username, passwort);
                        if (istRichtigesPasswort == false)
                        {
                            Console.WriteLine("Falsches Passwort");
                            Console.WriteLine("Beliebige Taste drücken um fortzufahren...");
                            Console.ReadKey();
                            Console.Clear();
                        }
                    } while (istRichtigesPasswort == false);
                    istOk = false;
                }
                else if (eingabe == "r" || eingabe == "R")
                {
                    bool istKennungLaengeErlaubt = true;
                    bool istPassworLaengeErlaubt = true;
                    do
                    {
                        Console.Write("Username(nur Buchstaben)eingeben: ");
                        username = Console.ReadLine();
                        // An existing name is rejected before the format checks run; the flag is
                        // reused for that case too.
                        if(_db.kennungok(username) == true)
                        {
                            istKennungLaengeErlaubt = false;
                            Console.WriteLine("User existiert bereits");
                            Console.WriteLine("Beliebige Taste drücken um fortzufahren...");
                            Console.ReadKey();
                            Console.Clear();
                        }
                        else
                        {
                            // Both rules from register must pass; the branches below only choose
                            // which error message to print.
                            if (!(register.IstUsernameErlaubt(username) && register.IstUsernameLaengeErlaubt(username)))
                            {
                                istKennungLaengeErlaubt = false;
                            }
                            else
                            {
                                istKennungLaengeErlaubt = true;
                            }
                            if (!istKennungLaengeErlaubt)
                            {
                                if (register.IstUsernameErlaubt(username) == true && register.IstUsernameLaengeErlaubt(username) == false)
                                {
                                    Console.WriteLine("Der eingegebene Username ist zu lang(max. 12 Zeichen)");
                                }
                                else if (register.IstUsernameErlaubt(username) == false && register.IstUsernameLaengeErlaubt(username) == true)
                                {
                                    Console.WriteLine("Der eingegebene Username enthält nicht erlaubte Zeichen");
                                }
                                else if (register.IstUsernameErlaubt(username) == false && register.IstUsernameLaengeErlaubt(username) == false)
                                {
                                    Console.WriteLine("Der eingegebene Username ist zu lang(max. 12 Zeichen)");
                                    Console.WriteLine("und");
                                    Console.WriteLine("Der eingegebene Username enthält nicht erlaubte Zeichen");
                                }
                                Console.WriteLine("Beliebige Taste drücken um fortzufahren...");
                                Console.ReadKey();
                                Console.Clear();
                            }
                        }

                    } while (istKennungLaengeErlaubt == false);
                    do
                    {
                        Console.Write("Passwort eingeben: ");
                        passwort = Console.ReadLine();
                        istPassworLaengeErlaubt = register.IstPasswortLaengeErlaubt(passwort);
                        if (istPassworLaengeErlaubt == false)
                        {
                            Console.WriteLine("Das eingegebene Passwort ist zu lang(max. 30 Zeichen)");
                            Console.WriteLine("Beliebige Taste drücken um fortzufahren...");
                            Console.ReadKey();
                            Console.Clear();
                        }
                    } while (istPassworLaengeErlaubt == false);
                    // A newly registered user is logged in as well, since username and passwort
                    // stay set for Main.
                    _db.Registrieren(username, passwort);
                    istOk = false;
                }
                else if (eingabe == "p" || eingabe == "P")
                {
                    istOk = false;
                }
                else
                {
                    Console.WriteLine("Ungültige Eingabe");
                    Console.WriteLine("Bitte erneut versuchen");
                    Console.ReadKey();
                    Console.Clear();
                    istOk= true;
                }
            } while (istOk);
        }

        /// <summary>
        /// Shows the main menu, reads one line and returns it; Main ignores values other than 0 to
        /// 6 and shows the menu again. On 0 it converts c back to its color number and saves color
        /// and symbol for the user before returning.
        /// </summary>
        static private string Anfangsmenu()
        {
            bool istOk = true;
            string auswahl = "";
            do
            {
                Console.Clear();
                Console.WriteLine("0: Spiel beenden");
                Console.WriteLine("1: Spiel starten");
                Console.WriteLine("2: Schwierigkeit anpassen");
                Console.WriteLine("3: Statistik ansehen");
                Console.WriteLine("4: Bestenliste anschauen");
                Console.WriteLine("5: Design anpassen");
                Console.WriteLine("6: Shop");
                Console.Write("Ihre Eingabe:");
                auswahl = Console.ReadLine();

                if (auswahl != "0" && auswahl != "1" && auswahl != "2" && auswahl != "3" && auswahl != "4" && auswahl != "5" && auswahl != "6")
                {
                    Console.WriteLine("Ungültige Eingabe");
                    Console.WriteLine("Bitte erneut versuchen");
                    Console.ReadKey();

                }
                else if (auswahl == "0")
                {
                    Console.WriteLine("Auf wiedersehen");
                    Console.ReadKey();
                    // The colors here match DesignAnpassung and LadeUser; any other value keeps
                    // the previous aktfarbe.
                    if (c == ConsoleColor.White)
                    {
                        aktfarbe = 1;
                    }
                    else if (c == ConsoleColor.Green)
                    {
                        aktfarbe = 2;
                    }
                    else if (c == ConsoleColor.Blue)
                    {
                        aktfarbe = 3;
                    }
                    else if (c == ConsoleColor.Red)
                    {
                        aktfarbe = 4;
                    }
                    else if (c == ConsoleColor.Yellow)
                    {
                        aktfarbe = 5;
                    }
                    else if (c == ConsoleColor.Magenta)
                    {
                        aktfarbe = 6;
                    }
                    else if (c == ConsoleColor.Cyan)
                    {
                        aktfarbe = 7;
                    }
                    _db.Farbe(username, aktfarbe);
                    _db.Symbol(username, symbol);
                }
                else
                {
                    istOk = true;
                }
            } while (istOk != true);
            return auswahl;
        }

        /// <summary>
        /// Records the window size; on Windows it grows a too-small window to one column or row
        /// beyond the minimum, then sets the buffer to the window size.
        /// </summary>
        static private void Initialize()
        {
            fensterBreite = Console.WindowWidth;
            fensterHoehe = Console.WindowHeight;

            // Wechseln der Konsolengröße gibt ein plattformabhängiges Verhalten, daher nur unter Windows.
            if (OperatingSystem.IsWindows())
            {
                if (fensterBreite < breite && OperatingSystem.IsWindows())
                {
                    int newWidth = breite + 1;
                    Console.WindowWidth = newWidth;
                    fensterBreite = newWidth;
                }

                if (fensterHoehe < hoehe && OperatingSystem.IsWindows())
                {
                    int newHeight = hoehe + 1;
                    Console.WindowHeight = newHeight;
                    fensterHoehe = newHeight;
                }
                // Matching the buffer to the window removes scrolling, so Render writing from
                // position 0,0 covers the whole visible area.
                Console.BufferWidth = fensterBreite;
                Console.BufferHeight = fensterHoehe;
            }
        }

        static private void LaunchScreen()
        {
            Console.Clear();
            Console.WriteLine("W A D oder Pfeiltasten zum steuern.");
            Console.WriteLine();
            Console.Write("Press to start...");
            Console.ReadKey();
        }

        /// <summary>
        /// Advances one frame. It scrolls all rows down by one, builds the new top row by shifting
        /// a copy of the previous one sideways, moves the player and checks for a crash, then
        /// counts the frame. The new row starts as a copy because the loop leaves row hoehe-1
        /// unchanged.
        /// </summary>
        static private void Update()
        {
            int seitlicherVersatz;

            // Szene um eine Zeile nach unten verschieben
            for (int i = 0; i < hoehe - 1; i++)
            {
                for (int x = 0; x < breite; x++)
                {
                    szene[i, x] = szene[i + 1, x];
                }
            }


            // 4 of 5 frames repeat the last shift; otherwise a new shift of -1, 0 or 1 is drawn
            // with equal chance.
            if (random.Next(5) < 4)
                seitlicherVersatz = vorherigeswegupdate;
            else
                seitlicherVersatz = random.Next(3) - 1;

            // An open cell at the edge means the corridor already reaches that border; shifting
            // further would push it off the grid, so the direction flips.
            if (seitlicherVersatz == -1 && szene[hoehe - 1, 0] == ' ')
                // begrenzt den linken Rand auf 0 und versucht in die andere Richtung zu laufen
                seitlicherVersatz = 1;
            if (seitlicherVersatz == 1 && szene[hoehe - 1, breite - 1] == ' ')
                // begrenzt den rechten Rand auf Breite und versucht in die andere Richtung zu laufen
                seitlicherVersatz = -1;

            switch (seitlicherVersatz)
            {
                // -1 moves every cell one column left and closes the right end with a wall, so the
                // corridor moves left.
                case -1:
                    // wird der Wand nach rechts gesetzt
                    for (int i = 0; i < breite - 1; i++)
                    {
                        szene[hoehe - 1, i] = szene[hoehe - 1, i + 1];
                    }
                    szene[hoehe - 1, breite - 1] = symbol;
                    break;

                // 1 moves every cell one column right and closes the left end with a wall, so the
                // corridor moves right.
                case 1:
                    // wird für den Wand nach links gesetzt
                    for (int i = breite - 1; i > 0; i--)
                    {
                        szene[hoehe - 1, i] = szene[hoehe - 1, i - 1];
                    }
                    szene[hoehe - 1, 0] = symbol;
                    break;
            }
            // A flipped or zero shift is stored as well, so the next frame repeats what actually
            // happened.
            vorherigeswegupdate = seitlicherVersatz;


            // The player keeps moving each frame in the chosen direction until a key changes it.
            Position += Geschwindigkeit;
            // The bounds are tested first so the short-circuit stops szene from being indexed
            // outside 0 to breite-1; row 1 already holds the row scrolled in this frame.
            if (!(Position >= 0 &&
                 Position < breite &&
                 szene[1, Position] == ' '))
            {
                LaeuftSpiel = false;
            }
            punkte++;
        }

        /// <summary>
        /// Starts a round: resets score, speed and running flag, puts the player at the center
        /// column and fills every row with the same straight corridor. Example with breite 120 and
        /// wegbreite 10: wegstart is 55, wegende is 66, so columns 55 to 66 (12 cells) are open and
        /// the player starts at 60.
        /// </summary>
        static private void InitializeScene()
        {
            int changewegbreite = wegbreite;
            LaeuftSpiel = true;
            punkte = 0;
            Position = breite / 2;
            Geschwindigkeit = 0;

            int wegstart = (breite - changewegbreite) / 2;
            int wegende = wegstart + changewegbreite + 1;

            szene = new char[hoehe, breite];
            // Szene vorbereiten nach vorgegebene Länge
            for (int i = 0; i < hoehe; i++)
            {
                for (int x = 0; x < breite; x++)
                {
                    // Both ends are inclusive, so the open corridor is wegbreite + 2 cells wide.
                    if (x < wegstart || x > wegende)
                    {
                        szene[i, x] = symbol;
                    }
                    else
                    {
                        // Breite wo der Gleiter sicher fahren kann
                        szene[i, x] = ' ';
                    }
                }
            }
        }

        /// <summary>
        /// Draws the whole scene in one write, top row first, replacing the player's cell with a
        /// glyph for its state.
        /// </summary>
        static private void Render()
        {
            // Ausgabe des aktuellen Bildes
            System.Text.StringBuilder sb = new(breite * hoehe);
            // Rows run from hoehe-1 down to 0, so new rows appear at the top and scroll toward the
            // bottom.
            for (int y = hoehe - 1; y >= 0; --y)
            {
                for (int x = 0; x < breite; ++x)
                {
                    if (y == 1 && x == Position)
                    {
                        // Am Fahrer-Keil wird eine Richtung appended
                        sb.Append(!LaeuftSpiel ? 'X' : (Geschwindigkeit < 0 ? '<' : (Geschwindigkeit > 0 ? '>' : '^')));
                    }
                    else
                    {
                        // Wand wird appended
                        sb.Append(szene[y, x]);
                    }
                }

                // No line break after the last row, so writing hoehe rows into a window exactly
                // hoehe high does not scroll it.
                if (y > 0)
                {
                    sb.AppendLine();
                }
            }

            // Redrawing from the top-left overwrites the previous frame instead of clearing, which
            // keeps the screen from flickering.
            Console.SetCursorPosition(0, 0);
            Console.Write(sb);
        }

        /// <summary>
        /// Reads every key waiting in the buffer without echoing it, so only the last direction key
        /// of the frame takes effect.
        /// </summary>
        static private void HandleInput()
        {
            while (Console.KeyAvailable)
            {
                // ermöglicht mit den Tasten a, d, w; s / den Pfeiltasten den Charakter zu bewegen
                switch (Console.ReadKey(true).Key)
                {
                    case ConsoleKey.LeftArrow:
                    case ConsoleKey.A:
                        Geschwindigkeit = -1;
                        break;
                    case ConsoleKey.RightArrow:
                    case ConsoleKey.D:
                        Geschwindigkeit = 1;
                        break;
                    case ConsoleKey.UpArrow:
                    case ConsoleKey.DownArrow:
                    case ConsoleKey.S:
                    case ConsoleKey.W:
                        Geschwindigkeit = 0;
                        break;
                    case ConsoleKey.Escape:
                        // beendet das spiel im falle von escape, durch das setzen der boolischen werte
                        LaeuftSpiel = false;
                        weiterspielen = false;
                        break;
                    case ConsoleKey.Enter:
                        // Waits for a line of input, which holds the game until Enter is pressed
                        // again.
                        Console.ReadLine();
                        break;
                }
            }

        }

        /// <summary>
        /// Turns the frame count into the final score, records the game and points and any new
        /// highscore for a logged-in user, then waits for Y, N or Escape. Only these three keys
        /// leave the screen.
        /// </summary>
        static private void GameOverScreen()
        {
            // Example: 300 frames at difficulty 2 (factor 5) with multiplier 2 give a score of
            // 3000.
            punkte = punkte * schwierigkeit * multi; 
            if (username != null || passwort != null)
            {
                _db.AnzSpiele(username);
                _db.AnzPunkte(username, punkte);
            }
            Console.SetCursorPosition(0, 0);
            Console.WriteLine("Game Over");
            Console.WriteLine($"Score: {punkte}");
            Console.WriteLine("Play Again (Y/N)?");
            if (username != null || passwort != null)
            {
                int highscoreDB = _db.Highscoreauslesen(username);
                // The score is written only when it beats the stored highscore.
                if (punkte > highscoreDB)
                {
                    _db.Highscoreeintragen(username, punkte);
                }
            }
            // Cleared so the next round starts from zero; InitializeScene resets it as well.
            punkte = 0;

            while (true)
            {
                // ermöglicht das spiel nochmals zu starten, durch das setzen der boolischen werte 
                switch (Console.ReadKey(true).Key)
                {
                    case ConsoleKey.Y:
                        weiterspielen = true;
                        return;

                    case ConsoleKey.Escape:
                    case ConsoleKey.N:
                        weiterspielen = false;
                        return;
                }
            }
        }

        /// <summary>
        /// Reads the connection settings and creates the database object only if none exists yet,
        /// so repeated calls keep the first object.
        /// </summary>
        static void db()
        {
            // DRIVE_DB_HOST, DRIVE_DB_USER and DRIVE_DB_PASSWORD point the game at another server;
            // unset, the values below stay.
            var server = Environment.GetEnvironmentVariable("DRIVE_DB_HOST") ?? "db4free.net";
            var name = Environment.GetEnvironmentVariable("DRIVE_DB_USER") ?? "<DB_USER>";
            var pwd = Environment.GetEnvironmentVariable("DRIVE_DB_PASSWORD") ?? "<DB_PASSWORD>";
            // The database name is fixed; only host, user and password can be changed through
            // environment variables.
            var dbname = "gamelogin";

            if (_db == null)
            {
                _db = new Datenbank(server, 3306, name, pwd, dbname);
            }
        }
    }
}
