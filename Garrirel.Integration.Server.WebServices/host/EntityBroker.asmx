<%@ WebService Language="C#" Class="Garrirel.Integration.Server.WebServices.Host.EntityBrokerService, Garrirel.Integration.Server.WebServices.Host" %>
