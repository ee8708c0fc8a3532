<%@ Page Title="Transactions" Language="C#" MasterPageFile="~/admin/pridatoremp.Master" AutoEventWireup="true" CodeBehind="transactions.aspx.cs" Inherits="pridator.admin.transactions" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Batch <span id="spnBatch" runat="server"></span>, <span id="spnMode" runat="server"></span></h2>
    <asp:GridView ID="dgvTransactions" runat="server" AutoGenerateColumns="false" OnRowDataBound="dgvTransactions_RowDataBound" OnPreRender="dgvTransactions_PreRender" />
    <p>Total: <span id="spnATotal" runat="server"></span></p>
</asp:Content>
