<%@ WebService Language="C#" Class="Garrirel.Integration.Server.WebServices.Host.SystemConfigurationService, Garrirel.Integration.Server.WebServices.Host" %>
