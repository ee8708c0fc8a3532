<%@ Page Title="Dashboard" Language="C#" MasterPageFile="~/admin/pridatoremp.Master" AutoEventWireup="true" CodeBehind="emphome.aspx.cs" Inherits="pridator.admin.dashboard.emphome" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <p><asp:HyperLink ID="lnkManageReport" runat="server" NavigateUrl="~/admin/manage.aspx" Text="Manage reports" /></p>
    <p>
        Payment batch: <asp:DropDownList ID="cmbPaymentBatch" runat="server" />
        Meter number: <asp:TextBox ID="txtMeterNumber" runat="server" MaxLength="11" />
        <asp:LinkButton ID="btnRefresh" runat="server" Text="Refresh" OnClick="btnRefresh_Click" />
    </p>
    <p>
        Meters: <asp:Label ID="lblTotalMeters" runat="server" />
        Total amount: <asp:Label ID="lblTotalAmount" runat="server" />
        Total vouchers: <asp:Label ID="lblTotalVouchers" runat="server" />
    </p>
    <p>
        Report:
        <asp:DropDownList ID="ddlReportType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlReportType_SelectedIndexChanged">
            <asp:ListItem Text="Voucher report" Value="0" />
            <asp:ListItem Text="Monthly analysis" Value="1" />
        </asp:DropDownList>
        <asp:Button ID="btnVatInvoice" runat="server" Text="VAT Invoice" OnClick="btnVatInvoice_Click" />
    </p>
    <asp:Panel ID="pnlVatArea" runat="server" Visible="false">
        <h3><asp:Label ID="lblInvHeading" runat="server" Text="TAX INVOICE" /></h3>
        <p>
            <asp:Label ID="lblCompanyName" runat="server" Text="Kestrel Energy" /><br />
            <asp:Label ID="lblCompanyAddress" runat="server" /><br />
            <asp:Label ID="lblVATNo" runat="server" /><br />
            <asp:Label ID="lblCompanyEmail" runat="server" />
        </p>
        <p>
            <asp:Label ID="lblTo" runat="server" /><br />
            <asp:Label ID="lblToAddress" runat="server" /><br />
            <asp:Label ID="lblToEmail" runat="server" />
        </p>
        <p><asp:Label ID="lblInvNo" runat="server" /> <asp:Label ID="lblInvDate" runat="server" /></p>
        <asp:GridView ID="dgvInvoice" runat="server" />
    </asp:Panel>
    <asp:MultiView ID="mvReports" runat="server" ActiveViewIndex="0">
        <asp:View ID="vReportNormal" runat="server">
            <rsweb:ReportViewer ID="rptViewReport" runat="server" />
        </asp:View>
        <asp:View ID="vReportMonthlyAnalysis" runat="server">
            <rsweb:ReportViewer ID="rptViewMonthlyAnalysis" runat="server" />
        </asp:View>
    </asp:MultiView>
    <asp:HiddenField ID="hfClientId" runat="server" />
    <asp:HiddenField ID="hfBatchNo" runat="server" />
</asp:Content>
