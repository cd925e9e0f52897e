/*
 * Input rules used during registration in Login: usernames must consist only of letters and have
 * at most 12 characters, and passwords may have at most 30 characters. An empty string passes all
 * three checks.
 */
namespace drive
{
    public class register
    {
        public static bool IstUsernameErlaubt(string username)
        {
            bool istOk = true;
            // char.IsLetter accepts letters of any alphabet, including umlauts, but rejects
            // digits, spaces and punctuation; the loop stops at the first such character.
            foreach (char c in username)
            {
                if (!(char.IsLetter(c)))
                {
                    istOk = false;
                    break;
                }
            }
            return istOk;
        }
        /// <summary>
        /// The parameter is the password despite its name.
        /// </summary>
        public static bool IstPasswortLaengeErlaubt(string username)
        {
            bool istOk = true;
            if(username.Length > 30)
            {
                istOk = false;
            }
            return istOk;
        }
        public static bool IstUsernameLaengeErlaubt(string username)
        {
            bool istOk = true;
            if (username.Length > 12)
            {
                istOk = false;
            }
            return istOk;
        }
    }
}
