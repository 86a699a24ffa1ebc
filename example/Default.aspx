<%@ Page Language="C#" %>
<%@ Import Namespace="System.Linq" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        DatePicker.MinimumDate = DateTime.Today.AddMonths(-1);
        DatePicker.MaximumDate = DateTime.Today.AddMonths(1);

        if (IsPostBack)
            Values.Text = String.Join("; ", new[] { DatePicker, DateAndTimePicker, TimePicker }.Select(picker =>
                picker.ID + ": " + (picker.DateTime == DateTime.MinValue ? "no value" : picker.DateTime.ToString("yyyy-MM-dd HH:mm:ss"))));
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Toolkit DateTimePicker example</title>
</head>
<body>
    <form runat="server">
        <p>Date (within a month of today): <tk:DateTimePicker ID="DatePicker" runat="server" ShowClearButton="true" /></p>
        <p>Date and time: <tk:DateTimePicker ID="DateAndTimePicker" runat="server" ShowTimePicker="true" UseImageButtons="true" ShowClearButton="true" /></p>
        <p>Time: <tk:DateTimePicker ID="TimePicker" runat="server" ShowDatePicker="false" ShowTimePicker="true" /></p>
        <p><asp:Button ID="Submit" runat="server" Text="Submit" /></p>
        <p id="values"><asp:Literal ID="Values" runat="server" /></p>
    </form>
</body>
</html>
