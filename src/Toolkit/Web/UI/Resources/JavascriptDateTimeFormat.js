// The date names, separators and standard format patterns of one culture, filled in by the
// JavascriptDateTimeFormat handler, and the formatting and parsing of dates with .NET format
// strings that use them.
var JavascriptDateTimeFormat = {
    dayNames: [{{{DayNames}}}],
    abbreviatedDayNames: [{{{AbbreviatedDayNames}}}],
    monthNames: [{{{MonthNames}}}],
    abbreviatedMonthNames: [{{{AbbreviatedMonthNames}}}],
    invariant: {
        dayNames: [{{{DayNamesInvariant}}}],
        abbreviatedDayNames: [{{{AbbreviatedDayNamesInvariant}}}],
        monthNames: [{{{MonthNamesInvariant}}}],
        abbreviatedMonthNames: [{{{AbbreviatedMonthNamesInvariant}}}]
    },
    amDesignator: "{{{AMDesignator}}}",
    pmDesignator: "{{{PMDesignator}}}",
    dateSeparator: "{{{DateSeparator}}}",
    timeSeparator: "{{{TimeSeparator}}}",
    // The standard format letters and the patterns they stand for.
    patterns: {
        d: "{{{Pattern_d}}}", D: "{{{Pattern_D}}}",
        f: "{{{Pattern_f}}}", F: "{{{Pattern_F}}}",
        g: "{{{Pattern_g}}}", G: "{{{Pattern_G}}}",
        m: "{{{Pattern_mM}}}", M: "{{{Pattern_mM}}}",
        o: "{{{Pattern_oO}}}", O: "{{{Pattern_oO}}}",
        r: "{{{Pattern_rR}}}", R: "{{{Pattern_rR}}}",
        s: "{{{Pattern_s}}}",
        t: "{{{Pattern_t}}}", T: "{{{Pattern_T}}}",
        u: "{{{Pattern_u}}}", U: "{{{Pattern_U}}}",
        y: "{{{Pattern_yY}}}", Y: "{{{Pattern_yY}}}"
    },

    // Runs of one field letter, quoted literals, escaped characters and single characters.
    tokens: /d+|M+|y+|h+|H+|m+|s+|f+|t+|z+|'[^']*'?|"[^"]*"?|\\[\s\S]?|[\s\S]/g,

    // The pattern a format stands for, and the names it is written with: a standard format
    // letter stands for the culture's pattern (r, s and u for one with invariant names).
    resolve: function (format) {
        var self = JavascriptDateTimeFormat, standard = format.length == 1 && self.patterns[format];
        return { pattern: standard || format, names: standard && /[rsu]/.test(format) ? self.invariant : self };
    },

    pad: function (number, length) {
        for (number = String(number); number.length < length; number = "0" + number);
        return number;
    },

    // The text of a literal token: a quoted string without its quotes, an escaped character.
    literal: function (token) {
        var c = token.charAt(0);
        if (c == "\\")
            return token.substr(1);
        return c == "'" || c == '"' ? token.slice(1, token.length > 1 && token.charAt(token.length - 1) == c ? -1 : undefined) : token;
    },

    escape: function (text) {
        return text.replace(/[.*+?^${}()|[\]\\\/-]/g, "\\$&").replace(/\s+/g, "\\s+");
    },

    // Writes date with a standard or custom .NET format string. The picker's values carry no
    // time zone, like a DateTime of unspecified kind, so K writes nothing.
    format: function (date, format) {
        var self = JavascriptDateTimeFormat, f = self.resolve(format), names = f.names, pad = self.pad;

        return f.pattern.replace(self.tokens, function (token) {
            var c = token.charAt(0), length = token.length, hours = date.getHours(), offset = -date.getTimezoneOffset();

            switch (c) {
                case "d": return length < 3 ? pad(date.getDate(), length) : (length == 3 ? names.abbreviatedDayNames : names.dayNames)[date.getDay()];
                case "M": return length < 3 ? pad(date.getMonth() + 1, length) : (length == 3 ? names.abbreviatedMonthNames : names.monthNames)[date.getMonth()];
                case "y": return pad(length < 3 ? date.getFullYear() % 100 : date.getFullYear(), length);
                case "h": return pad(hours % 12 || 12, length);
                case "H": return pad(hours, length);
                case "m": return pad(date.getMinutes(), length);
                case "s": return pad(date.getSeconds(), length);
                case "f": return (pad(date.getMilliseconds(), 3) + "0000").substr(0, length);
                case "t": return (hours < 12 ? self.amDesignator : self.pmDesignator).substr(0, length == 1 ? 1 : undefined);
                case "z": return (offset < 0 ? "-" : "+") + pad(Math.floor(Math.abs(offset) / 60), length > 1 ? 2 : 1) + (length > 2 ? ":" + pad(Math.abs(offset) % 60, 2) : "");
                case "K": return "";
                case "/": return self.dateSeparator;
                case ":": return self.timeSeparator;
            }
            return self.literal(token);
        });
    },

    // Reads text written with a standard or custom .NET format string back into a Date, or
    // returns null when it does not fit. Fields the format lacks are today's date and midnight.
    parse: function (text, format) {
        var self = JavascriptDateTimeFormat, f = self.resolve(format), names = f.names, setters = [], today = new Date(),
            value = { y: today.getFullYear(), M: 1 + today.getMonth(), d: today.getDate(), H: 0, h: null, m: 0, s: 0, f: 0, pm: false };

        function field(pattern, setter) {
            setters.push(setter);
            return "(" + pattern + ")";
        }

        function number(key, digits) {
            return field("\\d{" + digits + "}", function (s) { value[key] = +s; });
        }

        function name(list, key) {
            return field(list.map(self.escape).join("|"), function (s) {
                for (var i = 0; i < list.length; i++)
                    if (list[i].toLowerCase() == s.toLowerCase())
                        value[key] = i + 1;
            });
        }

        var pattern = f.pattern.replace(self.tokens, function (token) {
            var c = token.charAt(0), length = token.length;

            switch (c) {
                case "d": return length < 3 ? number("d", "1,2") : name(length == 3 ? names.abbreviatedDayNames : names.dayNames, "dayOfWeek");
                case "M": return length < 3 ? number("M", "1,2") : name(length == 3 ? names.abbreviatedMonthNames : names.monthNames, "M");
                case "y": return field(length < 3 ? "\\d{1,2}" : "\\d{" + length + ",}", function (s) { value.y = length < 3 ? +s + (+s < 30 ? 2000 : 1900) : +s; });
                case "h": case "H": case "m": case "s": return number(c, "1,2");
                case "f": return field("\\d{" + length + "}", function (s) { value.f = Math.round(+("0." + s) * 1000); });
                case "t":
                    var am = self.amDesignator.substr(0, length == 1 ? 1 : undefined), pm = self.pmDesignator.substr(0, length == 1 ? 1 : undefined);
                    return field(self.escape(am) + "|" + self.escape(pm), function (s) { value.pm = pm != "" && s.toLowerCase() == pm.toLowerCase(); });
                case "z": return "[+-]\\d{1,2}(?::?\\d{2})?";
                case "K": return "(?:Z|[+-]\\d{2}:\\d{2})?";
                case "/": return self.escape(self.dateSeparator);
                case ":": return self.escape(self.timeSeparator);
            }
            return self.escape(self.literal(token));
        });

        var match = new RegExp("^\\s*" + pattern + "\\s*$", "i").exec(text);
        if (!match)
            return null;

        for (var i = 0; i < setters.length; i++)
            setters[i](match[i + 1]);

        var date = new Date(value.y, value.M - 1, value.d, value.h == null ? value.H : value.h % 12 + (value.pm ? 12 : 0), value.m, value.s, value.f);
        date.setFullYear(value.y);
        return date.getMonth() == value.M - 1 && date.getDate() == value.d ? date : null;
    }
};
