using System.Web.UI;

// The scripts and images that DateTimePicker asks WebResource.axd for.
[assembly: WebResource("Toolkit.Web.UI.Resources.Toolkit.js", "text/javascript")]
[assembly: WebResource("Toolkit.Web.UI.WebControls.DateTimePickerResources.DateTimePicker.js", "text/javascript")]
[assembly: WebResource("Toolkit.Web.UI.WebControls.DateTimePickerResources.DateTimePickerSelect.gif", "image/gif")]
[assembly: WebResource("Toolkit.Web.UI.WebControls.DateTimePickerResources.DateTimePickerClear.gif", "image/gif")]
