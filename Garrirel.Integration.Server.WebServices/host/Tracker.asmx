<%@ WebService Language="C#" Class="Garrirel.Integration.Server.WebServices.Host.TrackerService, Garrirel.Integration.Server.WebServices.Host" %>
