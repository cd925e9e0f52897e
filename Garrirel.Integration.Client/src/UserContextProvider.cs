using System;
using Garrirel.Integration.Framework.Interfaces;

using System.Drawing;
using Garrirel.Integration.Framework.Localization;


namespace Garrirel.Integration.Client {
    /// <summary>
    /// Some application (like the server) run multiple sessions simultaneously. Alas; there is only one CurrentUserContext.
    /// In that case, the CurrentUserContext should be set at the last possible (language) moment.
    /// </summary>
    public abstract class UserContextProvider : IUserContextProvider
    {
        protected IUserContext _currentUserContext;
        protected string _productname;
    
        protected Icon _productIcon;

        public UserContextProvider ()
        {
            // Every provider starts with an empty UserContext, so the base CurrentUserContext
            // getter returns a non-null context until a caller assigns null.
            _currentUserContext = new UserContext();
        }
    
        /// <summary>
        /// To create an AppDomain level static set, create an static instance of the CurrentUserContext
        /// and implement the getters and setters accordingly. Depending on the application, this 
        /// may be stored in the RemotingContext if it is a remote object, or any other thread static slot.
        /// To get around static field problems, we can also use class composition, and have each UserContextProvide
        /// its own user context.
        /// </summary>
        public virtual IUserContext CurrentUserContext
        {
            get { return _currentUserContext; }
            set { _currentUserContext = value; }
        }

        public virtual string ProductName
        {
            // Both null and empty names fall back to "DefaultProduct", so callers never receive an
            // empty product name; whitespace-only names are returned unchanged.
            get { if (_productname == null || _productname == String.Empty) return "DefaultProduct";else return _productname; }
            set { _productname = value; }
        }

        public virtual Icon ProductIcon
        {
            get
            {
                // An assigned icon wins; setting null restores the shared "Integration" resource
                // icon, which is looked up again on every get.
                if (_productIcon != null) return _productIcon;
                return Resources.GetIcon("Integration");

            }
            set { _productIcon = value; }
        }
    }

    /// <summary>
    /// Stands in where no user applies: reads always yield null and writes throw.
    /// </summary>
    public class NullUserContextProvider : UserContextProvider
    {

        public NullUserContextProvider ()
        {
        }

        public override IUserContext CurrentUserContext
        {
            get
            {
                return null;
            }
            set
            {
                // Throwing makes an attempted assignment fail loudly instead of being silently
                // discarded.
                throw new Exception("Cannot set the CurrentUserContext on a NullUserContextProvider");
            }
        }
        
    }

    public class UserContext : IUserContext
    {
        protected string _Username;
        public UserContext ()
        {

        }

        /// <summary>
        /// The name is stored as given, including null or empty.
        /// </summary>
        public UserContext (string userName)
        {
            _Username = userName;
        }

        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
    }
}
