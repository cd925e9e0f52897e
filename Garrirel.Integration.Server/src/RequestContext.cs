using System;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;

namespace Garrirel.Integration.Server
{
    /// <summary>
    /// <para>Gets or sets the current request context.</para>
    /// </summary>
    public class RequestContext
    {
        #region Properties

        /// <summary>
        /// The message that is being processed.
        /// </summary>
        [ThreadStatic]
        public static MessageBase Message;

        /// <summary>
        /// Gets or sets the authenticated user.
        /// </summary>
        public static UserTokenBase UserToken;

        #endregion
    }
}
