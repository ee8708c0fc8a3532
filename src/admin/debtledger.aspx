<%@ Page Title="Debt Ledger" Language="C#" MasterPageFile="~/admin/pridatoremp.Master" AutoEventWireup="true" CodeBehind="debtledger.aspx.cs" Inherits="pridator.admin.debtledger" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Debt Ledger</h2>
    <p>
        From: <asp:TextBox ID="txtDateFrom" runat="server" TextMode="Date" />
        To: <asp:TextBox ID="txtDateTo" runat="server" TextMode="Date" />
        <asp:Button ID="btnRefresh" runat="server" Text="Show" OnClick="btnRefresh_Click" />
    </p>
    <asp:Panel ID="pnlLedgerDetails" runat="server" Visible="false">
        <asp:GridView ID="dgvDebtMaster" runat="server" AutoGenerateColumns="false" OnRowDataBound="dgvDebtMaster_RowDataBound" OnPreRender="dgvDebtMaster_PreRender" />
        <p>
            Total debit: <span id="lblDrTotal" runat="server"></span>
            Total credit: <span id="lblTotalCredit" runat="server"></span>
            Closing balance: <span id="lblClosingBalance" runat="server"></span>
        </p>
        <asp:HiddenField ID="hfBatches" runat="server" />
        <asp:HiddenField ID="hfCredits" runat="server" />
        <asp:HiddenField ID="hfDebits" runat="server" />
        <asp:HiddenField ID="hfAverage" runat="server" />
        <asp:HiddenField ID="hfBalance" runat="server" />
        <asp:HiddenField ID="hfPieData" runat="server" />
    </asp:Panel>
</asp:Content>
