namespace Garrirel.UI
{
	/// <summary>
	/// How a Panel or Label draws its borders: none, a solid line in BorderColor, an etched groove or
	/// ridge, or the border of an edit control (Control, themed where visual styles are on).
	/// </summary>
	public enum BorderStyle
	{
		None,
		Solid,
		Groove,
		Ridge,
		Control
	}
}
