/*
 * Tests for DateTimePicker that render a hosted page and check the HTML against fixed strings,
 * with the `en-US` culture set by `PageHost.Run`. Each case changes the picker through a setup
 * delegate and then checks the response text, which is element 0. The postback cases also check
 * element 1, the picker's `DateTime` in sortable form after the page has read the post. One
 * instance of `Host` is shared by all the tests, so its application domain is started once.
 */
using System;
using System.Text.RegularExpressions;
using Mark.Web.UI.WebControls;
using Xunit;

namespace Toolkit.Tests
{
    public class DateTimePickerTests
    {
        /// <summary>
        /// Creating the host copies assemblies and starts an ASP.NET application domain, so this is
        /// done once, not per test.
        /// </summary>
        private static readonly PageHost Host = PageHost.Create();

        [Fact]
        public void PageShowsThePickerWithItsButtonsOptionsAndScripts()
        {
            // Setting `ShowClearButton` adds the second button, and a fixed `DateTime` makes the
            // shown text predictable.
            var html = Host.Run(p => { p.ShowClearButton = true; p.DateTime = new DateTime(2026, 3, 15); })[0];

            Assert.Contains("<span><input ", html);
            Assert.Contains("value=\"Sunday, March 15, 2026\"", html);
            Assert.Contains("value='Select' title='Select a date'", html);
            Assert.Contains("value='Clear' title='Clear the date'", html);
            // `Run` turns `\r\n` into `\n`, so the object literal's line breaks are matched as
            // plain `\n`.
            Assert.Contains("new DateTimePicker({id:\"picker\",\nformat:\"dddd, MMMM d, yyyy\",\nfirstDayOfWeek:0\n});", html);
            Assert.Contains("src=\"JavascriptDateTimeFormat.axd?en-US\"", html);
            // The assembly registers two scripts for WebResource.axd, and this render uses text
            // buttons, so the count is two.
            Assert.Equal(2, Regex.Matches(html, "src=\"/WebResource.axd").Count);
            Assert.Contains("DateTimePicker.initialise();", html);

            // Text set in markup comes before OnInit.
            Assert.Contains("value=\"Sunday, March 15, 2026\"", Host.Run(p => p.Text = "2026-03-15")[0]);
        }

        [Fact]
        public void ImageButtonsUseTheEmbeddedImagesUnlessGivenUrls()
        {
            var html = Host.Run(p => { p.UseImageButtons = true; p.ShowClearButton = true; p.SelectButtonImageUrl = "~/select.png"; })[0];

            // The app-relative URL comes out relative to the page `~/Default.aspx` at the site
            // root, so `~/select.png` becomes `select.png`.
            Assert.Contains("<img src='select.png' title='Select a date' alt='Select'", html);
            // No URL was set for Clear, so its source is a WebResource.axd address, which the
            // pattern allows for.
            Assert.Matches("<img src='/WebResource.axd[^']*' title='Clear the date' alt='Clear'", html);
        }

        [Fact]
        public void RenderSendsOnlyTheOptionsThatDifferFromTheDefaults()
        {
            var html = Host.Run(p =>
            {
                p.ShowDatePicker = false;
                p.ShowTimePicker = true;
                p.OKButtonText = "Cancel";
                p.CancelButtonText = "Back";
                p.MinimumDate = new DateTime(2026, 1, 15);
            })[0];

            // With only the time picker shown, the format becomes the short time pattern `h:mm
            // tt`.
            Assert.Contains("format:\"h:mm tt\",\nhideDatePicker:true,\nshowTimePicker:true,\nokButtonText:\"Cancel\",\ncancelButtonText:\"Back\",\n", html);
            // 2026-01-15 is 20468 whole days after 1970-01-01, and 20468 × 86,400,000 =
            // 1768435200000, which is midnight with no zone offset.
            Assert.Contains("minDate:1768435200000,", html);
            Assert.DoesNotContain("maxDate", html);
            Assert.DoesNotContain("noCurrentValueText", html);
            Assert.Contains("value='Select' title='Select a time'", html);
        }

        [Fact]
        public void CultureSetsNamesFormatFirstDayAndScript()
        {
            var html = Host.Run(p => p.Culture = "fr-FR")[0];

            Assert.Contains("format:\"dddd d MMMM yyyy\",", html);
            Assert.Contains("monthNamesFull:[\"janvier\",\"février\",", html);
            Assert.Contains("\"décembre\"],", html);
            // In `fr-FR` weeks start on Monday, so `firstDayOfWeek` is 1, and as the last option
            // it has no comma.
            Assert.Contains("firstDayOfWeek:1\n", html);
            Assert.Contains("src=\"JavascriptDateTimeFormat.axd?fr-FR\"", html);
        }

        [Fact]
        public void CultureRefusesANeutralCultureAndTakesBlankAsTheUICulture()
        {
            var picker = new DateTimePicker();

            // `fr` names a neutral culture, which is a language without a region.
            var error = Assert.Throws<ArgumentException>(() => picker.Culture = "fr");
            // `StartsWith` leaves room for any parameter-name text that `ArgumentException` adds
            // after the message.
            Assert.StartsWith(String.Format(Web.UI.WebControls.DateTimePickerResources.InvalidCulture, "fr"), error.Message);

            picker.Culture = "  ";
            // This test runs outside the host, so the fallback is this thread's UI culture.
            Assert.Equal(System.Threading.Thread.CurrentThread.CurrentUICulture.Name, picker.Culture);
        }

        [Fact]
        public void APickerWithNothingToPickIsRefused()
        {
            // `Run` returns the inner error message in place of the response when the page throws.
            var result = Host.Run(p => p.ShowDatePicker = false);

            Assert.Equal(Web.UI.WebControls.DateTimePickerResources.NoPickersExceptionMessage, result[0]);
        }

        /// <summary>
        /// Each row holds the setup, the posted text, the expected `DateTime` in sortable form, and
        /// the text rendered back.
        /// </summary>
        public static readonly TheoryData<Action<DateTimePicker>, string, string, string> Posts = new TheoryData<Action<DateTimePicker>, string, string, string>
        {
            { p => { }, "Sunday, March 15, 2026", "2026-03-15T00:00:00", "Sunday, March 15, 2026" },
            { p => p.ShowTimePicker = true, "Sunday, March 15, 2026 1:30:45 PM", "2026-03-15T13:30:45", "Sunday, March 15, 2026 1:30:45 PM" },
            { p => { p.ShowDatePicker = false; p.ShowTimePicker = true; }, "1:30 PM", DateTime.Today.ToString("yyyy-MM-dd") + "T13:30:00", "1:30 PM" },
            // Text not in the Format falls back on the culture's parse, and is written back in the Format.
            { p => { }, "2026-03-15", "2026-03-15T00:00:00", "Sunday, March 15, 2026" },
        };

        [Theory]
        [MemberData(nameof(Posts))]
        public void PostedTextIsReadBackInTheFormat(Action<DateTimePicker> setUp, string posted, string expected, string shown)
        {
            var result = Host.Run(setUp, posted);

            Assert.Equal(expected, result[1]);
            Assert.Contains("value=\"" + shown + "\"", result[0]);
        }

        [Fact]
        public void PostedEmptyTextClearsTheValue()
        {
            // The value is set before the post, so reading the minimum value back shows that the
            // empty post cleared it.
            var result = Host.Run(p => p.DateTime = new DateTime(2026, 3, 15), "");

            Assert.Equal(DateTime.MinValue.ToString("s"), result[1]);
        }
    }
}
