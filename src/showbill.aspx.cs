using System;
using System.Data;
using MySql.Data.MySqlClient;
using POSMySQL.POSControl;

/// <summary>
/// The bill behind a receipt link of the customer-service report: the one ordertransaction row
/// that its three keys select, with its shop's name and its status's description.
/// </summary>
public partial class ShowBill : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable dt = new DataTable();
        using (MySqlConnection objConn = new CDBUtil().EstablishConnection())
        {
            MySqlCommand cmd = new MySqlCommand("select productlevelname, Description, t1.* \r\n" +
                " from ordertransaction t1 \r\n" +
                " left join productlevel t2 on t1.ShopID = t2.ProductLevelID \r\n" +
                " left join ordertransactionstatus t4 on t1.TransactionStatusID = t4.TransactionStatusID \r\n" +
                " where t1.TransactionID = @TransactionID and t1.ComputerID = @ComputerID and t1.ShopID = @ShopID", objConn);
            cmd.Parameters.AddWithValue("@TransactionID", Request.QueryString["TransactionID"]);
            cmd.Parameters.AddWithValue("@ComputerID", Request.QueryString["ComputerID"]);
            cmd.Parameters.AddWithValue("@ShopID", Request.QueryString["ShopID"]);
            new MySqlDataAdapter(cmd).Fill(dt);
        }
        dvBill.DataSource = dt;
        dvBill.DataBind();
    }
}
