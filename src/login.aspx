<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="login.aspx.cs" Inherits="pridator.login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>pridator - Landlord login</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="loginBox" runat="server">
            <h2>Landlord login</h2>
            <asp:Label ID="lblError" runat="server" ForeColor="Red" />
            <p>Meter number: <asp:TextBox ID="txtMeter" runat="server" MaxLength="11" /></p>
            <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnGo_Click" />
        </div>
        <div id="verificationBox" runat="server">
            <p><asp:Label ID="lblMobile" runat="server" /></p>
            <asp:Label ID="lblOtpError" runat="server" ForeColor="Red" />
            <p><asp:TextBox ID="txtOTP" runat="server" MaxLength="4" /></p>
            <asp:Button ID="btnVerify" runat="server" Text="Verify" OnClick="btnVerify_Click" />
        </div>
    </form>
</body>
</html>
