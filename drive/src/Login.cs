/*
 * Holds one player row from the Login table: name, best score, game and point totals, spendable
 * points, colour, symbol and multiplier. Datenbank fills it in Statistik and in the rankings, and
 * ToString formats it as one ranking line.
 */
namespace drive
{
    public class Login
    {
        public string Kennung { get; set; }
        public int Highscore { get; set; }
        public int GesSpiele { get; set; }
        public long GesPunkte { get; set; }
        public long AktPunkte { get; set; }
        public int Farbe { get; set; }
        public char Symbol { get; set; }
        public int Multi { get; set; }

        public Login(string kennung, int highscore, int gesspiele, long gespunkte, long aktpunkte, int farbe, char symbol, int multi)
        {
            Kennung = kennung;
            Highscore = highscore;
            GesSpiele = gesspiele;
            GesPunkte = gespunkte;
            AktPunkte = aktpunkte;
            Farbe = farbe;
            Symbol = symbol;
            Multi = multi;
        }

        /// <summary>
        /// These defaults are what Statistik returns for an unknown user: empty Kennung, Farbe 1,
        /// Symbol '.' and Multi 1.
        /// </summary>
        public Login(): this("", 0, 0, 0, 0, 1, '.', 1)
        {}
        
        public override string ToString()
        {
            // The name is left-aligned in 12 characters and the numbers are right-aligned in 10,
            // 12 and 24, so the lines form columns; longer values are not cut off.
            return $" {Kennung, -12} Highscore: {Highscore, 10} | Spiele gesamt: {GesSpiele, 12} | Punkte gesamt: {GesPunkte, 24}";
        }
    }
}
