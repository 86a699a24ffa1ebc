// The client side of the DateTimePicker server control: a picker that opens under its text box.
// Uses Toolkit.js and the culture script that JavascriptDateTimeFormat.axd serves.
function DateTimePicker(options) {
    var o = this.options = {
        okButtonText: "OK",
        cancelButtonText: "Cancel",
        noCurrentValueText: "No current value",
        monthNamesFull: ["January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December"],
        dayNamesShort: ["Su", "Mo", "Tu", "We", "Th", "Fr", "Sa"],
        firstDayOfWeek: 0
    };

    for (var name in options)
        o[name] = options[name];

    DateTimePicker.pickers.push(this);
}

DateTimePicker.pickers = [];

// Joins each picker to its text box and to the buttons written right after it: the select
// button opens the picker, the clear button empties the text box.
DateTimePicker.initialise = function () {
    for (var i = 0; i < DateTimePicker.pickers.length; i++)
        DateTimePicker.pickers[i].join();
};

// A bound's calendar day, read with UTC getters as the server wrote it.
DateTimePicker.day = function (milliseconds) {
    return Math.floor(milliseconds / 864e5) * 864e5;
};

DateTimePicker.prototype = {
    join: function () {
        var picker = this, buttons;
        this.input = document.getElementById(this.options.id);
        buttons = Toolkit.nextElements(this.input);
        buttons[0].onclick = function () { picker.open(); };
        if (buttons[1])
            buttons[1].onclick = function () { picker.close(); picker.input.value = ""; };
    },

    // Opens the picker on the text box's current value, or on today with no selection.
    open: function () {
        if (this.element)
            return;
        this.selection = JavascriptDateTimeFormat.parse(this.input.value, this.options.format);
        var shown = this.selection || new Date();
        this.year = shown.getFullYear();
        this.month = shown.getMonth();
        this.element = Toolkit.element("div", this.input.parentNode, this.options.cssClass);
        this.element.style.cssText = "position:absolute;z-index:1000;background:#fff;border:1px solid #888;padding:4px";
        if (this.options.rtl)
            this.element.dir = "rtl";
        this.draw();
    },

    close: function () {
        if (this.element)
            this.element.parentNode.removeChild(this.element);
        this.element = null;
    },

    draw: function () {
        var picker = this, o = this.options, element = this.element, row;
        element.innerHTML = "";

        if (!o.hideDatePicker) {
            row = Toolkit.element("div", element, o.monthPickerCssClass);
            this.monthButton(row, -1, o.previousMonthImage, "<");
            Toolkit.element("span", row, null, " " + o.monthNamesFull[this.month] + " " + this.year + " ");
            this.monthButton(row, 1, o.nextMonthImage, ">");
            this.drawCalendar();
        }

        if (o.showTimePicker) {
            row = Toolkit.element("div", element, o.timePickerRowCssClass);
            this.timeSelect(row, 24, "Hours");
            Toolkit.element("span", row, null, ":");
            this.timeSelect(row, 60, "Minutes");
        }

        Toolkit.element("div", element, o.selectedDateTimeRowCssClass,
            this.selection ? JavascriptDateTimeFormat.format(this.selection, o.format) : o.noCurrentValueText);

        row = Toolkit.element("div", element, o.buttonRowCssClass);
        this.button(row, o.okButtonText, o.okButtonCssClass).onclick = function () {
            if (picker.selection)
                picker.input.value = JavascriptDateTimeFormat.format(picker.selection, o.format);
            picker.close();
        };
        this.button(row, o.cancelButtonText, o.cancelButtonCssClass).onclick = function () { picker.close(); };
    },

    drawCalendar: function () {
        var o = this.options, table = Toolkit.element("table", this.element, o.calendarCssClass), row = Toolkit.element("tr", table),
            offset = (new Date(this.year, this.month, 1).getDay() - o.firstDayOfWeek + 7) % 7,
            days = new Date(this.year, this.month + 1, 0).getDate();

        for (var i = 0; i < 7; i++)
            Toolkit.element("th", row, null, o.dayNamesShort[(o.firstDayOfWeek + i) % 7]);

        for (var cell = 0; cell < offset + days; cell++) {
            if (cell % 7 == 0)
                row = Toolkit.element("tr", table);
            if (cell < offset)
                Toolkit.element("td", row);
            else
                this.dayCell(row, cell - offset + 1);
        }
    },

    // A day of the shown month: today and the selection marked, pickable within minDate..maxDate.
    dayCell: function (row, day) {
        var picker = this, o = this.options, today = new Date(), selection = this.selection,
            isToday = today.getFullYear() == this.year && today.getMonth() == this.month && today.getDate() == day,
            isSelected = selection && selection.getFullYear() == this.year && selection.getMonth() == this.month && selection.getDate() == day,
            utc = Date.UTC(this.year, this.month, day),
            cell = Toolkit.element("td", row, [o.dateCellCssClass, isToday && o.todayDateCellCssClass, isSelected && o.selectedDateCellCssClass].filter(Boolean).join(" "), day);

        cell.style.cssText = (isToday ? "text-decoration:underline;" : "") + (isSelected ? "font-weight:bold;" : "");

        if ((o.minDate != null && utc < DateTimePicker.day(o.minDate)) || (o.maxDate != null && utc > DateTimePicker.day(o.maxDate))) {
            cell.style.color = "#aaa";
            return;
        }

        cell.style.cursor = "pointer";
        cell.onclick = function () {
            var time = selection || new Date(picker.year, picker.month, day);
            picker.selection = new Date(picker.year, picker.month, day, time.getHours(), time.getMinutes(), time.getSeconds());
            picker.draw();
        };
    },

    monthButton: function (row, step, image, text) {
        var picker = this, button = image ? Toolkit.element("img", row) : this.button(row, text);
        if (image)
            button.src = image;
        button.onclick = function () {
            var month = new Date(picker.year, picker.month + step, 1);
            picker.year = month.getFullYear();
            picker.month = month.getMonth();
            picker.draw();
        };
    },

    // A list of hours or minutes that sets them on the selection, today's midnight when none.
    timeSelect: function (row, count, unit) {
        var picker = this, select = Toolkit.element("select", row);
        for (var i = 0; i < count; i++)
            Toolkit.element("option", select, null, JavascriptDateTimeFormat.pad(i, 2)).value = i;
        select.value = this.selection ? this.selection["get" + unit]() : 0;
        select.onchange = function () {
            var today = new Date();
            picker.selection = picker.selection || new Date(today.getFullYear(), today.getMonth(), today.getDate());
            picker.selection["set" + unit](+select.value);
            picker.draw();
        };
    },

    button: function (row, text, className) {
        var button = Toolkit.element("button", row, className, text);
        button.type = "button";
        return button;
    }
};
