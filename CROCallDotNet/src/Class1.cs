/*
 * Declares an empty public class with no members or behaviour.
 */
namespace CROCallDotNet
{
    public class Class1
    {
    }
}
