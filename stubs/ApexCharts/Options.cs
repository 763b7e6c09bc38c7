// Stand-in for the charting library Blazor-ApexCharts: no JavaScript renderer, the series render as HTML tables.
// Plain option classes and enums, only the members the pages set. Nothing reads them except Colors.
namespace ApexCharts;

public class ApexChartOptions<TItem> where TItem : class
{
    public Chart? Chart { get; set; }
    public Grid? Grid { get; set; }
    public List<string>? Colors { get; set; }
    public Markers? Markers { get; set; }
    public Stroke? Stroke { get; set; }
    public Legend? Legend { get; set; }
    public Theme? Theme { get; set; }
}

public class Chart { public Toolbar? Toolbar { get; set; } }
public class Toolbar { public bool? Show { get; set; } }

public class Grid
{
    public string? BorderColor { get; set; }
    public GridRow? Row { get; set; }
}

public class GridRow
{
    public List<string>? Colors { get; set; }
    public double? Opacity { get; set; }
}

public class Markers
{
    public ShapeEnum? Shape { get; set; }
    public double? Size { get; set; }
    public Opacity? FillOpacity { get; set; }
    public List<MarkersDiscrete>? Discrete { get; set; }
}

public class MarkersDiscrete
{
    public int SeriesIndex { get; set; }
    public int DataPointIndex { get; set; }
    public double? Size { get; set; }
    public string? FillColor { get; set; }
}

public class Opacity
{
    public Opacity(double value) : this(new[] { value }) { }
    public Opacity(double[] values) => Values = values;
    public double[] Values { get; }
}

public class Stroke
{
    public double? Width { get; set; }
    public Curve? Curve { get; set; }
}

public class Legend
{
    public LegendPosition? Position { get; set; }
    public Align? HorizontalAlign { get; set; }
    public bool? Floating { get; set; }
    public double? OffsetX { get; set; }
    public double? OffsetY { get; set; }
    public bool? Show { get; set; }
}

public class Theme
{
    public Mode? Mode { get; set; }
    public PaletteType? Palette { get; set; }
}

// The pages use both spellings of some members (older and newer versions of the library);
// the lower-case ones are aliases of the same value.
public enum SeriesType { Line, Area, Bar }
public enum Mode { Light, Dark }
public enum ShapeEnum { Circle, circle = Circle }
public enum Curve { Smooth, smooth = Smooth }
public enum LegendPosition { Top, Bottom, Left, left = Left }
public enum Align { Right, right = Right }
public enum PaletteType { Palette1, Palette4 }
