// Stand-in for the charting library Blazor-ApexCharts: no JavaScript renderer, the series render as HTML tables.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ApexCharts;

/// <summary>One series of an ApexChart. Registers with the parent chart (cascading value) and renders
/// its points as a table: caption = Name, one row per point (X, formatted Y).</summary>
public class ApexPointSeries<TItem> : ComponentBase, IDisposable where TItem : class
{
    [CascadingParameter] private ApexChart<TItem>? Chart { get; set; }

    [Parameter] public IEnumerable<TItem>? Items { get; set; }
    [Parameter] public string? Name { get; set; }
    [Parameter] public SeriesType SeriesType { get; set; }
    [Parameter] public Func<TItem, object>? XValue { get; set; }
    [Parameter] public Func<TItem, decimal?>? YValue { get; set; }
    /// <summary>Used only when YValue is not given: one point per distinct XValue.</summary>
    [Parameter] public Func<IEnumerable<TItem>, decimal?>? YAggregate { get; set; }
    /// <summary>Colour of the value cell of a point.</summary>
    [Parameter] public Func<TItem, string>? PointColor { get; set; }

    protected override void OnInitialized() => Chart?.Register(this);
    internal void Refresh() => StateHasChanged();
    public void Dispose() => Chart?.Unregister(this);

    /// <summary>The points as currently computed from Items.</summary>
    public IEnumerable<(object? X, decimal? Y, string? Color)> Points()
    {
        var items = Items ?? [];
        if (YValue is null && YAggregate is not null)
            return items.GroupBy(i => XValue?.Invoke(i))
                        .Select(g => ((object?)g.Key, YAggregate(g), PointColor?.Invoke(g.First())));
        return items.Select(i => ((object?)XValue?.Invoke(i), YValue?.Invoke(i), PointColor?.Invoke(i)));
    }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        var format = Chart?.FormatYAxisLabel;
        b.OpenElement(0, "table");
        b.AddAttribute(1, "class", "apexcharts-series");
        b.AddAttribute(2, "data-series", Name ?? "");
        b.AddAttribute(3, "data-type", SeriesType.ToString());
        b.OpenElement(4, "caption");
        var color = Chart?.ColorOf(this);
        if (color is not null) b.AddAttribute(5, "style", "color:" + color);
        b.AddContent(6, Name);
        b.CloseElement();
        b.OpenElement(7, "tbody");
        foreach (var (x, y, c) in Points())
        {
            b.OpenElement(8, "tr");
            b.OpenElement(9, "th");
            b.AddContent(10, x?.ToString());
            b.CloseElement();
            b.OpenElement(11, "td");
            if (!string.IsNullOrEmpty(c)) b.AddAttribute(12, "style", "color:" + c);
            b.AddContent(13, y is decimal d ? format?.Invoke(d) ?? d.ToString("N2") : "");
            b.CloseElement();
            b.CloseElement();
        }
        b.CloseElement();
        b.CloseElement();
    }
}
