/*
 * Serializable general configuration section; the constructor with an argument stores the system
 * configuration it was given, while the parameterless one is for XML serialization.
 */
using System;
using System.Xml.Serialization;
  
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;

namespace Garrirel.Integration.Common
{
	[Serializable]
	public class GeneralConfiguration : GeneralConfigurationBase
	{		
		public GeneralConfiguration()
		{
			
		}

		public GeneralConfiguration(SystemConfigurationBase systemConfiguration)
			: base(systemConfiguration)
		{
			_systemConfiguration = systemConfiguration;
		}
	}
}
