<%@ Page Language="C#" AutoEventWireup="true" CodeFile="showbill.aspx.cs" Inherits="ShowBill" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Bill</title>
    <link rel="stylesheet" type="text/css" href="report.css" />
</head>
<body>
    <form id="form1" runat="server">
    <h1>Bill</h1>
    <asp:DetailsView ID="dvBill" runat="server" AutoGenerateRows="true" EmptyDataText="Not found." />
    </form>
</body>
</html>
