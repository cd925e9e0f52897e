/*
 * Plain data holder pairing a settable Id string with a Name string.
 */
namespace CROCallDotNet
{
    public class DirectorOccupation
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
