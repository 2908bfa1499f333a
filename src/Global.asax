<%@ Application Language="C#" %>
<script runat="server">
    // The report reads its texts in the session's language; a new session gets the default, 2.
    void Session_Start(object sender, EventArgs e)
    {
        Session["LangID"] = "2";
    }
</script>
