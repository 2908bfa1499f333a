/*
 * Builds a customer satisfaction report from MySQL rows of ordertransaction with status 2, for a
 * chosen day, month, year or date range and an optional shop. Each request sets the culture, opens
 * a shared connection, loads the labels and turns the posted date fields into script that restores
 * the dropdowns; OnUnload closes the connection. bntReport_Click turns the chosen period into a
 * SQL filter fragment and passes it to getDataTogrid. That method either lists receipts in gvData
 * or builds a table of counts per satisfaction code in gvOthers, using ManagementDtForGrid and
 * setDataLastRow. Startup scripts registered under separate keys show or hide the report and
 * switch between the two grids, and either grid can be written out as Excel-typed HTML.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;
using System.Data.SqlClient;
using System.Text;
using System.IO;
using pRoMiSeLanguage;
using System.Collections.Generic;
using System.Threading;

public partial class ReportCustomerservice : System.Web.UI.Page
{
    /// <summary>
    /// Startup script chosen by bntReport_Click: Showrpt(); when rows were found, UnShowrpt();
    /// otherwise.
    /// </summary>
    public string script = "";
    /// <summary>
    /// Built up by IntsetDate on every request from the posted date fields, with one selectedIndex
    /// assignment per numeric field.
    /// </summary>
    public string scriptSetDate = "";
    /// <summary>
    /// Set by getDataTogrid to switchGrid(); for the receipt list and to UnswitchGrid(); for every
    /// count table.
    /// </summary>
    public string scriptSwitch = "";
    /// <summary>
    /// Replaced in Page_Load by the connection from objDB and closed in OnUnload.
    /// </summary>
    private MySqlConnection objConn = new MySqlConnection();
    private CDBUtil objDB = new CDBUtil();
    public List<Language_Data> ListLang = new List<Language_Data>();
    /// <summary>
    /// Default only; Language overwrites it from Session["LangID"] on every request.
    /// </summary>
    public string LangID = "2";

    protected void Page_Load(object sender, EventArgs e)
    {
        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

        // Runs on every request, postbacks included; the handlers and getDataTogrid all share this
        // connection.
        objConn = objDB.EstablishConnection();
        Language();
        // Runs before the IsPostBack check so the posted date choices are restored after every
        // postback, not only the first.
        IntsetDate();
        if (!IsPostBack)
        {
            // Binding the shop list only on first load keeps the user's shop selection across
            // postbacks.
            setDdlProductLevel();

            // Defaults are the daily period and the Rdotype2 report type, which getDataTogrid
            // handles the same way as Rdotype1.
            Radio1.Checked = true;
            Rdotype2.Checked = true;
        }
    }
    /// <summary>
    /// Builds the SQL filter whereSql and the label headerText from the checked period radio, runs
    /// the query, then picks the show or hide script by whether any row came back. If no period
    /// radio is checked, whereSql stays empty and only the shop filter applies.
    /// </summary>
    protected void bntReport_Click(object sender, EventArgs e)
    {
        string dateStart = "";
        string dateEnd = "";
        string whereSql = "";
        string headerText = "";


        if (Radio1.Checked == true) // Daliy
        {
            // Zero-pads each part into yyyy-MM-dd text, so month 3 and day 5 give ...-03-05, which
            // matches the Date_format pattern it is compared with in SQL.
            dateStart = String.Format("{0:0000}", Convert.ToInt16(Request.Form[@"year1"])) + '-' + String.Format("{0:00}", Convert.ToInt16(Request.Form[@"month1"])) + '-' + String.Format("{0:00}", Convert.ToInt16(Request.Form[@"day1"]));
            // Every fragment starts with and because it is appended after an existing condition in
            // each query of getDataTogrid.
            whereSql = " and Date_format(saledate,'%Y-%m-%d')= '" + dateStart + "'";
            headerText = "day-Month-year : " + (DateTime.Parse(dateStart, new System.Globalization.CultureInfo("en-GB"))).ToLongDateString();

        }
        else if (Radio2.Checked == true) // Month
        {
            // Holds only the year and month, so the comparison uses the yyyy-MM form of saledate.
            dateStart = String.Format("{0:0000}", Convert.ToInt16(Request.Form[@"year2"])) + '-' + String.Format("{0:00}", Convert.ToInt16(Request.Form[@"month2"]));
            whereSql = "and Date_format(saledate,'%Y-%m') = '" + dateStart + "'";

            // The header shows the month's name and the year.
            headerText = "Month-year : " + (DateTime.Parse(dateStart, new System.Globalization.CultureInfo("en-GB"))).ToString("MMMM yyyy");
        }
        else if (Radio3.Checked == true) // year
        {
            dateStart = String.Format("{0:0000}", Convert.ToInt16(Request.Form[@"year3"]));
            whereSql = " and Date_format(saledate,'%Y') = '" + dateStart + "'";
            // Parses 01-01-year as en-GB, then takes the default ToString under the en-US culture
            // set in Page_Load, which gives text like 1/1/YYYY 12:00:00 AM. Characters 4 to 7 of
            // that text are the four-digit year, because January first has a single-digit day and
            // month.
            headerText = "year : " + (DateTime.Parse("01-01-" + Request.Form[@"year3"],
            new System.Globalization.CultureInfo("en-GB"))).ToString().Substring(4, 4);

        }
        else if (Radio4.Checked == true) // Range 
        {
            // Start of the range; both ends are inclusive, because SQL between includes its
            // bounds.
            dateStart = String.Format("{0:0000}", Convert.ToInt16(Request.Form[@"year4s"])) + '-' + String.Format("{0:00}", Convert.ToInt16(Request.Form[@"month4s"])) + '-' + String.Format("{0:00}", Convert.ToInt16(Request.Form[@"day4s"]));
            headerText = "between : " + DateTime.Parse(dateStart, new System.Globalization.CultureInfo("en-GB")).ToLongDateString();

            dateEnd = String.Format("{0:0000}", Convert.ToInt16(Request.Form[@"year4e"])) + '-' + String.Format("{0:00}", Convert.ToInt16(Request.Form[@"month4e"]))
                + '-' + String.Format("{0:00}", Convert.ToInt16(Request.Form[@"day4e"]));

            // between compares formatted text, which sorts in date order because every part is
            // zero-padded to a fixed width.
            whereSql = " and  Date_format(saledate,'%Y-%m-%d') between '" + dateStart + "' and '" + dateEnd + "'";

            // setup or set header
            headerText = headerText + " to  " + DateTime.Parse(dateEnd, new System.Globalization.CultureInfo("en-GB")).ToLongDateString();
        }
        // -1 is the value setDdlProductLevel gives the all-shops entry; any other value adds a
        // shop filter.
        if (DdlProductLevel.SelectedItem.Value != "-1")
        {

            whereSql += " \r\n and productlevelid = '" + MySqlHelper.EscapeString(DdlProductLevel.SelectedItem.Value) + "'  \r\n";
        }
        // getDataTogrid also binds the grid and registers the grid switch script; the table it
        // returns is used here only for its row count.
        DataTable DataTable = getDataTogrid(whereSql);

        lblHeadder.Font.Bold = true;


        // For count tables the returned table includes the Total row from setDataLastRow. That row
        // is added only when the query returned rows, so an empty result still reaches the else
        // branch.
        if (DataTable.Rows.Count > 0)
        {
            script = "Showrpt();";
            lblHeadder.Text = headerText;
            lblText.Text = "";
        }
        else
        {
            script = "UnShowrpt();";
            lblHeadder.Text = headerText + "<div><span style=\"color:Red;font-weight:bold\">Not found. </span>  </div>";
            lblText.Text = "status : " + headerText + "  Not found. ";

        }
        ScriptManager.RegisterStartupScript(this, this.GetType(), "script_show", script, true);
    }
    /// <summary>
    /// Chooses one of three query shapes from the report type and period radios, runs it, reshapes
    /// the rows for the matching grid and binds them. Rdotype1 or Rdotype2 with a non-year period
    /// lists receipts in gvData, while Rdotype1 or Rdotype2 with the year period counts per month.
    /// Rdotype3, Rdotype4 and Rdotype5 count per weekday, hour and shop. Count tables need two
    /// queries: fristRow gives one HeadRow per group, and shopsql gives one count per group and
    /// tableid.
    /// </summary>
    private DataTable getDataTogrid(string whereSql)
    {
        string shopsql = "";
        string fristRow = "";
        bool setgrid = false;
        DataTable dtRow = new DataTable();
        if ((Rdotype1.Checked == true) || (Rdotype2.Checked == true))  // Daliy , Months
        {
            if (!Radio3.Checked)
            {
                // Here whereSql follows the ON clause of the last join, so the date and shop
                // conditions become part of that inner join's condition and still drop rows that
                // fail them. gvData_RowDataBound reads TransactionID, computerid and shopid by
                // position, at 9 to 11, so the column order of this select must stay.
                shopsql = " select productlevelname ,t3.documenttypeheader ,t1.TransactionStatusID ,Description \r\n" +
                               " , t1.receiptyear ,t1.receiptmonth,t1.receiptid,date_format(saledate,'%d-%m-%Y') saledate  \r\n" +
                               " ,case tableID when '2' then 'Unsatisfied' when '1' then  'Satisfied' else '-' end likeCustomer \r\n" +
                               " , t1.TransactionID, t1.computerid,t1.shopid  \r\n" +
                               " from ordertransaction t1 \r\n" +
                               " left join productlevel t2 on t1.shopid = t2.productlevelid \r\n" +
                               " inner join documenttype t3 on t1.doctype = t3.documenttypeid  \r\n" +
                               " and t3.shopid=0 and t3.langid=1 and t1.CloseComputerID = t3.computerid  \r\n" +
                               " and t1.TransactionStatusID=2 \r\n" +
                               " inner join ordertransactionstatus t4 on t1.TransactionStatusID = t4.TransactionStatusID \r\n" + whereSql +
                               " order by productlevelname,t1.transactionid ";
                scriptSwitch = "switchGrid();";
            }
            else if (Radio3.Checked)
            {
                // setup for sale type 

                shopsql += " select   Date_format(saledate,'%M')  saledate  \r\n" +
                " ,tableid,case tableID \r\n" +
                " when '0' then count(tableid) \r\n" +
                " when '1' then count(tableid)   \r\n" +
                " when '2' then count(tableid) else 0 end totservice \r\n" +
                " from ordertransaction t1    \r\n" +
                " left join productlevel t2 on t1.ShopID = t2.ProductLevelID  \r\n" +
                " where  t1.TransactionStatusID=2 and tableID in (0,1,2 ) and t1.deleted = 0  \r\n" + whereSql +
                " group by date_format(saledate,'%m'),tableid \r\n" +
                " order by date_format(saledate,'%m'),tableid ";

                // setgrid makes the head row query run. The query above groups by month number so
                // months come out in calendar order. Every case branch returns count(tableid), so
                // totservice is the row count for that month and tableid.
                setgrid = true;
                // ------------------------------------

                fristRow = " select   date_format(saledate,'%M')  HeadRow  \r\n" +
                " from ordertransaction t1   \r\n" +
                " left join productlevel t2 on t1.ShopID = t2.ProductLevelID  \r\n" +
                " where  t1.TransactionStatusID=2 and tableID in (0,1,2 ) and t1.deleted = 0   \r\n" + whereSql +
                " group by date_format(saledate,'%m') \r\n" +
                " order by date_format(saledate,'%m') ";

                scriptSwitch = "UnswitchGrid();";
            }
        }
        else if (Rdotype2.Checked == false) // week , day ,hour , shop 
        {
            // Reached only when both Rdotype1 and Rdotype2 are unchecked, so the Rdotype2 test is
            // always true here.
            setgrid = true;
            string firstQuery = "";
            string groupBy = "";
            string secondQuery = "";

            if (Rdotype3.Checked)
            {
                // Groups and orders by the weekday number 0 to 6 from %w but labels each row with
                // the weekday name from %W, so each label matches one group and the days sort from
                // Sunday.
                firstQuery = " Date_format(saledate,'%W') ";
                groupBy = " group by Date_format(saledate,'%w') ,tableid  \r\n" +
                  " order by Date_format(saledate,'%w'),tableid ";
                secondQuery = " group by Date_format(saledate,'%w')   \r\n" +
                  " order by Date_format(saledate,'%w') ";
            }
            else if (Rdotype4.Checked)
            {
                // Uses the two-digit hour of PaidTime rather than saledate; setRowFristTime later
                // turns each hour into a range.
                firstQuery = " date_format(PaidTime,'%H') ";
                groupBy = " group by date_format(PaidTime,'%H') ,tableid  \r\n" +
                   " order by date_format(PaidTime,'%H'),tableid ";
                secondQuery = " group by date_format(PaidTime,'%H') \r\n" +
                " order by date_format(PaidTime,'%H') ";
            }
            else if (Rdotype5.Checked)
            {
                // Counts are grouped by ShopID, while head rows are grouped by productlevelname;
                // ManagementDtForGrid matches the two by the name text.
                firstQuery = " productlevelname ";
                groupBy = " group by ShopID ,tableid  \r\n" +
                   " order by ShopID ,tableid ";
                secondQuery = " group by productlevelname  \r\n" +
                " order by productlevelname  ";
            }

            // Both queries share the same select expression, so the saledate alias here and
            // HeadRow in fristRow hold identical text for matching.
            shopsql += " select   " + firstQuery + "   saledate  \r\n" +
            " ,tableid,case tableID \r\n" +
            " when '0' then count(tableid) \r\n" +
            " when '1' then count(tableid)   \r\n" +
            " when '2' then count(tableid) else 0 end totservice \r\n" +
            " from ordertransaction t1    \r\n" +
            " left join productlevel t2 on t1.ShopID = t2.ProductLevelID  \r\n" +
            " where  t1.TransactionStatusID=2 and tableID in (0,1,2 ) and t1.deleted = 0  \r\n" + whereSql +
            " " + groupBy + " \r\n";

            fristRow = " select   " + firstQuery + "   HeadRow  \r\n" +
            " from ordertransaction t1   \r\n" +
            " left join productlevel t2 on t1.ShopID = t2.ProductLevelID  \r\n" +
            " where  t1.TransactionStatusID=2 and tableID in (0,1,2 ) and t1.deleted = 0   \r\n" + whereSql +
            " " + secondQuery + " \r\n";

            scriptSwitch = "UnswitchGrid();";
        }
        // ---------

        if (setgrid)
        {
            // For the receipt list dtRow stays an empty table with no columns, and nothing reads
            // it.
            dtRow = objDB.List(fristRow, objConn);
        }
        DataTable dt = objDB.List(shopsql, objConn);

        if (dt.Rows.Count > 0)
        {

            if ((Rdotype1.Checked == true) || (Rdotype2.Checked == true))  // Daliy , Months
            {
                if (!Radio3.Checked)
                {
                    dt = setReceiptCode(dt);// seting new option 
                    gvData.DataSource = dt;
                    gvData.DataBind();
                }
                else
                {
                    // setup for sale type 
                    dt = ManagementDtForGrid(dt, dtRow);
                    // The Total row is added after the pivot so that it sums the pivoted columns.
                    dt = setDataLastRow(dt);

                    gvOthers.DataSource = dt;
                    gvOthers.DataBind();
                }

            }
            else
            {
                dt = ManagementDtForGrid(dt, dtRow);
                dt = setDataLastRow(dt);
                gvOthers.DataSource = dt;
                gvOthers.DataBind();
            }

        }
        // Has a key of its own, so it runs beside the date and show/hide scripts.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "script_switch", scriptSwitch, true);
        return dt;
    }

    #region type 
    /// <summary>
    /// Pivots the per-group counts into the head row table. It adds four columns after HeadRow,
    /// then for each head row scans every count row with the same label. It places the counts for
    /// tableid 0, 1 and 2 in columns 1, 2 and 3 and their sum in column 4. Example: head row Monday
    /// with 4 for tableid 1 and 2 for tableid 2 ends with -, 4 and 2 after setDataLastRow fills the
    /// empty cell, and a total of 6.
    /// </summary>
    private DataTable ManagementDtForGrid(DataTable dt, DataTable dtRowfrist)
    {
        int itemTotal = 0;

        // Column positions matter: the numeric indexes below and in both gvOthers handlers assume
        // HeadRow is column 0 and these four follow in this order.
        dtRowfrist.Columns.Add("don't press");
        dtRowfrist.Columns.Add("Satisfied");
        dtRowfrist.Columns.Add("Unsatisfied");
        dtRowfrist.Columns.Add("Total");


        if (dt.Rows.Count > 0)
        {
            for (int rowsFristRow = 0; rowsFristRow < dtRowfrist.Rows.Count; rowsFristRow++)
            {
                itemTotal = 0;
                for (int rowsDataTable = 0; rowsDataTable < dt.Rows.Count; rowsDataTable++)
                {
                    if (dtRowfrist.Rows[rowsFristRow]["HeadRow"].ToString().Equals(dt.Rows[rowsDataTable]["saledate"].ToString()))
                    {
                        if (dt.Rows[rowsDataTable]["tableid"].ToString().Equals("0"))
                        {
                            // 0 don't pres
                            dtRowfrist.Rows[rowsFristRow][1] = dt.Rows[rowsDataTable]["totservice"];
                        }
                        else if (dt.Rows[rowsDataTable]["tableid"].ToString().Equals("1"))
                        {
                            // 1 satisfied 
                            dtRowfrist.Rows[rowsFristRow][2] = dt.Rows[rowsDataTable]["totservice"];
                        }
                        else if (dt.Rows[rowsDataTable]["tableid"].ToString().Equals("2"))
                        {
                            // 2 unsatisfied 
                            dtRowfrist.Rows[rowsFristRow][3] = dt.Rows[rowsDataTable]["totservice"];
                        }
                        itemTotal = itemTotal + Convert.ToInt32(dt.Rows[rowsDataTable]["totservice"]);
                    }
                }
                // The total is stored as formatted text, for example 1234 as 1,234, and
                // setDataLastRow parses it back.
                dtRowfrist.Rows[rowsFristRow][4] = string.Format("{0:#,##0}", itemTotal);
            }
        }

        // Runs after the counts are matched, because the matching compares the raw hour text that
        // setRowFristTime replaces.
        if (Rdotype4.Checked)
        {
            dtRowfrist = setRowFristTime(dtRowfrist);
        }

        return dtRowfrist;
    }
    /// <summary>
    /// Appends a Total row and fills it column by column from column 1, summing every non-empty
    /// cell and writing - into empty ones. The new row is added before the loop, so it is visited
    /// too: its cells are still empty, get -, and are then overwritten by the column sum.
    /// </summary>
    private DataTable setDataLastRow(DataTable dtShows)
    {
        DataRow r = dtShows.NewRow();
        dtShows.Rows.Add(r);
        dtShows.Rows[dtShows.Rows.Count - 1][0] = "Total";

        double cal = 0;
        for (int colsRow = 1; colsRow < dtShows.Columns.Count; colsRow++)
        {
            for (int rowsItem = 0; rowsItem < dtShows.Rows.Count; rowsItem++)
            {
                if (!dtShows.Rows[rowsItem][colsRow].ToString().Equals(""))
                {
                    cal = cal + Convert.ToDouble(dtShows.Rows[rowsItem][colsRow]);
                }
                else
                {
                    dtShows.Rows[rowsItem][colsRow] = "-";
                }
            }
            dtShows.Rows[dtShows.Rows.Count - 1][colsRow] = string.Format("{0:#,##0}", cal);
            cal = 0;

        }

        return dtShows;
    }
    /// <summary>
    /// Rewrites each two-digit hour label as a one-hour range, for example 09 as 9 - 10 and 23 as
    /// 23 - 24.
    /// </summary>
    private DataTable setRowFristTime(DataTable dt)
    {
        for (int rows = 0; rows != dt.Rows.Count; rows++)
        {
            dt.Rows[rows]["HeadRow"] = Convert.ToInt16(dt.Rows[rows]["HeadRow"].ToString())
            + " - " + (Convert.ToInt16(dt.Rows[rows]["HeadRow"].ToString()) + 1);
        }
        return dt;
    }
    /// <summary>
    /// Filter doc type to new type ? VT/(void) ?  
    /// </summary>
    /// <param name="dt"> dt </param>
    /// <returns> DataTable </returns>
    #endregion
    #region Filter
    private DataTable setReceiptCode(DataTable dt)
    {
        // Replaces documenttypeheader in each row with a receipt code: the header, the two-digit
        // month, the four-digit year, a slash and the six-digit receipt id. So header X, month 3
        // and id 42 give X03, the year, then /000042. Rows with status 8 or 5 also get (void),
        // which gvData_RowDataBound checks to colour the link red.
        string receiptCode = "";
        for (int rows = 0; rows < dt.Rows.Count; rows++)
        {
            receiptCode = dt.Rows[rows]["documenttypeheader"].ToString() +
                string.Format("{0:00}", dt.Rows[rows]["receiptmonth"])
                + string.Format("{0:0000}", dt.Rows[rows]["receiptyear"]) + "/" +
                string.Format("{0:000000}", dt.Rows[rows]["receiptid"]);

            if (dt.Rows[rows]["TransactionStatusID"].ToString().Equals("8") || dt.Rows[rows]["TransactionStatusID"].ToString().Equals("5"))
            {
                // 8
                dt.Rows[rows]["documenttypeheader"] = receiptCode + "(void)";
            }
            else
            {
                dt.Rows[rows]["documenttypeheader"] = receiptCode;
            }
        }

        return dt;
    }
    #endregion
    /// <summary>
    /// when response , Show set date,
    /// </summary>
    private void IntsetDate()
    {
        // Each posted date dropdown that holds a number is saved in Session and turned into a
        // script line that restores its selectedIndex after the page reloads. Years go through
        // calSetDate, months use the value minus one so month 1 is index 0, and days use the value
        // itself. Fields missing from the request fail IsNumber, because ToString on null throws
        // inside its try, and are skipped.
        if (IsNumber(Request.Form[@"year1"]))
        {
            Session["year1"] = ConvertNumber(Request.Form[@"year1"]);
            scriptSetDate = scriptSetDate + "byID('year1').selectedIndex = " + calSetDate(ConvertNumber(Session["year1"])) + " ; ";

        }
        if (IsNumber(Request.Form[@"month1"]))
        {
            Session["month1"] = ConvertNumber(Request.Form[@"month1"]);
            scriptSetDate = scriptSetDate + "byID('month1').selectedIndex = " + (
                ConvertNumber(Session["month1"]) - 1) + "; ";

        }
        if (IsNumber(Request.Form[@"day1"]))
        {
            Session["day1"] = ConvertNumber(Request.Form[@"day1"]);
            scriptSetDate = scriptSetDate + "byID('day1').selectedIndex = " + (ConvertNumber(Session["day1"])) + "; ";

        }

        if (IsNumber(Request.Form[@"year2"]))
        {
            Session["year2"] = ConvertNumber(Request.Form[@"year2"]);
            scriptSetDate = scriptSetDate + "byID('year2').selectedIndex = " + calSetDate(ConvertNumber(Session["year2"])) + "; ";

        }
        if (IsNumber(Request.Form[@"month2"]))
        {
            Session["month2"] = ConvertNumber(Request.Form[@"month2"]);
            scriptSetDate = scriptSetDate + "byID('month2').selectedIndex = " + (ConvertNumber(Session["month2"]) - 1) + "; ";

        }

        if (IsNumber(Request.Form[@"year3"]))
        {
            Session["year3"] = ConvertNumber(Request.Form[@"year3"]);
            scriptSetDate = scriptSetDate + "byID('year3').selectedIndex = " + calSetDate(ConvertNumber(Session["year3"])) + "; ";

        }

        if (IsNumber(Request.Form[@"year4s"]))
        {
            Session["year4s"] = ConvertNumber(Request.Form[@"year4s"]);
            scriptSetDate = scriptSetDate + "byID('year4s').selectedIndex = " + calSetDate(ConvertNumber(Session["year4s"])) + " ; ";

        }
        if (IsNumber(Request.Form[@"month4s"]))
        {
            Session["month4s"] = ConvertNumber(Request.Form[@"month4s"]);
            scriptSetDate = scriptSetDate + "byID('month4s').selectedIndex = " + (ConvertNumber(Session["month4s"]) - 1) + "; ";

        }

        if (IsNumber(Request.Form[@"day4s"]))
        {
            Session["day4s"] = ConvertNumber(Request.Form[@"day4s"]);
            scriptSetDate = scriptSetDate + "byID('day4s').selectedIndex = " + (ConvertNumber(Session["day4s"])) + "; ";

        }

        if (IsNumber(Request.Form[@"year4e"]))
        {
            Session["year4e"] = ConvertNumber(Request.Form[@"year4e"]);

            scriptSetDate = scriptSetDate + "byID('year4e').selectedIndex = " + calSetDate(ConvertNumber(Session["year4e"])) + " ; ";

        }

        if (IsNumber(Request.Form[@"month4e"]))
        {
            Session["month4e"] = ConvertNumber(Request.Form[@"month4e"]);
            scriptSetDate = scriptSetDate + "byID('month4e').selectedIndex = " + (ConvertNumber(Session["month4e"]) - 1) + "; ";

        }

        if (IsNumber(Request.Form[@"day4e"]))
        {
            Session["day4e"] = ConvertNumber(Request.Form[@"day4e"]);
            scriptSetDate = scriptSetDate + "byID('day4e').selectedIndex = " + (ConvertNumber(Session["day4e"])) + "; ";
        }

        ScriptManager.RegisterStartupScript(this, this.GetType(), "script_ref_name", scriptSetDate, true);
    }
    /// <summary>
    /// Maps a year to a dropdown index relative to the current year: the index is 8 plus the
    /// difference. The current year gives 8, a year two earlier gives 6, and a year more than 8
    /// before now gives a negative index.
    /// </summary>
    private int calSetDate(int date)
    {
        int startSetDate = DateTime.Now.Year;
        int selectedSetDate = 8 + (date - startSetDate); // setNow + (set - getnow);// if set more than now
        return selectedSetDate;
    }
    #region convert
    /// <summary>
    /// Accepts any value whose text fits a 16-bit integer, -32768 to 32767; non-numeric text,
    /// overflow and null all return false because every exception is caught.
    /// </summary>
    public bool IsNumber(Object TestValue)
    {
        try
        {
            Convert.ToInt16(TestValue.ToString());
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }
    /// <summary>
    /// Parses the same way as IsNumber but yields 0 on any failure, so callers that check IsNumber
    /// first never get that 0 from bad input.
    /// </summary>
    public int ConvertNumber(Object TestValue)
    {
        try
        {
            return Convert.ToInt16(TestValue.ToString());
        }
        catch (Exception)
        {
            return 0;
        }

    }
    #endregion
    /// <summary>
    /// Formats each receipt row. Column 1 becomes a link that calls showbill with the row's
    /// TransactionID, computerid and shopid, and void receipts are shown in red.
    /// </summary>
    protected void gvData_RowDataBound(Object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {

            e.Row.Cells[0].HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Center;
            e.Row.Cells[1].HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
            e.Row.Attributes["onmouseover"] = "this.style.background = '#CCCCCC';";
            e.Row.Attributes["onmouseout"] = "this.style.background = '#FFFFFF';";

            string param_link = "";


            // Reads the last six characters of the receipt text; the receipt code built in
            // setReceiptCode is always longer than that.
            if (!((e.Row.Cells[1].Text).Substring(e.Row.Cells[1].Text.Length - 6, 6)).Equals("(void)"))
            {
                // The three values are joined with ',' so that, inside the outer quotes, they form
                // three quoted arguments, for example showbill('7','1','3').
                param_link = ((DataRowView)e.Row.DataItem)[9] + "','" + ((DataRowView)e.Row.DataItem)[10] + "','" + ((DataRowView)e.Row.DataItem)[11];

                e.Row.Cells[1].Text = " <a href=\"javascript:showbill('" + param_link + "')\">" +
                                          // >>>> receiptcode >>

                                          ((DataRowView)e.Row.DataItem)[1].ToString() + "</a>";

            }
            else
            {
                param_link = ((DataRowView)e.Row.DataItem)[9] + "','" + ((DataRowView)e.Row.DataItem)[10] + "','" + ((DataRowView)e.Row.DataItem)[11];
                e.Row.Cells[1].Text = " <a href=\"javascript:showbill('" + param_link + "')\">" +
                              // >>>> receiptcode >>
                              "<span style=\"color:Red\">" + ((DataRowView)e.Row.DataItem)[1].ToString() + "</span></a>";


            }

        }
    }
    /// <summary>
    /// Lists rows marked as shops that are not master shops and not deleted, then inserts an
    /// all-shops entry with value -1 at index 0 for bntReport_Click to recognise.
    /// </summary>
    private void setDdlProductLevel()
    {
        string sqlDdlProductLevel = "select * from productlevel " +
        "where " +
        "IsShop = 1 and " +
        "MasterShop = 0 and  " +
        "Deleted =0 " +
        "order by ProductLevelID";
        DataTable dt = objDB.List(sqlDdlProductLevel, objConn);

        DdlProductLevel.DataSource = dt;
        DdlProductLevel.DataTextField = "productlevelname";
        DdlProductLevel.DataValueField = "productlevelid";
        DdlProductLevel.DataBind();
        DdlProductLevel.Items.Insert(0, "-- All Shops  --");
        DdlProductLevel.Items[0].Value = "-1";

    }
    /// <summary>
    /// Aligns the count columns to the right, colours them by satisfaction code and makes the Total
    /// row bold.
    /// </summary>
    protected void gvOthers_RowDataBound(Object sender, System.Web.UI.WebControls.GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            e.Row.Cells[0].HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Left;
            e.Row.Cells[1].HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            e.Row.Cells[2].HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            e.Row.Cells[3].HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;
            e.Row.Cells[4].HorizontalAlign = System.Web.UI.WebControls.HorizontalAlign.Right;

            e.Row.Attributes["onmouseover"] = "this.style.background = '#CCCCCC';";
            e.Row.Attributes["onmouseout"] = "this.style.background = '#FFFFFF';";

            // Only cells 1 to 4 are wrapped in spans, so the Total check below still reads the
            // plain text of cell 0.
            e.Row.Cells[4].Text = "<span style=\"font-weight:bold;\">" + e.Row.Cells[4].Text + "</span>";
            e.Row.Cells[3].Text = "<span style=\"font-weight:bold;color:red;\">" + e.Row.Cells[3].Text + "</span>";
            e.Row.Cells[2].Text = "<span style=\"font-weight:bold;color:green;\">" + e.Row.Cells[2].Text + "</span>";
            e.Row.Cells[1].Text = "<span style=\"font-weight:bold;color:black;\">" + e.Row.Cells[1].Text + "</span>";

            // The total row is labelled "Total" by setDataLastRow.
            if (e.Row.Cells[0].Text.Trim().Equals("Total"))
            {
                e.Row.Font.Bold = true;
            }
        }
    }
    /// <summary>
    /// Replaces the header text of the first four columns, so the DataTable column names from
    /// ManagementDtForGrid do not show; column 4 keeps its name, Total.
    /// </summary>
    protected void gvOthers_RowCreated(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.Header)
        {
            e.Row.Cells[0].Text = "Title";
            e.Row.Cells[1].Text = "Don't press";
            e.Row.Cells[2].Text = "Satisfied";
            e.Row.Cells[3].Text = "Unsatisfied";
        }
    }
    protected void lbntExport_Click(object sender, EventArgs e)
    {
        string FileName = "SatisfiedCustomer.xls";
        ExportToExcel(FileName, gvData);
    }
    /// <summary>
    /// Replaces the whole response with the grid's rendered HTML, sent with an Excel content type
    /// and a .xls file name.
    /// </summary>
    private void ExportToExcel(string strFileName, GridView dg)
    {
        Response.Clear();
        Response.Buffer = true;

        Response.AddHeader("Content-Disposition", "filename=" + strFileName);

        Response.ContentType = "application/vnd.ms-excel";
        // The header declares the charset the body is encoded in, UTF-8.
        Response.Charset = "utf-8";
        Response.ContentEncoding = System.Text.Encoding.UTF8;
        this.EnableViewState = false;
        dg.AllowPaging = false;
        System.IO.StringWriter stringWrite = new System.IO.StringWriter();
        System.Web.UI.HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

        HtmlForm frm = new HtmlForm();
        frm.Attributes["runat"] = "server";
        // Adding the grid to frm removes it from its current parent, since a control has only one
        // parent; frm itself is never added to the page.
        frm.Controls.Add(dg);

        dg.RenderControl(htmlWrite);
        Response.Write(stringWrite.ToString());
        // Response.End stops the request here, so the normal page output is not appended to the
        // file.
        Response.End();
    }
    protected void lbntExportother_Click(object sender, EventArgs e)
    {
        string FileName = "SatisfiedCustomer.xls";
        ExportToExcel(FileName, gvOthers);
    }
    /// <summary>
    /// Loads the label texts for the session's language from Resources\04.xml and assigns them by
    /// position, so indexes 0 to 6 must match the entry order of that list.
    /// </summary>
    protected void Language()
    {

        // Session must hold LangID; this line is outside the try, so a missing value is not caught
        // here.
        LangID = Session["LangID"].ToString();
        string langXMLPath = Request.PhysicalApplicationPath + "\\Resources\\04.xml";
        ListLang = pRoMiSeLanguage.pRoMiSeLanguage.ListLangInfo(30015, -1, -1, Convert.ToInt16(LangID), langXMLPath);
        // If the list is shorter than expected, labels assigned before the missing index keep the
        // new text and the rest keep their markup text, because the exception is swallowed.
        try
        {

            lbHeader.Text = ListLang[0].Lang;
            lbHeaderPage.InnerText = ListLang[0].Lang;
            lbTextDate.InnerText = ListLang[1].Lang;

            gvData.Columns[0].HeaderText = ListLang[2].Lang;
            gvData.Columns[1].HeaderText = ListLang[3].Lang;
            gvData.Columns[2].HeaderText = ListLang[4].Lang;
            gvData.Columns[3].HeaderText = ListLang[5].Lang;
            bntReport.Text = ListLang[6].Lang;

        }
        catch (Exception)
        {
        }





    }
    /// <summary>
    /// Closes the shared connection only after the page has finished, so handlers and data binding
    /// can use it for the whole request.
    /// </summary>
    protected override void OnUnload(EventArgs e)
    {
        base.OnUnload(e);
        // Close Connection.
        objConn.Close();
    }
    
}
