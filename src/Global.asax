<%@ Application Codebehind="Global.asax.cs" Inherits="pridator.Global" Language="C#" %>
