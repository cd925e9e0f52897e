/*
 * One matching run: when it started, who ran it and the entity matches it produced.
 */
using System;
using System.Xml.Serialization;

namespace Garrirel.Integration.Client.ImportLog
{
	public interface IMatchingSession
	{
		DateTime StartDate
		{
			get;set;
		}

		string CurrentUser
		{
			get;set;
		}

		EntityMatchCollection EntityMatches
		{
			get;set;
		}
	}
}
