// Stand-in for the charting library Blazor-ApexCharts: no JavaScript renderer, the series render as HTML tables.
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace ApexCharts;

/// <summary>Chart container: a div with the title; the ApexPointSeries children register with it through a
/// cascading value and each renders its points as a table inside the div.</summary>
public class ApexChart<TItem> : ComponentBase, IDisposable where TItem : class
{
    private readonly List<ApexPointSeries<TItem>> _series = new();
    private bool _notifyEnd, _disposed;

    [Parameter] public string? Title { get; set; }
    /// <summary>Number (pixels) or CSS length string; used as min-height.</summary>
    [Parameter] public object? Height { get; set; }
    /// <summary>Accepted; only Colors is used (caption colour of the n-th series).</summary>
    [Parameter] public ApexChartOptions<TItem>? Options { get; set; }
    [Parameter] public Func<decimal, string>? FormatYAxisLabel { get; set; }
    /// <summary>Invoked after the first render.</summary>
    [Parameter] public EventCallback OnRendered { get; set; }
    /// <summary>There is no animation: invoked after the first render and after each render caused by
    /// ResetSeriesAsync / UpdateSeriesAsync, so callers waiting for the animation to end are released.</summary>
    [Parameter] public EventCallback OnAnimationEnd { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    public IReadOnlyList<ApexPointSeries<TItem>> Series => _series;

    internal void Register(ApexPointSeries<TItem> s) { if (!_series.Contains(s)) _series.Add(s); }
    internal void Unregister(ApexPointSeries<TItem> s) => _series.Remove(s);

    internal string? ColorOf(ApexPointSeries<TItem> s)
    {
        var colors = Options?.Colors;
        int i = _series.IndexOf(s);
        return colors is { Count: > 0 } && i >= 0 ? colors[i % colors.Count] : null;
    }

    /// <summary>Re-renders the chart and its series from their current Items (arguments are ignored).</summary>
    public Task ResetSeriesAsync(bool keepZoom = true, bool animate = true) => UpdateSeriesAsync();

    /// <summary>Re-renders the chart and its series from their current Items.</summary>
    public Task UpdateSeriesAsync()
    {
        if (_disposed) return Task.CompletedTask;
        _notifyEnd = true;
        return InvokeAsync(() =>
        {
            if (_disposed) return;
            StateHasChanged();
            foreach (var s in _series.ToArray()) s.Refresh();
        });
    }

    protected override void BuildRenderTree(RenderTreeBuilder b)
    {
        b.OpenElement(0, "div");
        b.AddAttribute(1, "class", "apexcharts-stub");
        if (Height is not null)
            b.AddAttribute(2, "style", "min-height:" + (Height is string h ? h : Convert.ToString(Height, CultureInfo.InvariantCulture) + "px"));
        if (!string.IsNullOrEmpty(Title))
        {
            b.OpenElement(3, "div");
            b.AddAttribute(4, "class", "apexcharts-title");
            b.AddContent(5, Title);
            b.CloseElement();
        }
        b.OpenComponent<CascadingValue<ApexChart<TItem>>>(6);
        b.AddComponentParameter(7, "Value", this);
        b.AddComponentParameter(8, "IsFixed", true);
        b.AddComponentParameter(9, "ChildContent", ChildContent);
        b.CloseComponent();
        b.CloseElement();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender) await OnRendered.InvokeAsync();
        if (firstRender || _notifyEnd)
        {
            _notifyEnd = false;
            await OnAnimationEnd.InvokeAsync();
        }
    }

    public void Dispose() => _disposed = true;
}
