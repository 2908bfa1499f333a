<%@ Page Language="C#" AutoEventWireup="true" CodeFile="reportcustomerservice.aspx.cs" Inherits="ReportCustomerservice" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Customer Service Report</title>
    <link rel="stylesheet" type="text/css" href="report.css" />
    <script type="text/javascript">
        function byID(id) { return document.getElementById(id); }
        function Showrpt() { byID('report').style.display = ''; }
        function UnShowrpt() { byID('report').style.display = 'none'; }
        function switchGrid() { byID('bills').style.display = ''; byID('others').style.display = 'none'; }
        function UnswitchGrid() { byID('bills').style.display = 'none'; byID('others').style.display = ''; }
        function showbill(transactionID, computerID, shopID) {
            window.open('showbill.aspx?TransactionID=' + transactionID + '&ComputerID=' + computerID + '&ShopID=' + shopID,
                'bill', 'width=520,height=480,scrollbars=yes');
        }
        // Fills each list with the numbers from..to (0 as the empty entry before day 1) and selects today's.
        function fill(ids, from, to, today) {
            ids = ids.split(' ');
            for (var i = 0; i < ids.length; i++) {
                for (var n = from; n <= to; n++) byID(ids[i]).options.add(new Option(n || '-', n || ''));
                byID(ids[i]).value = today;
            }
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <h1><span id="lbHeaderPage" runat="server"></span></h1>
    <table class="filter">
        <tr>
            <th rowspan="4"><span id="lbTextDate" runat="server"></span></th>
            <td><asp:RadioButton ID="Radio1" runat="server" GroupName="period" Text="Day" /></td>
            <td><select id="day1" name="day1"></select> <select id="month1" name="month1"></select> <select id="year1" name="year1"></select></td>
        </tr>
        <tr>
            <td><asp:RadioButton ID="Radio2" runat="server" GroupName="period" Text="Month" /></td>
            <td><select id="month2" name="month2"></select> <select id="year2" name="year2"></select></td>
        </tr>
        <tr>
            <td><asp:RadioButton ID="Radio3" runat="server" GroupName="period" Text="Year" /></td>
            <td><select id="year3" name="year3"></select></td>
        </tr>
        <tr>
            <td><asp:RadioButton ID="Radio4" runat="server" GroupName="period" Text="Range" /></td>
            <td><select id="day4s" name="day4s"></select> <select id="month4s" name="month4s"></select> <select id="year4s" name="year4s"></select>
                to <select id="day4e" name="day4e"></select> <select id="month4e" name="month4e"></select> <select id="year4e" name="year4e"></select></td>
        </tr>
        <tr>
            <th>Report</th>
            <td colspan="2">
                <asp:RadioButton ID="Rdotype1" runat="server" GroupName="type" Text="Bills by day" />
                <asp:RadioButton ID="Rdotype2" runat="server" GroupName="type" Text="Bills by month" />
                <asp:RadioButton ID="Rdotype3" runat="server" GroupName="type" Text="Per weekday" />
                <asp:RadioButton ID="Rdotype4" runat="server" GroupName="type" Text="Per hour" />
                <asp:RadioButton ID="Rdotype5" runat="server" GroupName="type" Text="Per shop" />
            </td>
        </tr>
        <tr>
            <th>Shop</th>
            <td colspan="2"><asp:DropDownList ID="DdlProductLevel" runat="server" />
                <asp:Button ID="bntReport" runat="server" OnClick="bntReport_Click" /></td>
        </tr>
    </table>
    <script type="text/javascript">
        var now = new Date();
        fill('year1 year2 year3 year4s year4e', now.getFullYear() - 8, now.getFullYear(), now.getFullYear());
        fill('month1 month2 month4s month4e', 1, 12, now.getMonth() + 1);
        fill('day1 day4s day4e', 0, 31, now.getDate());
    </script>
    <p><asp:Label ID="lblText" runat="server" /></p>
    <div id="report" style="display:none">
        <h2><asp:Label ID="lbHeader" runat="server" /></h2>
        <asp:Label ID="lblHeadder" runat="server" />
        <div id="bills">
            <asp:GridView ID="gvData" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvData_RowDataBound">
                <Columns>
                    <asp:BoundField DataField="productlevelname" />
                    <asp:BoundField DataField="documenttypeheader" />
                    <asp:BoundField DataField="saledate" />
                    <asp:BoundField DataField="likeCustomer" />
                </Columns>
            </asp:GridView>
            <asp:LinkButton ID="lbntExport" runat="server" OnClick="lbntExport_Click">Export to Excel</asp:LinkButton>
        </div>
        <div id="others">
            <asp:GridView ID="gvOthers" runat="server" OnRowDataBound="gvOthers_RowDataBound" OnRowCreated="gvOthers_RowCreated" />
            <asp:LinkButton ID="lbntExportother" runat="server" OnClick="lbntExportother_Click">Export to Excel</asp:LinkButton>
        </div>
    </div>
    </form>
</body>
</html>
