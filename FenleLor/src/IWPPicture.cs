namespace FenleLor
{
    /// <summary>
    /// An image handed to the engine (Image2Picture wraps a System.Drawing image); nothing in the
    /// wrapper calls it, so no member is declared.
    /// </summary>
    public interface IWPPicture
    {
    }
}
