/*
 * Drives the customer-service report page and the bill page over HTTP, against a database that the
 * static constructor reloads from rows.sql once, before any test runs. A report request always
 * first GETs the page, because Post copies the hidden fields out of that HTML and then overlays
 * the chosen radio, shop and date fields. The client's cookie container carries cookies between
 * that GET and the postback. Rows flattens one grid into '|'-joined rows, so each test compares a
 * whole table as a list, header row first.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Drives the page that ./run serves, over HTTP, on the rows of rows.sql.
public class ReportTests
{
    const string Page = "http://127.0.0.1:8080/reportcustomerservice.aspx";
    const string Bill = "http://127.0.0.1:8080/showbill.aspx";
    const string BillsHeader = "Shop|Receipt|Sale Date|Customer";
    const string CountsHeader = "Title|Don't press|Satisfied|Unsatisfied|Total";
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with its own client and an
    /// empty cookie jar.
    /// </summary>
    readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });

    static ReportTests()
    {
        // WaitForExit holds the tests back until the rows are loaded.
        Process.Start("bash", "-c \"mariadb pos < rows.sql\"").WaitForExit();
    }

    // Posts the page's own form with its hidden fields, as the browser does.
    async Task<HttpResponseMessage> Post(string html, Dictionary<string, string> fields)
    {
        // The pattern only finds hidden inputs written in the order type, name, id, value, and a
        // name that appears twice makes ToDictionary throw.
        var form = Regex.Matches(html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        // A caller's field replaces the page's value of the same name.
        foreach (var field in fields) form[field.Key] = field.Value;
        return await client.PostAsync(Page, new FormUrlEncodedContent(form));
    }

    // Opens the page and runs a report; dates are "name=value" pairs of the date lists.
    async Task<string> Report(string period, string type, string shop, string dates)
    {
        var fields = new Dictionary<string, string> { ["period"] = period, ["type"] = type, ["DdlProductLevel"] = shop, ["bntReport"] = "Report" };
        // Each space-separated token is split at '=', so "year2=2024 month2=3" sets year2 to
        // "2024" and month2 to "3". A token without '=' throws.
        foreach (var date in dates.Split(' ')) fields[date.Split('=')[0]] = date.Split('=')[1];
        // The GET supplies fresh hidden fields, and bntReport=Report marks the submit button as
        // the one pressed.
        return await (await Post(await client.GetStringAsync(Page), fields)).Content.ReadAsStringAsync();
    }

    // The rows of a grid, each its cells' texts joined by '|'.
    static List<string> Rows(string html, string grid)
    {
        // The lazy match stops at the first </table> after the id. If the id is absent, the match
        // is empty and the split yields one blank row, which the filter drops, so the list comes
        // back empty.
        var table = Regex.Match(html, "id=\"" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
        // Tags inside a cell are stripped, so a receipt link leaves only its text, e.g.
        // "AB032024/000047". The blank piece after the last </tr> is filtered out.
        return table.Split("</tr>").Select(row => string.Join("|", Regex.Matches(row, "<t[dh][^>]*>(.*?)</t[dh]>")
            .Select(cell => Regex.Replace(cell.Groups[1].Value, "<[^>]+>", "").Trim()))).Where(row => row != "").ToList();
    }

    [Fact]
    public async Task PageOpensWithTheShopsAndTheLabels()
    {
        var html = await client.GetStringAsync(Page);
        Assert.Matches("<option value=\"-1\">-- All Shops  --</option>\\s*<option value=\"1\">Central</option>\\s*<option value=\"2\">สาขา Siam</option>\\s*</select>", html);
        Assert.Contains("<span id=\"lbHeaderPage\">Customer Service Report</span>", html);
        Assert.Contains("<span id=\"lbTextDate\">Date</span>", html);
        Assert.Matches("<input type=\"submit\" name=\"bntReport\" value=\"Report\"", html);
    }

    [Theory]
    [InlineData("Radio1", "year1=2024 month1=3 day1=15", "day-Month-year : Friday, March 15, 2024", "Central|AB032024/000047|15-03-2024|-")]
    [InlineData("Radio2", "year2=2024 month2=3", "Month-year : March 2024",
        "Central|AB032024/000045|01-03-2024|Satisfied;Central|AB032024/000047|15-03-2024|-;สาขา Siam|AB032024/000046|01-03-2024|Unsatisfied")]
    [InlineData("Radio4", "year4s=2024 month4s=3 day4s=2 year4e=2024 month4e=4 day4e=2", "between : Saturday, March 2, 2024 to  Tuesday, April 2, 2024",
        "Central|AB032024/000047|15-03-2024|-;Central|AB042024/000048|02-04-2024|Satisfied")]
    public async Task BillsOfAPeriodAreListed(string period, string dates, string header, string bills)
    {
        var html = await Report(period, "Rdotype1", "-1", dates);
        Assert.Equal((BillsHeader + ";" + bills).Split(';'), Rows(html, "gvData"));
        // Bill 47, dated 15-03-2024, falls inside all three periods, so its link appears in every
        // case.
        Assert.Contains("<a href=\"javascript:showbill('47','1','1')\">AB032024/000047</a>", html);
        Assert.Contains("<span id=\"lblHeadder\" style=\"font-weight:bold;\">" + header + "</span>", html);
        Assert.Contains("switchGrid();Showrpt();", html);
    }

    [Theory]
    [InlineData("Rdotype2", "March|1|1|1|3;April|-|1|-|1")]
    [InlineData("Rdotype3", "Tuesday|-|1|-|1;Friday|1|1|1|3")]
    [InlineData("Rdotype4", "9 - 10|1|1|-|2;10 - 11|-|-|1|1;14 - 15|-|1|-|1")]
    [InlineData("Rdotype5", "Central|1|2|-|3;สาขา Siam|-|-|1|1")]
    public async Task AnswersAreCountedWithATotalRow(string type, string counts)
    {
        var html = await Report("Radio3", type, "-1", "year3=2024");
        // Each case's body rows sum to the same Total row, 1|2|1|4.
        Assert.Equal((CountsHeader + ";" + counts + ";Total|1|2|1|4").Split(';'), Rows(html, "gvOthers"));
        Assert.Matches("style=\"font-weight:bold;\">\\s*<td align=\"left\">Total</td>", html);
        Assert.Contains("UnswitchGrid();Showrpt();", html);
    }

    [Fact]
    public async Task OneShopNarrowsTheReport()
    {
        Assert.Equal(new[] { BillsHeader, "สาขา Siam|AB032024/000046|01-03-2024|Unsatisfied" },
            Rows(await Report("Radio2", "Rdotype1", "2", "year2=2024 month2=3"), "gvData"));
        // For shop 1 the Total row prints 0 for Unsatisfied, while body cells with no answers
        // print "-".
        Assert.Equal(new[] { CountsHeader, "Central|1|2|-|3", "Total|1|2|0|3" },
            Rows(await Report("Radio3", "Rdotype5", "1", "year3=2024"), "gvOthers"));
    }

    [Fact]
    public async Task APeriodWithoutBillsIsNotFoundAndHidesTheReport()
    {
        var html = await Report("Radio1", "Rdotype1", "-1", "year1=2023 month1=1 day1=1");
        // The "Not found." message is expected both in the status label and in red under the
        // header.
        Assert.Contains("<span id=\"lblText\">status : day-Month-year : Sunday, January 1, 2023  Not found. </span>", html);
        Assert.Contains("January 1, 2023<div><span style=\"color:Red;font-weight:bold\">Not found. </span>", html);
        Assert.Contains("UnShowrpt();", html);
        Assert.Empty(Rows(html, "gvData"));
    }

    [Fact]
    public async Task ADateThatIsNotANumberListsNothing()
    {
        // With a year that is not a number, no 2024 receipt may appear anywhere in the page.
        var html = await Report("Radio1", "Rdotype1", "-1", "year1=abc month1=3 day1=1");
        Assert.Empty(Rows(html, "gvData"));
        Assert.DoesNotContain("AB032024", html);
    }

    [Theory]
    [InlineData("Radio2", "Rdotype1", "year2=2024 month2=3", "lbntExport", "สาขา Siam|AB032024/000046|01-03-2024|Unsatisfied")]
    [InlineData("Radio3", "Rdotype5", "year3=2024", "lbntExportother", "สาขา Siam|-|-|1|1")]
    public async Task ExportSendsTheGridAsExcel(string period, string type, string dates, string button, string row)
    {
        var html = await Report(period, type, "-1", dates);
        // __EVENTTARGET names the export link as the postback source. Period, type and shop are
        // posted again with the values the report used.
        var response = await Post(html, new Dictionary<string, string> { ["__EVENTTARGET"] = button, ["period"] = period, ["type"] = type, ["DdlProductLevel"] = "-1" });
        Assert.Equal("application/vnd.ms-excel", response.Content.Headers.ContentType.MediaType);
        Assert.Equal("utf-8", response.Content.Headers.ContentType.CharSet);
        Assert.Equal("filename=SatisfiedCustomer.xls", response.Content.Headers.GetValues("Content-Disposition").Single());
        var file = await response.Content.ReadAsStringAsync();
        // The export body holds the grid without the page's form.
        Assert.DoesNotContain("<form", file);
        Assert.Contains(row, Rows(file, button == "lbntExport" ? "gvData" : "gvOthers"));
    }

    [Fact]
    public async Task PostedDatesAreKept()
    {
        var html = await Report("Radio2", "Rdotype1", "-1", "year2=2024 month2=3 day4s=15 day1=x");
        // The expected year index shifts with the current year: in 2026, year2=2024 gives 8 + 2024
        // - 2026 = 6. month2=3 gives index 2, while day4s=15 gives index 15.
        Assert.Contains($"byID('year2').selectedIndex = {8 + 2024 - DateTime.Now.Year}; byID('month2').selectedIndex = 2; byID('day4s').selectedIndex = 15;", html);
        // The non-numeric day1=x must produce no restore statement for day1.
        Assert.DoesNotContain("byID('day1')", html);
    }

    [Fact]
    public async Task ShowbillShowsTheBillOfItsThreeKeys()
    {
        var bill = Rows(await client.GetStringAsync(Bill + "?TransactionID=46&ComputerID=1&ShopID=2"), "dvBill");
        Assert.Contains("productlevelname|สาขา Siam", bill);
        Assert.Contains("Description|Paid", bill);
        Assert.Contains("ReceiptID|46", bill);
        // The same transaction with ShopID=1 matches no row, and the page then shows "Not found.".
        Assert.Contains("Not found.", await client.GetStringAsync(Bill + "?TransactionID=46&ComputerID=1&ShopID=1"));
    }
}
