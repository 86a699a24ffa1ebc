// The date names, separators and standard format patterns of one culture, filled in by the
// JavascriptDateTimeFormat handler.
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
    }
};
