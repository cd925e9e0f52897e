/*
 * Pairs of static ToXml and FromXml helpers turn each message type into an XML string and back
 * through the shared Serialization functions. Every pair keeps one contract: ToXml yields null
 * when given null or when serializing throws, and FromXml yields a fresh default message when
 * given null or empty text or when deserializing throws. Failures are logged with the offending
 * message or text and not rethrown, so callers see only the null or default result. The helpers
 * hold no state and may be called in any order.
 */
using System;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Functions;

namespace Garrirel.Integration.Common.Messages
{
	public class MessageSerialization
	{
		/// <summary>
		/// The outer class carries no members of its own; it only groups the nested helper classes.
		/// </summary>
		public MessageSerialization()
		{
		}


		/// <summary>
		/// Serialization of AccountsDataMessage.
		/// </summary>
		public class AccountsData
		{
			/// <summary>
			/// String xml = AccountsData.ToXml( AccountsDataMessage message);
			/// </summary>
			public static string ToXml( AccountsDataMessage message)
			{
				// Stays null when the message is null or serialization throws, so null is the only
				// failure signal.
				string xml = null;

				if ( message != null)
				{
					try
					{
						// The runtime type of the message decides what is written.
						xml = Serialization.Serialize( message);
					}
					catch (Exception x)
					{
						// The exception is logged with the message itself and swallowed, so no
						// exception reaches the caller.
						Log.Exception(null, "", EventType.Error, "Failed to serialize accounts data message." , x, message);
					}
				}

				return xml;
			}

			/// <summary>
			///  AccountsDataMessage message = AccountsData.FromXml( string xml);
			/// </summary>
			public static AccountsDataMessage FromXml( string xml)
			{
				// A default instance serves both as the fallback result and as the source of the
				// exact type passed to Deserialize.
				AccountsDataMessage message = new AccountsDataMessage();

				// Whitespace-only text is not empty and still goes to Deserialize.
				if ( xml != null && xml != "")
				{
					try
					{
						// If Deserialize returns an object of another type, the as cast yields
						// null, so the result can be null despite the default above.
						message = Serialization.Deserialize( message.GetType(), xml) as AccountsDataMessage;
					}
					catch (Exception x)
					{
						// On failure the assignment never happened, so the default instance from
						// above is returned.
						Log.Exception(null, "", EventType.Error, "Failed to deserialize accounts data message." , x, xml);
					}
				}

				return message;
			}
		}


		/// <summary>
		/// Serialization of CommonEntityBrokerMessage.
		/// </summary>
		public class CommonEntityBroker
		{
			/// <summary>
			/// String xml = CommonEntityBroker.ToXml( CommonEntityBrokerMessage message);
			/// </summary>
			public static string ToXml( CommonEntityBrokerMessage message)
			{
				// Same contract as AccountsData.ToXml: null in or a thrown exception gives null.
				string xml = null;

				if ( message != null)
				{
					try
					{
						xml = Serialization.Serialize( message);
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to serialize common entity message." , x, message);
					}
				}

				return xml;
			}

			/// <summary>
			/// CommonEntityBrokerMessage message = CommonEntityBroker.FromXml( string xml);
			/// </summary>
			public static CommonEntityBrokerMessage FromXml( string xml)
			{
				// Empty, null or unreadable text gives this blank message instead of null.
				CommonEntityBrokerMessage message = new CommonEntityBrokerMessage();

				if ( xml != null && xml != "")
				{
					try
					{
						// The type is taken from the fresh instance, so it always names
						// CommonEntityBrokerMessage itself, not a subclass.
						message = Serialization.Deserialize( message.GetType(), xml) as CommonEntityBrokerMessage;
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to deserialize common entity message." , x, xml);
					}
				}

				return message;
			}
		}

		/// <summary>
		/// The nested class shares its name with the message type, so inside it the message type
		/// must be written fully qualified; the bare name would mean this class.
		/// </summary>
		public class EntityUpdateMessage
		{
			/// <summary>
			/// Garrirel.Integration.Common.Messages.EntityUpdateMessage message = Garrirel.Integration.Common.Messages.MessageSerialization.EntityUpdateMessage.FromXml(original);
			/// </summary>
			public static Garrirel.Integration.Common.Messages.EntityUpdateMessage FromXml(string xml)
			{
				// Fallback result for null, empty or unreadable text.
				Garrirel.Integration.Common.Messages.EntityUpdateMessage message = new Garrirel.Integration.Common.Messages.EntityUpdateMessage();

				if ( xml != null && xml != "")
				{
					try
					{
						message = Serialization.Deserialize( message.GetType(), xml) as Garrirel.Integration.Common.Messages.EntityUpdateMessage;
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to deserialize EntityUpdateMessage." , x, xml);
					}
				}

				return message;
			}

			/// <summary>
			/// string xml = Garrirel.Integration.Common.Messages.MessageSerialization.EntityUpdateMessage.ToXml(message);
			/// </summary>
			public static string ToXml(Garrirel.Integration.Common.Messages.EntityUpdateMessage message)
			{
				// Null in, or a serialization error, leaves this null.
				string xml = null;

				if ( message != null)
				{
					try
					{
						xml = Serialization.Serialize( message);
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to serialize EntityUpdateMessage." , x, message);
					}
				}

				return xml;
			}
		}

		/// <summary>
		/// Named like its message type, so the message type is spelled out in full throughout.
		/// </summary>
		public class EntitySynchronizationMessage
		{
			/// <summary>
			/// Garrirel.Integration.Common.Messages.EntitySynchronizationMessage message
			///		= Garrirel.Integration.Common.Messages.MessageSerialization.EntitySynchronizationMessage.FromXml(xml);
			/// </summary>
			public static Garrirel.Integration.Common.Messages.EntitySynchronizationMessage FromXml(string xml)
			{
				Garrirel.Integration.Common.Messages.EntitySynchronizationMessage message = new Garrirel.Integration.Common.Messages.EntitySynchronizationMessage();

				if ( xml != null && xml != "")
				{
					try
					{
						message = Serialization.Deserialize( message.GetType(), xml) as Garrirel.Integration.Common.Messages.EntitySynchronizationMessage;
					}
					catch (Exception x)
					{
						// The logged text carries the raw XML, not a message, since none was read.
						Log.Exception(null, "", EventType.Error, "Failed to deserialize EntitySynchronizationMessagee." , x, xml);
					}
				}

				return message;
			}

			/// <summary>
			/// string xml = Garrirel.Integration.Common.Messages.MessageSerialization.EntitySynchronizationMessage.ToXml(message);
			/// </summary>
			public static string ToXml(Garrirel.Integration.Common.Messages.EntitySynchronizationMessage message)
			{
				string xml = null;

				if ( message != null)
				{
					try
					{
						xml = Serialization.Serialize( message);
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to serialize EntitySynchronizationMessage." , x, message);
					}
				}

				return xml;
			}
		}

		/// <summary>
		/// Same naming and contract as the EntitySynchronizationMessage helpers, for the
		/// EntitySynchronizationDataMessage type.
		/// </summary>
		public class EntitySynchronizationDataMessage
		{
			/// <summary>
			/// Garrirel.Integration.Common.Messages.EntitySynchronizationDataMessage message
			///		= Garrirel.Integration.Common.Messages.MessageSerialization.EntitySynchronizationDataMessage.FromXml(xml);
			/// </summary>
			public static Garrirel.Integration.Common.Messages.EntitySynchronizationDataMessage FromXml(string xml)
			{
				// Never null when the text is empty, so callers need no null check for that case.
				Garrirel.Integration.Common.Messages.EntitySynchronizationDataMessage message = new Garrirel.Integration.Common.Messages.EntitySynchronizationDataMessage();

				if ( xml != null && xml != "")
				{
					try
					{
						message = Serialization.Deserialize( message.GetType(), xml) as Garrirel.Integration.Common.Messages.EntitySynchronizationDataMessage;
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to deserialize EntitySynchronizationDataMessage." , x, xml);
					}
				}

				return message;
			}

			/// <summary>
			/// string xml = Garrirel.Integration.Common.Messages.MessageSerialization.EntitySynchronizationDataMessage.ToXml(message);
			/// </summary>
			public static string ToXml(Garrirel.Integration.Common.Messages.EntitySynchronizationDataMessage message)
			{
				string xml = null;

				if ( message != null)
				{
					try
					{
						xml = Serialization.Serialize( message);
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to serialize EntitySynchronizationDataMessage." , x, message);
					}
				}

				return xml;
			}
		}
		/// <summary>
		/// Helpers for ProviderServicesMessage; the nested name differs from the message type, so
		/// the short type name resolves directly.
		/// </summary>
		public class ProviderServices
		{
			/// <summary>
			/// ProviderServicesMessage message = ProviderServices.FromXml( string xml);
			/// </summary>
			public static ProviderServicesMessage FromXml( string xml)
			{
				// Blank message returned for null, empty or unreadable text.
				ProviderServicesMessage message = new ProviderServicesMessage();

				if ( xml != null && xml != "")
				{
					try
					{
						message = Serialization.Deserialize( message.GetType(), xml) as ProviderServicesMessage;
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to deserialize provider services message." , x, xml);
					}
				}

				return message;
			}

			/// <summary>
			/// String xml = ProviderServices.ToXml( ProviderServicesMessage message);
			/// </summary>
			public static string ToXml( ProviderServicesMessage message)
			{
				string xml = null;

				if ( message != null)
				{
					try
					{
						xml = Serialization.Serialize( message);
					}
					catch (Exception x)
					{
						// Logged with the message instance and swallowed; the caller gets null.
						Log.Exception(null, "", EventType.Error, "Failed to serialize provider services message." , x, message);
					}
				}

				return xml;
			}
		}


		/// <summary>
		/// Serialization of SystemConfigurationMessage.
		/// </summary>
		public class SystemConfiguration
		{
			/// <summary>
			/// SystemConfigurationMessage message = SystemConfiguration.FromXml( string xml);
			/// </summary>
			public static SystemConfigurationMessage FromXml( string xml)
			{
				// The nested name SystemConfiguration differs from SystemConfigurationMessage, so
				// the short name is used; the default instance is the fallback result.
				SystemConfigurationMessage message = new SystemConfigurationMessage();

				if ( xml != null && xml != "")
				{
					try
					{
						// A fresh SystemConfigurationMessage gives the declared type; an
						// unexpected result type becomes null through the as cast.
						message = Serialization.Deserialize( message.GetType(), xml) as SystemConfigurationMessage;
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to deserialize system configuration message." , x, xml);
					}
				}

				return message;
			}

			/// <summary>
			/// String xml = SystemConfiguration.ToXml( SystemConfigurationMessage message);
			/// </summary>
			public static string ToXml( SystemConfigurationMessage message)
			{
				// Null in, or a thrown serialization error, gives null out.
				string xml = null;

				if ( message != null)
				{
					try
					{
						xml = Serialization.Serialize( message);
					}
					catch (Exception x)
					{
						Log.Exception(null, "", EventType.Error, "Failed to serialize system configuration message." , x, message);
					}
				}

				return xml;
			}
		}
	}
}
