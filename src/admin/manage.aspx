<%@ Page Title="Manage Reports" Language="C#" MasterPageFile="~/admin/pridatoremp.Master" AutoEventWireup="true" CodeBehind="manage.aspx.cs" Inherits="pridator.admin.manage" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Reports</h2>
    <asp:GridView ID="gvReportMaster" runat="server" DataSourceID="dsRMaster" OnDataBound="gvReportMaster_DataBound" OnRowDataBound="gvReportMaster_RowDataBound" />
    <asp:ObjectDataSource ID="dsRMaster" runat="server" TypeName="pridator.DAL.ReportMasterDS" SelectMethod="GetReportMaster" />
</asp:Content>
