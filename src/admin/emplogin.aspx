<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="emplogin.aspx.cs" Inherits="pridator.admin.emplogin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>pridator - Employee login</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="loginBox" runat="server">
            <h2>Employee login</h2>
            <asp:Label ID="lblError" runat="server" ForeColor="Red" />
            <p>User id: <asp:TextBox ID="txtUserId" runat="server" /></p>
            <p>Password: <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
            <asp:Button ID="btnGo" runat="server" Text="Login" OnClick="btnGo_Click" />
        </div>
    </form>
</body>
</html>
