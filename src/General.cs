using System;
using System.Globalization;

/// <summary>
/// Shared helpers of the ERP's pages: date forms, report headings and the report buttons.
/// </summary>
public class General
{
    static readonly CultureInfo English = CultureInfo.InvariantCulture;

    /// <summary>"25/12/2026" (dd/MM/yyyy, as the pages take and show dates) gives "25-Dec-2026",
    /// a form that both the database and DateTime.Parse read; other text comes back as it is.</summary>
    public static string DateConversion(string date)
    {
        DateTime value;
        if (DateTime.TryParseExact((date ?? "").Trim(), new[] { "dd/MM/yyyy", "d/M/yyyy" }, English, DateTimeStyles.None, out value))
            return value.ToString("dd-MMM-yyyy", English);
        return date;
    }

    /// <summary>The current time in India (UTC+5:30), whatever the server's zone.</summary>
    public static DateTime ConvertUTCTimeToIndianTime()
    {
        return DateTime.UtcNow.AddHours(5).AddMinutes(30);
    }

    public static string IndianDateFormat(DateTime date)
    {
        return date.ToString("dd/MM/yyyy", English);
    }

    /// <summary>The academic year that runs from June to May, e.g. "2026-2027".</summary>
    public static string AcadamicYear
    {
        get
        {
            DateTime today = ConvertUTCTimeToIndianTime();
            int start = today.Month >= 6 ? today.Year : today.Year - 1;
            return start + "-" + (start + 1);
        }
    }

    public static string ToProperCase(string text)
    {
        return English.TextInfo.ToTitleCase((text ?? "").ToLower());
    }

    public static string ReportHead(string title)
    {
        return "<div class='reportHeading'>" + title + "</div>";
    }

    /// <summary>The Print (when allowed) and Close buttons under a report; Close runs the given script,
    /// or, when it is empty, clears the element that holds the report.</summary>
    public static string AppendUtilityButtons(bool allowPrint, string closeScript)
    {
        if (string.IsNullOrEmpty(closeScript))
            closeScript = "$(this).parent().parent().html('');";
        string html = "<div class='utilityButtons' align='center'>";
        if (allowPrint)
            html += "<input type='button' class='buttonStyle' value='Print' onclick='PrintPanel()' /> ";
        html += "<input type='button' class='buttonStyle' value='Close' onclick=\"" + closeScript.Replace("\"", "&quot;") + "\" /></div>";
        return html;
    }
}
