<%@ Application Codebehind="src/Global.asax.cs" Inherits="EVTAVIA.MvcApplication" Language="C#" %>
