// IGetCurrEditor.cs

namespace FenleLor
{
	/// <summary>
	/// Lets a caller fetch the current editor as a WPDLLInt.
	/// </summary>
	public interface IGetCurrEditor
	{
		WPDLLInt CurrEdit();
	}
}
