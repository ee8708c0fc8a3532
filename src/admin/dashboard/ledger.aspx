<%@ Page Title="Ledger" Language="C#" MasterPageFile="~/admin/pridatoremp.Master" AutoEventWireup="true" CodeBehind="ledger.aspx.cs" Inherits="pridator.admin.dashboard.ledger" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h2>Ledger of meter <asp:Label ID="lblMeterNumber" runat="server" /></h2>
    <p>Balance: <asp:Label ID="lblFinalBalance" runat="server" /></p>
    <rsweb:ReportViewer ID="rptViewReport" runat="server" />
</asp:Content>
