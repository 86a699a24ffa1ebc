/*
 * Extends TextBox into a date and time picker whose value is a DateTime kept in ViewState, with
 * DateTime.MinValue meaning no value. Text formats and parses that value with Format and the
 * control's culture. The culture is filled by the Culture setter, the Text setter or OnInit, and
 * it must be set before Text, Format or FirstDayOfWeek are read. OnPreRender registers, once per
 * page, the shared script, the culture script from JavascriptDateTimeFormat.axd, the picker script
 * and a startup call to DateTimePicker.initialise. Render wraps the text box in a span, then adds
 * a script block that writes the buttons and builds a client DateTimePicker, passing only options
 * that differ from their defaults.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Globalization;
using System.Threading;
using Toolkit;
using Toolkit.Web.UI.WebControls;

namespace Mark.Web.UI.WebControls
{
    /// <summary>
    /// Keeps its settings in ViewState so they last across postbacks; only _CultureInfo is a plain
    /// field, filled again on each request.
    /// </summary>
    public class DateTimePicker : TextBox
    {
        /// <summary>
        /// Render compares the OK, Cancel and no-value texts against these constants and leaves
        /// unchanged texts out of the client options.
        /// </summary>
        internal const string DefaultOKButtonText = "OK";
        internal const string DefaultCancelButtonText = "Cancel";
        internal const string DefaultNoCurrentValueText = "No current value";

        /// <summary>
        /// Set by the Culture setter, or from the thread's UI culture in OnInit or in the Text
        /// setter (markup sets Text before OnInit). Text, Format and FirstDayOfWeek read it.
        /// </summary>
        private CultureInfo _CultureInfo;

        /// <summary>
        /// Gets or sets the DateTime value.
        /// </summary>
        /// <value>
        /// The DateTime value.
        /// </value>
        public DateTime DateTime
        {
            // Unset ViewState reads as MinValue, which Text and Render treat as no value.
            get
            {
                var dt = ViewState["DateTime"];
                return dt == null ? DateTime.MinValue : (DateTime)dt;
            }

            set
            {
                ViewState["DateTime"] = value;
            }
        }

        #region Properties overriden from TextBox

        /// <summary>
        /// Text is derived from DateTime instead of being stored on its own: reading formats the
        /// value, and writing parses into it.
        /// </summary>
        public override string Text
        {
            get
            {
                // A control with no value shows empty text, not MinValue formatted.
                return DateTime != DateTime.MinValue ?
                    DateTime.ToString(Format, _CultureInfo)
                    : string.Empty;
            }

            set
            {
                // Markup can set Text before OnInit runs, so the culture may still be unset here.
                if (_CultureInfo == null)
                    _CultureInfo = Thread.CurrentThread.CurrentUICulture;

                DateTime dt = DateTime.MinValue;
                // The exact parse with Format comes first. On failure TryParseExact leaves dt at
                // MinValue, which triggers the looser TryParse with the same culture. Input that
                // parses to exactly MinValue is treated like a failure.
                DateTime.TryParseExact(value, Format, _CultureInfo, DateTimeStyles.AllowWhiteSpaces, out dt);

                if (dt == DateTime.MinValue)
                    DateTime.TryParse(value, _CultureInfo, DateTimeStyles.AllowWhiteSpaces, out dt);

                // Unparseable or empty input leaves no value: DateTime goes back to MinValue.
                DateTime = dt;

                // The stored text is formatted again with Format, so input accepted only by the
                // loose parse is shown in the control's own format.
                if (dt != DateTime.MinValue)
                    base.Text = dt.ToString(Format, _CultureInfo);
                else
                    base.Text = string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the value can be changed in the textbox.
        /// </summary>
        /// <value>
        /// <c>true</c> if read only; otherwise, <c>false</c>.
        /// </value>
        public bool ReadOnly
        {
            get
            {
                var ro = ViewState["ReadOnly"];
                // Defaults to true when unset; Render copies this value onto base.ReadOnly.
                return ro == null ? true : (bool)ro;
            }

            set
            {
                ViewState["ReadOnly"] = value;
            }
        }

        #endregion Properties overriden from TextBox

        #region CssClass properties

        /// <summary>
        /// Null when unset; the span gets a class attribute only when this is not null.
        /// </summary>
        public string ContainerCssClass
        {
            get
            {
                return ViewState["ContainerCssClass"] as string;
            }
            set
            {
                ViewState["ContainerCssClass"] = value;
            }
        }

        /// <summary>
        /// Written straight into the select button markup; null formats as an empty class value.
        /// </summary>
        public string SelectButtonCssClass
        {
            get
            {
                return ViewState["SelectButtonCssClass"] as string;
            }
            set
            {
                ViewState["SelectButtonCssClass"] = value;
            }
        }

        public string ClearButtonCssClass
        {
            get
            {
                return ViewState["ClearButtonCssClass"] as string;
            }
            set
            {
                ViewState["ClearButtonCssClass"] = value;
            }
        }

        /// <summary>
        /// This and the picker classes after it are null when unset, and each reaches the client
        /// options only when not null.
        /// </summary>
        public string PickerCssClass
        {
            get
            {
                return ViewState["PickerCssClass"] as string;
            }
            set
            {
                ViewState["PickerCssClass"] = value;
            }
        }

        public string MonthPickerCssClass
        {
            get
            {
                return ViewState["MonthPickerCssClass"] as string;
            }
            set
            {
                ViewState["MonthPickerCssClass"] = value;
            }
        }

        public string CalendarCssClass
        {
            get
            {
                return ViewState["CalendarCssClass"] as string;
            }
            set
            {
                ViewState["CalendarCssClass"] = value;
            }
        }

        public string DateCellCssClass
        {
            get
            {
                return ViewState["DateCellCssClass"] as string;
            }
            set
            {
                ViewState["DateCellCssClass"] = value;
            }
        }

        public string SelectedDateCellCssClass
        {
            get
            {
                return ViewState["SelectedDateCellCssClass"] as string;
            }
            set
            {
                ViewState["SelectedDateCellCssClass"] = value;
            }
        }

        public string TodayDateCellCssClass
        {
            get
            {
                return ViewState["TodayDateCellCssClass"] as string;
            }
            set
            {
                ViewState["TodayDateCellCssClass"] = value;
            }
        }

        public string TimePickerRowCssClass
        {
            get
            {
                return ViewState["TimePickerRowCssClass"] as string;
            }
            set
            {
                ViewState["TimePickerRowCssClass"] = value;
            }
        }

        public string SelectedDateTimeRowCssClass
        {
            get
            {
                return ViewState["SelectedDateTimeRowCssClass"] as string;
            }
            set
            {
                ViewState["SelectedDateTimeRowCssClass"] = value;
            }
        }

        public string ButtonRowCssClass
        {
            get
            {
                return ViewState["ButtonRowCssClass"] as string;
            }
            set
            {
                ViewState["ButtonRowCssClass"] = value;
            }
        }

        public string OKButtonCssClass
        {
            get
            {
                return ViewState["OKButtonCssClass"] as string;
            }
            set
            {
                ViewState["OKButtonCssClass"] = value;
            }
        }

        public string CancelButtonCssClass
        {
            get
            {
                return ViewState["CancelButtonCssClass"] as string;
            }
            set
            {
                ViewState["CancelButtonCssClass"] = value;
            }
        }

        #endregion CssClass properties

        #region Show/Use properties

        /// <summary>
        /// Indicates that the date picker should be displayed.
        /// </summary>
        public bool ShowDatePicker
        {
            get
            {
                var sdp = ViewState["ShowDatePicker"];
                // The date picker shows by default and the time picker does not; OnPreRender
                // throws if both are turned off.
                return sdp == null ? true : Convert.ToBoolean(sdp);
            }
            set
            {
                ViewState["ShowDatePicker"] = value;
            }
        }

        /// <summary>
        /// Indicates that the time picker should be displayed.
        /// </summary>
        public bool ShowTimePicker
        {
            get
            {
                var stp = ViewState["ShowTimePicker"];
                return stp == null ? false : Convert.ToBoolean(stp);
            }
            set
            {
                ViewState["ShowTimePicker"] = value;
            }
        }

        public bool UseImageButtons
        {
            get
            {
                var uib = ViewState["UseImageButtons"];
                // Off by default, so plain input buttons are written unless image buttons are
                // chosen.
                return uib == null ? false : Convert.ToBoolean(uib);
            }
            set
            {
                ViewState["UseImageButtons"] = value;
            }
        }

        #endregion Show/Use properties

        #region Text properties

        public string SelectButtonText
        {
            get
            {
                var sbt = ViewState["SelectButtonText"] as string;
                // Falls back to the DateTimePickerResources text when unset.
                return sbt == null ? DateTimePickerResources.SelectButtonText : sbt;
            }
            set
            {
                ViewState["SelectButtonText"] = value;
            }
        }

        public string ClearButtonText
        {
            get
            {
                var cbt = ViewState["ClearButtonText"] as string;
                return cbt == null ? DateTimePickerResources.ClearButtonText : cbt;
            }
            set
            {
                ViewState["ClearButtonText"] = value;
            }
        }

        public string OKButtonText
        {
            get
            {
                var obt = ViewState["OKButtonText"] as string;
                // Falls back to the constant; Render leaves okButtonText out while the value still
                // equals it.
                return obt == null ? DefaultOKButtonText : obt;
            }
            set
            {
                ViewState["OKButtonText"] = value;
            }
        }

        public string CancelButtonText
        {
            get
            {
                var cbt = ViewState["CancelButtonText"] as string;
                return cbt == null ? DefaultCancelButtonText : cbt;
            }
            set
            {
                ViewState["CancelButtonText"] = value;
            }
        }

        public string NoCurrentValueText
        {
            get
            {
                var ncvt = ViewState["NoCurrentValueText"] as string;
                return ncvt == null ? DefaultNoCurrentValueText : ncvt;
            }
            set
            {
                ViewState["NoCurrentValueText"] = value;
            }
        }

        #endregion Text properties

        #region Image properties

        public string SelectButtonImageUrl
        {
            get
            {
                return ViewState["SelectButtonImageUrl"] as string;
            }
            set
            {
                ViewState["SelectButtonImageUrl"] = value;
            }
        }

        public string ClearButtonImageUrl
        {
            get
            {
                return ViewState["ClearButtonImageUrl"] as string;
            }
            set
            {
                ViewState["ClearButtonImageUrl"] = value;
            }
        }

        public bool ShowClearButton
        {
            get
            {
                var scb = ViewState["ShowClearButton"];
                // Off by default; the clear button is written only when this is true.
                return scb == null ? false : Convert.ToBoolean(scb);
            }
            set
            {
                ViewState["ShowClearButton"] = value;
            }
        }

        /// <summary>
        /// Render passes this through ResolveClientUrl, so app-relative ~/ paths work.
        /// </summary>
        public string PreviousMonthImageUrl
        {
            get
            {
                return ViewState["PreviousMonthImageUrl"] as string;
            }
            set
            {
                ViewState["PreviousMonthImageUrl"] = value;
            }
        }

        public string NextMonthImageUrl
        {
            get
            {
                return ViewState["NextMonthImageUrl"] as string;
            }
            set
            {
                ViewState["NextMonthImageUrl"] = value;
            }
        }

        #endregion Image properties

        public DateTime MinimumDate
        {
            get
            {
                var min = ViewState["MinimumDate"];
                
                // MinValue here and MaxValue in MaximumDate mean no bound; Render sends minDate or
                // maxDate only when the value differs.
                return min == null
                    ? DateTime.MinValue
                    : (DateTime)min;
            }
            set
            {
                ViewState["MinimumDate"] = value;
            }
        }

        public DateTime MaximumDate
        {
            get
            {
                var max = ViewState["MaximumDate"];
                return max == null
                    ? DateTime.MaxValue
                    : (DateTime)max;
            }
            set
            {
                ViewState["MaximumDate"] = value;
            }
        }

        public DayOfWeek FirstDayOfWeek
        {
            get
            {
                var fdw = ViewState["FirstDayOfWeek"];
                // Defaults to the culture's first day, so _CultureInfo must already be set.
                return fdw == null
                    ? _CultureInfo.DateTimeFormat.FirstDayOfWeek
                    : (DayOfWeek)fdw;
            }

            set
            {
                ViewState["FirstDayOfWeek"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the format that is used to display the DateTime value in the TextBox.
        /// </summary>
        /// <value>
        /// The format.
        /// </value>
        public string Format
        {
            get
            {
                var f = ViewState["Format"] as string;
                if (f != null)
                    return f;

                // With no Format set: date and time gives FullDateTimePattern, date only gives
                // LongDatePattern, and otherwise ShortTimePattern. The last case is in practice
                // time only, since OnPreRender rejects both pickers being off. Changing either
                // Show property changes how Text formats and parses.
                if (ShowDatePicker && ShowTimePicker)
                    return _CultureInfo.DateTimeFormat.FullDateTimePattern;
                else if (ShowDatePicker)
                    return _CultureInfo.DateTimeFormat.LongDatePattern;
                else
                    return _CultureInfo.DateTimeFormat.ShortTimePattern;
            }
            set
            {
                ViewState["Format"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// <value>
        /// The culture.
        /// </value>
        public String Culture
        {
            get
            {
                // Needs _CultureInfo set; the invariant culture's name is empty.
                return _CultureInfo.Name;
            }
            set
            {
                // Clean gives null for null or blank text, which falls back to the thread's UI
                // culture.
                if (value.Clean() == null)
                {
                    _CultureInfo = Thread.CurrentThread.CurrentUICulture;
                    return;
                }

                // GetCultureInfo throws an ArgumentException-derived exception for an unknown
                // name; neutral cultures such as fr are refused as well, just as the format script
                // handler refuses them.
                var culture = CultureInfo.GetCultureInfo(value);

                if (culture.IsNeutralCulture)
                    throw new ArgumentException(String.Format(DateTimePickerResources.InvalidCulture, value.Trim()), "value");

                _CultureInfo = culture;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Fills the culture only if neither Culture nor Text set it earlier, so values set
            // from markup are kept.
            if (_CultureInfo == null)
            {
                _CultureInfo = Thread.CurrentThread.CurrentUICulture;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // At least one picker must be shown; with both off the page fails here.
            if (!ShowDatePicker && !ShowTimePicker)
                throw new InvalidOperationException(DateTimePickerResources.NoPickersExceptionMessage);

            var type = typeof(DateTimePicker);

            // Each include is keyed by this type and a fixed name, so several pickers on one page
            // register each script once.
            if (!Page.ClientScript.IsClientScriptIncludeRegistered(type, "Toolkit"))
                Page.ClientScript
                    .RegisterClientScriptInclude(
                        type,
                        "Toolkit",
                        Page.ClientScript.GetWebResourceUrl(type, "Toolkit.Web.UI.Resources.Toolkit.js"));

            // The culture name becomes the query string the JavascriptDateTimeFormat handler
            // reads, e.g. ~/JavascriptDateTimeFormat.axd?fr-FR. Because the key is fixed, the
            // first picker to register on a page decides that culture. The invariant culture gives
            // an empty query, so the handler uses the thread's UI culture.
            if (!Page.ClientScript.IsClientScriptIncludeRegistered(type, "JavascriptDateTimeFormat"))
                Page.ClientScript
                    .RegisterClientScriptInclude(
                        type,
                        "JavascriptDateTimeFormat",
                        ResolveClientUrl("~/JavascriptDateTimeFormat.axd?" + _CultureInfo.Name));

            if (!Page.ClientScript.IsClientScriptIncludeRegistered(type, "DateTimePicker"))
                Page.ClientScript
                    .RegisterClientScriptInclude(
                        type,
                        "DateTimePicker",
                        Page.ClientScript.GetWebResourceUrl(type, "Toolkit.Web.UI.WebControls.DateTimePickerResources.DateTimePicker.js"));

            // DateTimePicker.initialise runs once per page as a startup script, however many
            // pickers there are.
            if (!Page.ClientScript.IsStartupScriptRegistered(type, "DateTimePicker"))
                Page.ClientScript
                    .RegisterStartupScript(
                        type,
                        "DateTimePicker",
                        "DateTimePicker.initialise();", true);

            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            var type = typeof(DateTimePicker);

            #region Write out <span> container tag

            writer.WriteBeginTag("span");

            if (ContainerCssClass != null)
                writer.WriteAttribute("class", ContainerCssClass);

            writer.Write('>');

            #endregion Write out <span> container tag

            #region Write out TextBox

            // Copies this control's ReadOnly, true by default, onto TextBox so the rendered input
            // carries it.
            base.ReadOnly = ReadOnly; // Respect ReadOnly property

            // TextBox rendering calls AddAttributesToRender below, which adds the dir and id
            // attributes.
            base.Render(writer);

            #endregion Write out TextBox

            #region Write out Javascript block for initialisation

            // Start JS block
            writer.WriteBeginTag("script");
            writer.WriteAttribute("type", "text/javascript");
            writer.Write('>');
            writer.WriteLine("//<![CDATA[");

            // Tooltips follow the picker mode: date and time, date only, or time only.
            string selectButtonTitle = ShowDatePicker
                ? (ShowTimePicker
                    ? DateTimePickerResources.SelectButtonToolTipDateTime
                    : DateTimePickerResources.SelectButtonToolTipDate)
                : DateTimePickerResources.SelectButtonToolTipTime;
            string clearButtonTitle = ShowDatePicker
                ? (ShowTimePicker
                    ? DateTimePickerResources.ClearButtonToolTipDateTime
                    : DateTimePickerResources.ClearButtonToolTipDate)
                : DateTimePickerResources.ClearButtonToolTipTime;

            // Image or elementary buttons?
            if (UseImageButtons)
            {
                // Image buttons

                string selectButtonUrl = SelectButtonImageUrl == null ? Page.ClientScript.GetWebResourceUrl(type, "Toolkit.Web.UI.WebControls.DateTimePickerResources.DateTimePickerSelect.gif") : ResolveClientUrl(SelectButtonImageUrl);
                // document.write puts each button into the page right after the text box while it
                // is parsed; the text, title and class values are inserted into the markup as
                // given.
                writer.Write(String.Format("document.write(\"<img src='{0}' title='{1}' alt='{2}' class='{3}' style='position:relative;top:3px;margin-left:3px;' />\");", selectButtonUrl, selectButtonTitle, SelectButtonText, SelectButtonCssClass));

                if (ShowClearButton)
                {
                    // Without a set image URL, the built-in clear image from the embedded
                    // resources is used.
                    string clearButtonUrl = ClearButtonImageUrl == null ? Page.ClientScript.GetWebResourceUrl(type, "Toolkit.Web.UI.WebControls.DateTimePickerResources.DateTimePickerClear.gif") : ResolveClientUrl(ClearButtonImageUrl);
                    writer.Write(String.Format("document.write(\"<img src='{0}' title='{1}' alt='{2}' class='{3}' style='position:relative;top:3px;margin-left:3px;' />\");", clearButtonUrl, clearButtonTitle, ClearButtonText, ClearButtonCssClass));
                }
            }
            else
            {
                // Button elements
                writer.Write(String.Format("document.write(\"<input type='button' value='{0}' title='{1}' class='{2}' />\");", SelectButtonText, selectButtonTitle, SelectButtonCssClass));

                if (ShowClearButton)
                {
                    writer.Write(String.Format("document.write(\"<input type='button' value='{0}' title='{1}' class='{2}' />\");", ClearButtonText, clearButtonTitle, ClearButtonCssClass));
                }
            }

            // Opens the options object for the client constructor; entries are appended to json
            // and the object is closed after firstDayOfWeek.
            writer.Write("new DateTimePicker({");

            StringBuilder json = new StringBuilder();

            // id is the ClientID, which AddAttributesToRender also puts on the input, and format
            // is the same Format the server uses, so both sides read the text the same way.
            Utilities.AppendJavascriptObjectLine(json, "id", ClientID);
            Utilities.AppendJavascriptObjectLine(json, "format", Format);

            if (!ShowDatePicker)
                Utilities.AppendJavascriptObjectLine(json, "hideDatePicker", true, true);

            if (ShowTimePicker)
                Utilities.AppendJavascriptObjectLine(json, "showTimePicker", true, true);

            if (OKButtonText != DefaultOKButtonText)
                Utilities.AppendJavascriptObjectLine(json, "okButtonText", OKButtonText, true);

            if (CancelButtonText != DefaultCancelButtonText)
                Utilities.AppendJavascriptObjectLine(json, "cancelButtonText", CancelButtonText, true);

            if (NoCurrentValueText != DefaultNoCurrentValueText)
                Utilities.AppendJavascriptObjectLine(json, "noCurrentValueText", NoCurrentValueText, true);

            if (PickerCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "cssClass", PickerCssClass, true);

            if (MonthPickerCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "monthPickerCssClass", MonthPickerCssClass, true);

            if (CalendarCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "calendarCssClass", CalendarCssClass, true);

            if (DateCellCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "dateCellCssClass", DateCellCssClass, true);

            if (SelectedDateCellCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "selectedDateCellCssClass", SelectedDateCellCssClass, true);

            if (TodayDateCellCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "todayDateCellCssClass", TodayDateCellCssClass, true);

            if (SelectedDateTimeRowCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "selectedDateTimeRowCssClass", SelectedDateTimeRowCssClass, true);

            if (TimePickerRowCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "timePickerRowCssClass", TimePickerRowCssClass, true);

            if (ButtonRowCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "buttonRowCssClass", ButtonRowCssClass, true);

            if (OKButtonCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "okButtonCssClass", OKButtonCssClass, true);

            if (CancelButtonCssClass != null)
                Utilities.AppendJavascriptObjectLine(json, "cancelButtonCssClass", CancelButtonCssClass, true);

            if (PreviousMonthImageUrl != null)
                Utilities.AppendJavascriptObjectLine(json, "previousMonthImage", ResolveClientUrl(PreviousMonthImageUrl), true);

            if (NextMonthImageUrl != null)
                Utilities.AppendJavascriptObjectLine(json, "nextMonthImage", ResolveClientUrl(NextMonthImageUrl), true);

            if (MinimumDate != DateTime.MinValue)
                Utilities.AppendJavascriptObjectLine(json, "minDate", Utilities.ToJavascriptMilliseconds(MinimumDate), true);

            if (MaximumDate != DateTime.MaxValue)
                Utilities.AppendJavascriptObjectLine(json, "maxDate", Utilities.ToJavascriptMilliseconds(MaximumDate), true);

            // != compares CultureInfo references, so rtl is sent only when the control's culture
            // is a different object from the thread's UI culture and is right-to-left.
            if (_CultureInfo != Thread.CurrentThread.CurrentUICulture && _CultureInfo.TextInfo.IsRightToLeft)
                Utilities.AppendJavascriptObjectLine(json, "rtl", true, true);

            // If we are not English set up the culture's display strings.
            if (_CultureInfo.TwoLetterISOLanguageName != "en")
            {
                // Runs only for cultures whose language is not English; the month and day names
                // come from the control's culture.
                var dtfi = _CultureInfo.DateTimeFormat;

                // Each comma in the ToCsv output becomes a quoted comma, so output a,b yields
                // monthNamesFull:["a","b"], with a trailing comma because more entries follow.
                json.AppendLine(
                    "monthNamesFull" + @":[""" +
                    Utilities.ToCsv(dtfi.MonthNames, true).Replace(",", @""",""") +
                    @"""],");

                json.AppendLine(
                    "dayNamesShort" + @":[""" +
                    Utilities.ToCsv(dtfi.ShortestDayNames, true).Replace(",", @""",""") +
                    @"""],");
            }

            // Always the last entry, and the only call here that passes false.
            Utilities.AppendJavascriptObjectLine(json, "firstDayOfWeek", NumericFirstDayOfWeek(), false);

            writer.Write(json.ToString());

            writer.WriteLine("});");

            // End JS block.
            writer.WriteLine("//]]>");
            writer.WriteEndTag("script");

            #endregion Write out Javascript block for initialisation

            #region Write out </span> container tag
            writer.WriteEndTag("span");

            #endregion Write out </span> container tag
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Uses the same reference test as the rtl option in Render, so the input gets dir=rtl
            // exactly when the client is told rtl.
            if (_CultureInfo != Thread.CurrentThread.CurrentUICulture && _CultureInfo.TextInfo.IsRightToLeft)
                Attributes.Add("dir", "rtl");

            base.AddAttributesToRender(writer);

            // Without an ID, TextBox writes no id, so ClientID is added to match the id given to
            // the client constructor.
            if (ID.IsNullOrEmpty())
                writer.AddAttribute("id", ClientID);
        }

        /// <summary>
        /// Returns the numeric equivalent of the FirstDayOfWeek value.
        /// </summary>
        private int NumericFirstDayOfWeek()
        {
            // Casts the enum, which runs from Sunday as 0 to Saturday as 6, so Monday is sent as
            // 1.
            return (int)FirstDayOfWeek;
        }
    }
}
