/*
 * Unit tests that call the username and password checks of register directly, with no database and
 * no running game.
 */
using Xunit;

namespace drive.Tests
{
    /// <summary>The name and password rules that registering checks.</summary>
    public class RegisterTests
    {
        [Fact]
        public void UsernameTakesLettersOnly()
        {
            // Letters outside ASCII pass, while a digit or a space anywhere makes the name fail.
            Assert.True(register.IstUsernameErlaubt("Jörgé"));
            Assert.False(register.IstUsernameErlaubt("Anna1"));
            Assert.False(register.IstUsernameErlaubt("Anna Lena"));
        }

        [Fact]
        public void UsernameAtMostTwelve()
        {
            // Twelve characters is the longest accepted name; thirteen fails.
            Assert.True(register.IstUsernameLaengeErlaubt("Abcdefghijkl"));
            Assert.False(register.IstUsernameLaengeErlaubt("Abcdefghijklm"));
        }

        [Fact]
        public void PasswordAtMostThirty()
        {
            // Thirty characters pass and thirty-one fail.
            Assert.True(register.IstPasswortLaengeErlaubt(new string('x', 30)));
            Assert.False(register.IstPasswortLaengeErlaubt(new string('x', 31)));
        }
    }
}
