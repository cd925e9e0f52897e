<%@ WebService Language="C#" Class="Garrirel.Integration.Server.WebServices.Host.ProviderServicesService, Garrirel.Integration.Server.WebServices.Host" %>
