/*
 * Renders a routed Blazor page built on FrmDoc. It draws a three-line ApexCharts chart above the
 * base form content and drives that form's tree, grid and data loads. FrmInitialized fills the
 * tree from the company-branch endpoint. FrmTreeChange defines grid columns and filters for the
 * picked node, folding the route Id into a TreeCode filter. FrmLoadData rebuilds the chart
 * options, loads grid data, then swaps in new chart rows and refreshes the series. The render tree
 * and these loads share mChartMounthValues, mChartOptions and mChart.
 */
using ApexCharts;
using jalvibex.Client.FrameWork;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http.Json;

namespace jalvibex.Client.Pages
{
    /// <summary>
    /// The long constraint means a path whose last segment is not an integer does not match this
    /// page.
    /// </summary>
    [Route("/test/{Id:long}")]
    public class Test : FrmDoc
    {
        [Parameter]
        public long Id { get; set; }

        #region Chart
        /// <summary>
        /// Passed by reference as Items to all three series. FrmLoadData replaces the list rather
        /// than filling it, which is why the series need an explicit refresh.
        /// </summary>
        private List<ChartMounthValue> mChartMounthValues = new List<ChartMounthValue>();
        /// <summary>
        /// Stays null until SetChartOptions runs in FrmLoadData.
        /// </summary>
        private ApexChartOptions<ChartMounthValue> mChartOptions;
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is null until the chart has been
        /// rendered once.
        /// </summary>
        private ApexChart<ChartMounthValue>? mChart;
        private string mCharFormat = "N0";
        #endregion
        /// <summary>
        /// Holds one chart point per month. Value1, Value2 and Value3 feed the first, second and
        /// third line series, and Month is the shared x value.
        /// </summary>
        public class ChartMounthValue
        {
            public decimal? Value1 { get; set; }
            public decimal? Value2 { get; set; }
            public decimal? Value3 { get; set; }
            public string Month { get; set; }
        }

        /// <summary>
        /// Wraps the inherited rendering as a fragment so the override can place the base form
        /// content after the chart instead of replacing it.
        /// </summary>
        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ApexChart<ChartMounthValue>>(0);
            builder.AddComponentParameter(1, "Height", (object)200);
            builder.AddComponentParameter(2, "Title", "");
            builder.AddComponentParameter(3, "Options", mChartOptions);
            // Y-axis tick values go through GetYAxisLabel, so axis labels show no decimals.
            builder.AddComponentParameter(4, "FormatYAxisLabel", new Func<decimal, string>(GetYAxisLabel));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(seriesBuilder =>
            {
                // Each AddLineSeries call uses seven consecutive sequence numbers starting at its
                // argument, so 6, 14 and 22 give 6–12, 14–20 and 22–28 with no overlap. Any new
                // series needs a start past the previous range.
                AddLineSeries(seriesBuilder, 6, "Wykonanie, poprzedni rok", e => e.Value1);
                AddLineSeries(seriesBuilder, 14, "Wykonanie", e => e.Value2);
                AddLineSeries(seriesBuilder, 22, "Prognoza", e => e.Value3);
            }));
            // Uses sequence 29, after the last series range, and stores the chart instance that
            // FrmLoadData refreshes.
            builder.AddComponentReferenceCapture(29, value => mChart = (ApexChart<ChartMounthValue>)value);
            builder.CloseComponent();
            builder.AddContent(31, BaseContent);
        }

        /// <summary>
        /// Adds one line series bound to the shared row list, with valueSelector choosing which of
        /// the three values it plots.
        /// </summary>
        private void AddLineSeries(RenderTreeBuilder builder, int sequence, string name, Func<ChartMounthValue, decimal?> valueSelector)
        {
            builder.OpenComponent<ApexPointSeries<ChartMounthValue>>(sequence);
            builder.AddComponentParameter(sequence + 1, "Items", mChartMounthValues);
            builder.AddComponentParameter(sequence + 2, "Name", name);
            builder.AddComponentParameter(sequence + 3, "SeriesType", SeriesType.Line);
            builder.AddComponentParameter(sequence + 4, "XValue", new Func<ChartMounthValue, object>(e => e.Month));
            builder.AddComponentParameter(sequence + 5, "YValue", valueSelector);
            // Sums the chosen value over the items given. Enumerable.Sum skips nulls and yields 0
            // when all are null. For example, Value1 of 10 and 12 gives 22.
            builder.AddComponentParameter(sequence + 6, "YAggregate", new Func<IEnumerable<ChartMounthValue>, decimal?>(e => e.Sum(valueSelector)));
            builder.CloseComponent();
        }

        #region Chart
        /// <summary>
        /// With N0, 1234.4 becomes "1,234" under an en-US culture; the group separator follows the
        /// current culture.
        /// </summary>
        private string GetYAxisLabel(decimal value)
        {
            return value.ToString("N0"); // Format without decimals
        }

        private void SetChartOptions()
        {
            // Colors are applied in series order, so grey goes to the previous-year line, purple
            // to the second and near-black to the third.
            mChartOptions = new ApexChartOptions<ChartMounthValue>
            {
                Chart = new Chart
                {
                    Toolbar = new Toolbar
                    {
                        Show = false
                    }
                },
                Grid = new ApexCharts.Grid
                {
                    BorderColor = "#f3f3f3", 
                    Row = new GridRow
                    {
                        Colors = new List<string> { "#f3f3f3", "transparent" }, // For alternating row background
                        Opacity = 0.1
                    }
                },
                Colors = new List<string> { "#9c9a9c", "#8756fd","#010001" }, //series color
                Markers = new Markers
                {
                    Shape = ShapeEnum.Circle,
                    Size = 3,       // Initial point size
                    FillOpacity = new Opacity(0.8)
                },
                Stroke = new Stroke
                {
                    Width = 3,
                    Curve = Curve.Smooth
                },
                Legend = new Legend
                {
                    Position = LegendPosition.Left,
                    HorizontalAlign = Align.Right,
                    Floating = true,
                    OffsetX = -5,
                    OffsetY = -25
                },
                Theme = new Theme
                {
                    Mode = Mode.Dark,
                    Palette = PaletteType.Palette1
                }
            };
        }

        #endregion



        protected override async Task FrmInitialized()
        {
            await Menu();
            // Requests a re-render once the tree items have been added after the awaited call.
            StateHasChanged();

        }

        private async Task Menu()
        {
            // Each returned branch supplies its parent code, own code and display name for one
            // tree node.
            var myMenu = await PostAsync<List<CompanyBranchGetDto>>("api/budget/companybranch");

            // The fixed codes "1" and "G" are the values FrmTreeChange and FrmLoadData test for,
            // so renaming them here means changing those checks too.
            FrmAddTreeItem("", "1", "Nagłówek", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V8c0-1.1-.9-2-2-2h-8l-2-2z\"/>");
            FrmAddTreeItem("", "G", "Grupa kapitałowa", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V8c0-1.1-.9-2-2-2h-8l-2-2z\"/>");
            foreach (CompanyBranchGetDto myPos in myMenu)
            {

                // Branches attach under whatever PARENT the endpoint returns, which can be "G" or
                // another branch CODE.
                FrmAddTreeItem(myPos.PARENT, myPos.CODE, myPos.NAME_F, "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M10 4H4c-1.1 0-1.99.9-1.99 2L2 18c0 1.1.9 2 2 2h16c1.1 0 2-.9 2-2V8c0-1.1-.9-2-2-2h-8l-2-2z\"/>");

            }
        }

        protected override async Task FrmTreeChange(String pTreeCode)
        {
            // An empty code adds no columns or filters, and "1" is handled as a header node that
            // also adds none.
            if (pTreeCode != "")
            {
                if (pTreeCode == "1")
                {//Naglowek
                }
                else
                {
                    #region Budżet
                    // Columns are added in display order: two text columns, yearly totals,
                    // quarters, then months, with eDividerColumn entries separating the groups.
                    FrmAddGridColumn("DATA_SOURCE_TYPE_NAME", "Kontener / element budżetowy"        , enumFieldStyle.eText);
                    FrmAddGridColumn("DATA_SOURCE_TYPE_NAME_DONE", "Rodzaj"                          , enumFieldStyle.eText);

                    FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);
                    FrmAddGridColumn("PY", "Rocznie"                                                 , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PY12", "Narastająco"                                           , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PY12N", "Średnio"                                              , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PY12NP", "Wykonanie"                                           , enumFieldStyle.eNumber2);
                    FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);
                    FrmAddGridColumn("PQ1", "Kw. 1"                                                  , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PQ2", "Kw. 2"                                                  , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PQ3", "Kw. 3"                                                  , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PQ4", "Kw. 4"                                                  , enumFieldStyle.eNumber);
                    FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn);
                    FrmAddGridColumn("PM1", "Styczeń"                                                , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM2", "Luty"                                                   , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM3", "Marzec"                                                 , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM4", "Kwiecień"                                               , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM5", "Maj"                                                    , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM6", "Czerwiec"                                               , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM7", "Lipiec"                                                 , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM8", "Sierpień"                                               , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM9", "Wrzesień"                                               , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM10", "Październik"                                           , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM11", "Listopad"                                              , enumFieldStyle.eNumber);
                    FrmAddGridColumn("PM12", "Grudzień"                                              , enumFieldStyle.eNumber);


                    // Builds the tree filter value from the route Id and the node code. With Id 5,
                    // node "ABC" gives "G_5_ABC", while the group node "G" gives just "G_5".
                    String myCode = "G_" + Id.ToString() + "_" + pTreeCode;
                    if (pTreeCode == "G") myCode = "G_" + Id.ToString();

                    FrmAddGridFilter("TreeCode", "TreeCode", enumFilterType.eText, false, myCode);

                    // Adds a boolean filter named KONTENERY with the value "1".
                    FrmAddGridFilter("Tylko kontenery budżetowe", "KONTENERY", enumFilterType.eBool, true, "1");


                    #endregion

                }
            }
        }

        protected override async Task FrmLoadData(String pTreeCode)
        {
            // Options are rebuilt on every load, before any data request, so the chart always has
            // a non-null options object after the first load.
            SetChartOptions();
            if (pTreeCode != "")
            {
                if (pTreeCode == "1")
                {
                }
                else
                {
                    // Only nodes other than the empty code and "1" load grid data. The chart data
                    // below is reloaded for every code.
                    await FrmLoadCpf<CpfDataGridBudget>("api/budget/projectiondatacorelist", Id, "SPR_ROCZNE", pTreeCode);
                }
            }

            //wykres
            mChartMounthValues = await getChartData();
            // Series Items hold the list reference passed at the last render; after
            // mChartMounthValues is replaced with a new list, this call redraws the series from
            // their Items. Before the page's first render the reference capture has not set
            // mChart yet, and the series take their Items when they are first drawn.
            if (mChart != null)
            {
                await mChart.UpdateSeriesAsync();
            }
        }

        /// <summary>
        /// Returns a new list with two fixed months on every call, so each load gives the series a
        /// fresh list reference.
        /// </summary>
        private async Task<List<ChartMounthValue>> getChartData()
        {
            List<ChartMounthValue> myValue = new List<ChartMounthValue>();
            myValue.Add(new ChartMounthValue { Value1=10, Value2 = 20, Value3=15, Month = "Styczeń" });
            myValue.Add(new ChartMounthValue { Value1 = 12, Value2 = 14, Value3 = 25, Month = "Luty" });

            return myValue;
        }

    }


}
