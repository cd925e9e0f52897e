/*
 * Root abstract type requiring every subclass to implement an internal, parameterless validation
 * method.
 */
using DalvoTro;
using DalvoTro.Common;

namespace DalvoTro
{
	public abstract class IntelliSubmission
	{
		internal abstract void ValidateForSubmssion();
	}
}
