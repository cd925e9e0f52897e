using System;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Text.RegularExpressions;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Framework.Base
{
	/// <summary>
	/// Serves as a proxy class to load the IntegrationConsumer.dll and other referenced assembly types.
	/// </summary>
	public abstract class InProcProxyBase : IDisposable
	{
		/// <summary>
		/// Regular expression match to determine whether the assembly is actually being specified directly as a class name
		/// for instantiation.
		/// </summary>
		protected Regex assemblyRegex = new Regex(@"(?<typename>[^,]*), (?<assemblyname>.*)");

		/// <summary>
		/// Regular expression match to determine whether the assembly is actually being specified directly as a class name
		/// for instantiation.
		/// </summary>
		protected Regex versionRegex = new Regex(@"[/d]+.[/d]+.[/d]+.[/d]+");

		/// <summary>
		/// The file name of the assembly
		/// </summary>
		protected string _assemblyName;

		/// <summary>
		/// An instance of the object to invoke methods against.
		/// </summary>
		protected object _instance = null;

		/// <summary>
		/// The service this proxy controls. Determines it's plugin abilities.
		/// 
		/// </summary>
		protected IntegrationService _service;

		/// <summary>
		/// Default Constructor
		/// </summary>
		public InProcProxyBase()
		{

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="service"></param>
		/// <param name="assemblyName">The path and filename or the actual class to instantiate (not the code-behind class).</param>
		public InProcProxyBase(IntegrationService service, string assemblyName)
		{
			// Stores the service and assembly without loading anything. The plug-in is loaded
			// lazily on the first Invoke.
			_service = service;
			_assemblyName = assemblyName;
		}

		/// <summary>
		/// The plug-in is loaded at once, because _Invoke checks readiness first. Load or call
		/// failures land on a message created here, and that message is not returned.
		/// </summary>
		public InProcProxyBase(IntegrationService service, string assemblyName, UserTokenBase userToken)
		{
			_service = service;
			_assemblyName = assemblyName;

			// Immediately set any credentials to authenticate our calls.
			this._Invoke("SetCredentials", new object[] { userToken }, IntegrationManagerBase.Instance.CreateMessage());
		}

		public void SetCredentials(UserTokenBase userToken)
		{
			this._Invoke("SetCredentials", new object[] { userToken }, IntegrationManagerBase.Instance.CreateMessage());
		}

		/// <summary>
		/// Gets a value to determine whether the proxy is ready to invoke the requested method.
		/// </summary>
		/// <param name="methodName"></param>
		/// <param name="message"></param>
		/// <returns></returns>
		protected bool _IsReadyForInvoke(string methodName, ref MessageBase message)
		{
			// The instance is created on the first call and reused after that. A failed load
			// leaves it null, so the next call tries the load again.
			if (_instance == null)
			{
				// An explicit version of the assembly was requested to be created.
				try
				{
					// A value of the form "Type.Name, Assembly.Name" (anything, a comma and a
					// space, then the rest) is created by name in the current domain. Anything
					// else is treated as a file path. A path that contains ", " is therefore read
					// as a type name.
					Match asmMatch = assemblyRegex.Match(_assemblyName);
					if (asmMatch.Success)
						_instance = AppDomain.CurrentDomain.CreateInstanceAndUnwrap(asmMatch.Groups[2].Value, asmMatch.Groups[1].Value);
					else
					{

						// Each failure path marks the caller's message as Failure and returns
						// false. Invoke then returns that message instead of calling the method.
						if (!File.Exists(_assemblyName))
						{
							Log.Exception(
							  this,
							  "Invoke",
							  EventType.ImmediateActionRequired,
							  "Assembly not found",
							  null,
							  methodName, _assemblyName);

							message.Result = MessageResult.Failure;
							message.ResultDetails = Language.GetLocalizedMessageString("Assembly.NotFound");
							message.ResultData = "Invoke";

							return false;
						}
						Assembly krnl = Assembly.LoadFile(_assemblyName);

						// Explicitly find the first class in the assembly that implements the interface.
						Type[] typeList = krnl.GetTypes();
						// The first type that implements IService and the interface for _service,
						// and that yields an instance, is used. Later matching types are ignored.
						foreach (Type type in typeList)
						{
							// Check if this is the type of service provider we were after.
							if (_CorrectService(type))
							{
								_instance = krnl.CreateInstance(type.FullName);
								if (_instance != null)
									break;
							}
						}

						if (_instance == null)
						{
							// Been through the entire list, if we still don't have it then return an error.
							Log.Exception(
							  this,
							  "Invoke",
							  EventType.ImmediateActionRequired,
							  "Assembly does not contain a valid service provider.",
							  null,
							  methodName, _assemblyName);

							message.Result = MessageResult.Failure;
							message.ResultDetails = Language.GetLocalizedMessageString("Assembly.NoServices");
							message.ResultData = "Invoke";

							return false;
						}
					}
				}
				catch (Exception e)
				{
					// Any exception during loading, including type-load errors raised by GetTypes,
					// is logged and turned into a failure result rather than thrown.
					Log.Exception(
					  this,
					  "Invoke",
					  EventType.LibraryExceptionMustFix,
					  "Could not create instance of assembly.",
					  e,
					  methodName, _assemblyName);

					message.Result = MessageResult.Failure;
					message.ResultDetails = Language.GetLocalizedMessageString("Assembly.CouldNotInstantiate");
					message.ResultData = "Invoke";

					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Invokes a method on this proxy. The proxy will call Dotnet's builtin invoke method.
		/// </summary>
		/// <param name="methodName">The method name to invoke.</param>
		/// <param name="message">The message to use as the single parameter to the method.</param>
		/// <returns>The method's return value.</returns>
		public MessageBase Invoke(string methodName, MessageBase message)
		{
			// The method must exist under this name, be unambiguous, and take the message as its
			// first parameter. Otherwise this throws, because nothing here catches it.
			if (_IsReadyForInvoke(methodName, ref message))
			{
				// Get the argument information from the method
				MethodInfo method = _instance.GetType().GetMethod(methodName);
				ParameterInfo[] parameters = method.GetParameters();

				Type wantedType = message.GetType();
				// The message type is looked up in the version of the assembly that the provider's
				// parameter type comes from. _convertObject then returns its input unchanged.
				Type wantedParameterType = _getVersionType(message.GetType(), parameters[0].ParameterType.Assembly);

				// Convert the input messageBase to the type requred by the provider.
				object sendableMessage = _convertObject(message, wantedParameterType);

				// Do the invokation.
				object onwardsMessage = _Invoke(methodName, new object[] { sendableMessage }, message);

				// Convert the output message to the best possible fit to return the version the caller was expecting.
				message = (MessageBase)_convertObject(onwardsMessage, wantedType);

				// If the target returns something not derived from MessageBase, the cast above
				// throws.
				return message;

			}
			else
				return message;
		}

		/// <summary>
		/// Invokes a method on this proxy. The proxy will call Dotnet's builtin invoke method.
		/// </summary>
		/// <param name="methodName">The method name</param>
		/// <param name="arguments">The variable length arguments for this method.</param>
		/// <param name="message">The message to use to send on any errors, if applicable.</param>
		/// <returns></returns>
		protected object _Invoke(string methodName, object[] arguments, MessageBase message)
		{
			// On success this returns whatever the target returned. On any failure it returns the
			// message passed in.
			if (_IsReadyForInvoke(methodName, ref message))
			{
				try
				{
					// Exceptions from the target arrive wrapped, so the inner exception is logged
					// as well.
					return _instance.GetType().InvokeMember(
					  methodName,
					  BindingFlags.InvokeMethod,
					  null,
					  _instance,
					  arguments);
				}
				catch (Exception e)
				{
					Log.Exception(
					  this, "Invoke",
					  EventType.ImmediateActionRequired,
					  "Could not invoke the method upon the loaded assembly.",
					  e,
					  e.InnerException, methodName, _assemblyName, arguments);

					message.Result = MessageResult.Failure;
					message.ResultDetails = Language.GetLocalizedMessageString("Assembly.InvokeException");
					message.ResultData = "Invoke";
					return message;
				}
			}
			else
				return message;
		}

		/// <summary>
		/// Gets the appropriate version of the specified type.<para/>
		/// For example, in this project, attempting to <see cref="Type.GetType()"/> the type: <c>Garrirel.Integration.Framework.Base.Messages.ProviderListBase</c> will cause the <see cref="Type"/> returned to be
		/// the version specified in <c>AssemblyInfo</c> (<c>1.0.0.***</c>, the lastest globally released version).<para/>
		/// In many cases it is desireable to get the version to match the assembly passed, not the latest released. Especially with external assemblies that
		/// could have been compiled against an older version of the product (eg: the latest released version is only understood by Framework 2.0+, but the external
		/// assembly has been compiled against v1.5.***.***).<para/>
		/// This function will get the appropriate version of the type being looked up given the assembly that will be passed as parameters between them.
		/// </summary>
		/// <param name="type">The type who's version to correct</param>
		/// <param name="assembly">The assembly to match the types version against.</param>
		/// <returns></returns>
		protected Type _getVersionType(Type type, Assembly assembly)
		{
			string typeName = string.Format("{0}, {1}", type.FullName, type.Assembly.FullName);
			typeName = typeName.Replace(type.Assembly.GetName().Version.ToString(), assembly.GetName().Version.ToString());
			// Null when that version of the type cannot be resolved.
			return Type.GetType(typeName);
		}

		/// <summary>
		/// Performs any casting or converting between types
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="objType"></param>
		/// <returns></returns>
		protected object _convertObject(object obj, Type objType)
		{
			return obj;
		}

		/// <summary>
		/// Gets a value to determine whether the supplied <see cref="Type"/> has the same object definition
		/// as one of the <see cref="IService"/> derived interfaces. This is only done at runtime and cannot appraise binaries located
		/// on another machine. It simply introspects a local type.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		protected bool _CorrectService(Type type)
		{
			// Both IService and the interface for _service are required. DocumentData is accepted
			// from a type implementing ICommonEntityBrokerService.
			Type[] interfaces = type.GetInterfaces();
			if (_ImplementsInterface(interfaces, typeof(Garrirel.Integration.Framework.Interfaces.IService)))
			{
				switch (_service)
				{
					case IntegrationService.Tracker:
						if (_ImplementsInterface(interfaces, typeof(Garrirel.Integration.Framework.Interfaces.Services.ITrackerService)))
							return true;
						break;
					case IntegrationService.AccountsData:
						if (_ImplementsInterface(interfaces, typeof(Garrirel.Integration.Framework.Interfaces.Services.IAccountsDataService)))
							return true;
						break;
					case IntegrationService.CommonEntityBroker:
					case IntegrationService.DocumentData:
						if (_ImplementsInterface(interfaces, typeof(Garrirel.Integration.Framework.Interfaces.Services.ICommonEntityBrokerService)))
							return true;
						break;
					case IntegrationService.ProviderServices:
						if (_ImplementsInterface(interfaces, typeof(Garrirel.Integration.Framework.Interfaces.Services.IProviderServicesService)))
							return true;
						break;
					case IntegrationService.SystemConfiguration:
						if (_ImplementsInterface(interfaces, typeof(Garrirel.Integration.Framework.Interfaces.Services.ISystemConfigurationService)))
							return true;
						break;
				}
			}

			return false;
		}

		/// <summary>
		/// Determine whether the supplied list of <see cref="Type"/> types supports the checktype.
		/// </summary>
		/// <param name="implementedTypes"></param>
		/// <param name="checkType"></param>
		/// <returns></returns>
		protected bool _ImplementsInterface(Type[] implementedTypes, Type checkType)
		{
			// Interfaces are matched by full name, not by identity, so an interface from a
			// differently versioned copy of the framework assembly still counts.
			foreach (Type intf in implementedTypes)
				if (intf.FullName == checkType.FullName)
					return true;

			return false;
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Clearing the reference makes the next call load a fresh instance, since readiness is
			// judged by null.
			if (_instance != null)
			{
				if (_instance is IDisposable)
				{
					((IDisposable)_instance).Dispose();
					_instance = null;
				}
				else
					_instance = null;
			}
		}

		#endregion
	}

}
