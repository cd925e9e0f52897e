using System;
using System.Windows.Forms;
using Garrirel.Integration.Client.UI;
using Garrirel.Integration.Common;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Core
{
    /// <summary>
    /// Utilities for processing messages.
    /// </summary>
    public class MessageUtilities
    {
        /// <summary>
        /// This method should be used to handle Integration failure messages with consistent user message handling throughout
        /// any implementation. The method is intended for use by client implementations as well as within the Integration itself.
        /// </summary>
        /// <param name="message">The message resulting from the Integration call.</param>
        /// <returns>The indication of whether to retry the action that triggered the failed message or to cancel processing of
        /// the message.</returns>
        public static DialogResult ProcessMessage(ref MessageBase message)
        {
            return ProcessMessage(ref message, null);
        }

        /// <summary>
        /// This method should be used to handle Integration failure messages with consistent user message handling throughout
        /// any implementation. The method is intended for use by client implementations as well as within the Integration itself.
        /// </summary>
        /// <param name="message">The message resulting from the Integration call.</param>
        /// <param name="owner">The window to own any dialog presented as a result of the message.</param>
        /// <returns>The indication of whether to retry the action that triggered the failed message or to cancel processing of
        /// the message.</returns>
        public static DialogResult ProcessMessage(ref MessageBase message, IWin32Window owner)
        {
            // Dialogs are shown from here, so this must run on the UI thread; the check is made
            // before anything else is touched.
            ThreadSafety.CheckIfBackground("ProcessMessage");

            if (message == null)
            {
                // A null message still gets an error box, even though there is nothing to retry;
                // None tells the caller that no decision was made.
                MoreDetailsMessageBox.Show(owner, MessageBoxText.IntegrationFailure, MessageBoxExpandedText.IntegrationFailure, 
                    MessageBoxIcon.Error, MessageBoxButtons.OK, message, "Message was lost"); 
                return DialogResult.None;
            }

            //  Determine how to handle the message based on the result.
            switch (message.Result)
            {
                case MessageResult.Success:
                    {
                        //  The message was successful, return resulting dialog of OK to indicate the message
                        //  was handled for processing.
                        return DialogResult.OK;
                    }
                // The logon is made against the provider named in the message's
                // "ServiceProviderId" entry, not against the default provider, so that retried
                // credentials go to the service that refused them.
                case MessageResult.Unauthorized:
                    {
                        // MessageService throws if the message has no "Service" entry, so an
                        // Unauthorized message without one never reaches the logon prompt.
                        IProxyManager serviceProxy = (IProxyManager)IntegrationManager.Instance.GetProxyManager(
                            //  Determine what Provider service is represented by the message.
                            IntegrationManager.Instance.GetProviderService(MessageUtilities.MessageService(message),
                            //  Retrieve the service provider ID from the message so the logon can be done
                            //  against the service provider that was set in the message.
                            (string)message.Get("ServiceProviderId")));

                        //  Make sure the provider service is still installed.  This can very infrequently happen
                        //  when a message returns from a bad client providers while the user is at the windows
                        //  during authentication.
                        if (serviceProxy == null)
                        {
                            // The message is rewritten in place (it is passed by ref), so the
                            // caller sees ServiceNotFound rather than Unauthorized once this
                            // returns Abort.
                            message.Result = MessageResult.ServiceNotFound;
                            message.ResultData = "ServiceNotInstalled";
                            message.ResultDetails = Language.GetLocalizedMessageString("ServiceNotInstalled");
                            return DialogResult.Abort;
                        }

                        //  If ApplicationAuthentication is set extract users username/password token.
                        if (serviceProxy.ApplicationAuthentication)
                        {
                            //  Present the logon window where user logon is being sent to the proxy manager and validated
                            //  against the service provider.
                            UserToken newcred = LogonForm.GetLogonDetails(serviceProxy, owner);

                            // A null token means the user cancelled the logon form; the
                            // credentials and the message result are left unchanged.
                            if (newcred != null) //  User entered credentials without cancel.
                            {
                                //  Set the credentials in the proxy manager.
                                serviceProxy.UserCredentials = newcred;

                                //  Set the result to retry for the failed message and return the OK to indicate that
                                //  the message has been handled and should be retried.
                                message.Result = MessageResult.Retry;
                                return DialogResult.OK;
                            }

                            return DialogResult.Cancel;
                        }

                        // A provider without application authentication cannot take new
                        // credentials here, so the user is warned and the action is aborted rather
                        // than retried.
                        MoreDetailsMessageBox.Show(owner, MessageBoxText.LogonNotSupported, MessageBoxExpandedText.LogonNotSupported, 
                            MessageBoxIcon.Warning, MessageBoxButtons.OK, message, null); 
                        return DialogResult.Abort;
                    }
                case MessageResult.NotFound:
                case MessageResult.NoData:
                    // ResultData picks the kind of missing item: "EntityId" for a record, "File"
                    // for a file the user may pick again, and anything else for a generic key or
                    // data warning.
                    if (message.ResultData == "EntityId")
                    {
                        MoreDetailsMessageBox.Show(owner, MessageBoxText.RecordNotFound, MessageBoxExpandedText.RecordNotFound, 
                            MessageBoxIcon.Warning, MessageBoxButtons.OK, message, null); 
                        return DialogResult.Abort;
                    }
                    else if (message.ResultData == "File")
                    {
                        // The file-not-found warning appears only when a path was actually given;
                        // with no path the picker opens straight away.
                        if (message.Get("File") != null && (string)message.Get("File") != "")
                        {
                            MoreDetailsMessageBox.Show(owner, MessageBoxText.FileNotFound, MessageBoxExpandedText.FileNotFound, 
                                MessageBoxIcon.Warning, MessageBoxButtons.OK, message, null); 
                        }

                        // The picker's answer replaces the "File" entry, so a retry uses the newly
                        // chosen path.
                        message.Set("File", SelectFile.GetFilename(owner, (string)message.Get("File")));

                        // A null filename means the picker was cancelled, so there is no retry.
                        if (message.Get("File") == null)
                        {
                            return DialogResult.Cancel;
                        }
                        else
                        {
                            //  Set the result to retry for the failed message and return the OK to indicate that
                            //  the message has been handled and should be retried.
                            message.Result = MessageResult.Retry;
                            return DialogResult.OK;
                        }
                    }
                    else
                    {
                        // NotFound and NoData share this branch and differ only in which warning
                        // text is shown.
                        if (message.Result == MessageResult.NoData)
                        {
                            MoreDetailsMessageBox.Show(owner, MessageBoxText.NoDataFound, MessageBoxExpandedText.NoDataFound, 
                                MessageBoxIcon.Warning, MessageBoxButtons.OK, message, null); 
                        }
                        else
                        {
                            MoreDetailsMessageBox.Show(owner, MessageBoxText.KeyNotFound, MessageBoxExpandedText.KeyNotFound, 
                                MessageBoxIcon.Warning, MessageBoxButtons.OK, message, null); 
                        }
                        return DialogResult.Abort;
                    }
                case MessageResult.ServiceNotFound:
                    //  This is a special condition for the interop tool to continue processing on the Accounting provider for accounting 
                    //  service providers that do not support the contact service.
                    if (message.ResultData == "Incompatible")
                    {
                        // Incompatible returns OK after the error box, so the caller carries on
                        // rather than aborting.
                        MoreDetailsMessageBox.Show(owner, MessageBoxText.Incompatible, MessageBoxExpandedText.Incompatible, 
                            MessageBoxIcon.Error, MessageBoxButtons.OK, message, null); 
                        return DialogResult.OK;
                    }
                    // Every other ServiceNotFound reply offers a retry; choosing Retry marks the
                    // message Retry and returns OK, and choosing Cancel returns Abort.
                    if (MoreDetailsMessageBox.Show(owner, MessageBoxText.IntegrationFailure, MessageBoxExpandedText.IntegrationFailure, 
                        MessageBoxIcon.Error, MessageBoxButtons.RetryCancel, message, null) == DialogResult.Retry) 
                    {
                        message.Result = MessageResult.Retry;
                        return DialogResult.OK;
                    }
                    return DialogResult.Abort;
                // Results not listed here, Retry among them, count as handled and pass through
                // unchanged.
                default:
                    return DialogResult.OK;
            }
        }

        /// <summary>
        /// Returns the service stored in the message's "Service" entry; throws if the entry is
        /// missing.
        /// </summary>
        public static IntegrationService MessageService(MessageBase message)
        {
            if (message.Get("Service") != null)
            {
                return (IntegrationService)message.Get("Service");
            }
            
            throw new Exception("Unknown message type");
        }
      }
}
