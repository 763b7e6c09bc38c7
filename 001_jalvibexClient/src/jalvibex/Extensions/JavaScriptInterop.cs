/*
 * Calls page-level JavaScript functions through IJSRuntime to read the window dimensions, and
 * formats numbers as CSS pixel strings.
 */
using Microsoft.JSInterop;

namespace jalvibex.Extensions;

public class JavaScriptInterop
{
    private readonly IJSRuntime _jsRuntime;

    public JavaScriptInterop(IJSRuntime jsRuntime)
    {
        _jsRuntime = jsRuntime;
    }

    public ValueTask<BrowserWindowSize> GetBrowserWindowSize()
    {
        // The page must define getBrowserWindowSize returning an object with width and height
        // fields.
        var myWinSize = _jsRuntime.InvokeAsync<BrowserWindowSize>("getBrowserWindowSize");
        return myWinSize;
    }

    public ValueTask<int> GetWindowHeight()
    {
        return _jsRuntime.InvokeAsync<int>("getWindowHeight");
    }

   
}

public class BrowserWindowSize
{
    public int width { get; set; }
    public int height { get; set; }
}

public static class WebUnitsExtensions
{
    public static string ToPx(this int val) => $"{val}px";
    /// <summary>
    /// A null value gives an empty string, not a bare "px".
    /// </summary>
    public static string ToPx(this int? val) => val.HasValue ? ToPx(val.Value) : string.Empty;
    public static string ToPx(this long val) => $"{val}px";
    public static string ToPx(this long? val) => val.HasValue ? ToPx(val.Value) : string.Empty;
    /// <summary>
    /// Invariant culture keeps a dot separator and at most two decimals, e.g. 12.5 becomes "12.5px"
    /// and 3.0 becomes "3px".
    /// </summary>
    public static string ToPx(this double val) => val.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "px";
    public static string ToPx(this double? val) => val.HasValue ? ToPx(val.Value) : string.Empty;
}
