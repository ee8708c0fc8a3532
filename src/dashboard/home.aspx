<%@ Page Title="Home" Language="C#" MasterPageFile="~/pridator_V11/pridator_V11_Site.Master" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Welcome</h2>
</asp:Content>
