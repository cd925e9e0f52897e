// Stand-in for Microsoft SQL Server: writes the settings that point SytaVo, NorbeLor and WelreTor at the stand-in,
// under HKEY_CURRENT_USER\Software\Relate Software\NorbeLor\Data\<Name> (a value <Name> in each subkey), with the
// password stored encrypted by the programs' own EncryptionHelper. Under Mono this is ~/.mono/registry.
// Usage: mono Settings.exe <server,port> <database> <user> <password>
using Microsoft.Win32;

class Settings
{
    static void Main(string[] args)
    {
        Set("ServerName", args[0]);
        Set("DatabaseName", args[1]);
        Set("AuthenticationType", "SQL Server Authentication");
        Set("UserName", args[2]);
        Set("Password", RelateAdmin.EncryptionHelper.Encrypt(args[3]));
        Set("NetworkProtocol", "TCP/IP");
    }

    static void Set(string name, string value)
    {
        using (var key = Registry.CurrentUser.CreateSubKey(@"Software\Relate Software\NorbeLor\Data\" + name))
            key.SetValue(name, value);
    }
}
