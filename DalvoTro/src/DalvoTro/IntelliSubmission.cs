/*
 * Root type whose subclasses must validate themselves before being submitted.
 */
namespace DalvoTro
{
	public abstract class IntelliSubmission
	{
		internal abstract void ValidateForSubmssion();
	}
}
