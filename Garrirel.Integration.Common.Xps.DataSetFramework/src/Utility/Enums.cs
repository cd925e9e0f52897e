/*
 * Parses enum names ignoring case, but IsDefined matches names case-sensitively.
 */
using System;

namespace Garrirel.Integration.Common.Xps.DataSetFramework.Utility
{
	public class Enums
	{
		public static object StringToEnum(Type type, string value)
		{
			return Enum.Parse(type, value, true);
		}

		public static bool IsInEnum(Type type , string value)
		{
			return Enum.IsDefined(type, value);
		}
	}
}
