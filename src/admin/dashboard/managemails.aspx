<%@ Page Title="Emails" Language="C#" MasterPageFile="~/admin/pridatoremp.Master" AutoEventWireup="true" CodeBehind="managemails.aspx.cs" Inherits="pridator.admin.dashboard.managemails" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Emails</h2>
    <asp:GridView ID="gvMailMaster" runat="server" />
</asp:Content>
