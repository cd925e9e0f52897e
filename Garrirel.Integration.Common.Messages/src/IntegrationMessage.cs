/*
 * Serializable message root whose XML elements belong to the integration namespace given in
 * XmlRoot.
 */
using System;
using System.Xml.Serialization;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Common.Messages
{
	[Serializable()]
	[XmlRoot(Namespace = "http://messages.example/Integration/")] 
	public class IntegrationMessage : MessageBase
	{
		public IntegrationMessage()
		{
		}
	}
}
