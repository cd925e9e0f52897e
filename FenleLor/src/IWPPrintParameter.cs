namespace FenleLor
{
    /// <summary>
    /// The engine's print settings of one editor; IWPMemo only hands the object on, so no member
    /// is declared.
    /// </summary>
    public interface IWPPrintParameter
    {
    }
}
