<%@ WebService Language="C#" Class="Garrirel.Integration.Server.WebServices.Host.AccountsDataService, Garrirel.Integration.Server.WebServices.Host" %>
