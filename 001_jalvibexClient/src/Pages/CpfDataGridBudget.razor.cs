/*
 * Renders a budget report page with an optional filter bar, a virtualized grid of
 * ProjectionDataCoreGetDto rows and, for one endpoint, charts of the row the user clicks.
 * CpnInitialized reads mObject1, mObject2, mObject3 and mString from the base component, along
 * with the window height, the projection header and the filter choices saved in local storage.
 * LoadData then posts the filters, flattened by FlattenFilters, to the URI in mString and stores
 * the answer in DataGridItems. Per column and per selected view, UkryjKolume, mCellClassFunc,
 * mCellStyleFunc, GetValue and GetIcon hide, style and format each cell. A single row click
 * rebuilds chart data from the three rows of that row's MAIN_ID group, and a double click on a
 * month column opens an account-plan dialog; Logic keeps chart visibility, grid height and the
 * button label in step with mHideChart.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Net.Http.Json;
using dto;
using ApexCharts;
using System.Net;

#pragma warning disable CA1416
namespace jalvibex.Client.Pages
{
    /// <summary>
    /// Extends CpnBase and uses these of its members: mObject1, mObject2, mObject3, mString,
    /// mBreadcrumb, GetBreadcrumb, onFilterEvent, mDataGridFilters and mDataGridColumns. The fields
    /// below are set by CpnInitialized, LoadData, Logic and the click handlers, and BuildRenderTree
    /// only reads them.
    /// </summary>
    public class CpfDataGridBudget : CpnBase
    {

        /// <summary>
        /// Supplies the local-storage reads and writes (LSGet, LSSet) behind the persisted filter
        /// choices and the dark-mode flag, and LogAdd, which records exceptions thrown while
        /// loading grid data.
        /// </summary>
        [Inject]
        public gfBase _gfBase { get; set; }
        [Inject]
        public HttpClient _httpClient { get; set; }
        /// <summary>
        /// Used in one place: LoadData sends the browser to /login when the data endpoint answers
        /// 401 Unauthorized.
        /// </summary>
        [Inject]
        private NavigationManager? _navigation { get; set; }
        /// <summary>
        /// Opens DialogDataCoreAcountPlan when a month cell is double-clicked and a branch id is
        /// known.
        /// </summary>
        [Inject]
        private IDialogService DialogService { get; set; } = null!;
        /// <summary>
        /// Provides the window height that Logic turns into the grid height; CpnInitialized
        /// swallows any failure of this call.
        /// </summary>
        [Inject]
        private jalvibex.Extensions.JavaScriptInterop? jsInterop { get; set; }


        /// <summary>
        /// Loaded once in CpnInitialized. NameF and DateYearVer build the breadcrumb text, and
        /// DateYear is passed to the account-plan dialog as the year. On any load failure it is an
        /// empty DTO.
        /// </summary>
        ProjectionHeaderDto mProjectionHeader = new ProjectionHeaderDto();


        private bool mIsKontener = false;

        /// <summary>
        /// Text of the chart toggle button. Logic sets it from mHideChart, so it stays empty until
        /// Logic first runs.
        /// </summary>
        private string mCharButtonLabel= "";

        /// <summary>
        /// Field name of the column whose cell or col element was clicked last, set by RowClicked.
        /// myRowClick reads it on a double click to decide whether a month was clicked and which
        /// one.
        /// </summary>
        private string mDataGridColumn = "";

        /// <summary>
        /// Holds mObject2 as a string. Only the value "SPR_ROCZNE" makes BuildRenderTree show the
        /// filter bar with the selects, checkboxes and chart button.
        /// </summary>
        private string mType = "";

        /// <summary>
        /// Set by myChart when it starts a chart update and cleared by HandleAnimationEnd when the
        /// chart's animation ends. While it is true, row clicks do not rebuild the chart.
        /// </summary>
        private bool mIsChartInAnimation = false;

        /// <summary>
        /// Window height in pixels from JavaScript, or 0 when that call fails. Logic subtracts the
        /// space left for the charts or the filter bar from it.
        /// </summary>
        private int mHeight = 0;

        /// <summary>
        /// Branch id parsed from the fourth underscore-separated part of mObject3 when the third
        /// part is "B". While it is null, a double click opens no dialog.
        /// </summary>
        private long? mBranchId = null;


        /// <summary>
        /// These three hold the Grupowanie, Kontener and Widok select values. They are restored
        /// from and saved to local storage under the same key names, and FlattenFilters sends them
        /// as the last three Param properties.
        /// </summary>
        private string mFilter_selectGrupowanie = "";
        private string mFilter_selectKontener = "";
        private string mFilter_selectWidok = "";


        /// <summary>
        /// The user's chart choice, persisted under Filter_onClickShowHideChart. Logic derives
        /// mIsChart from it.
        /// </summary>
        private bool mHideChart = false;


        /// <summary>
        /// Flipped only by OpenDialog and Submit; dialogOptions sits beside it.
        /// </summary>
        private bool visible;

        private DialogOptions dialogOptions = new() { FullWidth = true };


        /// <summary>
        /// Read once in CpnInitialized from local storage key isDarkMode, where only the exact
        /// string "true" gives dark. It picks the background classes, the -dark or -light suffix of
        /// cell classes and the chart colors.
        /// </summary>
        private bool mIsDarkMode = false;


        private string mFilter_kontener = "";

        /// <summary>
        /// SetChartOptions replaces these options objects. mChart is filled by the component
        /// reference capture while the W1 line chart is rendered, and it stays default until then.
        /// </summary>
        private ApexCharts.ApexChartOptions<ChartMounthValue> mChartOptions = new();
        private ApexCharts.ApexChart<ChartMounthValue> mChart = default!;
        
        
        /// <summary>
        /// Options and captured reference for the yearly-target bar chart. The reference exists
        /// only once the non-W1 chart branch has rendered.
        /// </summary>
        private ApexCharts.ApexChartOptions<ChartCelRocznyValue> mChartOptionsCelRoczny = new();
        private ApexCharts.ApexChart<ChartCelRocznyValue> mChartCelRoczny = default!;


        /// <summary>
        /// Options and captured reference for the cumulative-target bar chart. Like the yearly one,
        /// it is captured only in the non-W1 branch.
        /// </summary>
        private ApexCharts.ApexChartOptions<ChartCelNarastajacoValue> mChartOptionsCelNarastajaco = new();
        private ApexCharts.ApexChart<ChartCelNarastajacoValue> mChartCelNarastajaco = default!;

        /// <summary>
        /// Starting grid height, used until Logic computes one from the window height.
        /// </summary>
        private string mDatagGridHeight = "700px";

        /// <summary>
        /// Options for the Kontener select, one item per entry keyed by its Id. On any load failure
        /// the list is empty, which leaves only the "Wszystkie" option.
        /// </summary>
        private List<DataSourceTypeDto> mSelectDataSourceTypes = [];


        /// <summary>
        /// Whether the chart area is rendered. Logic allows it only when the chart is not hidden
        /// and mString is the projectiondatacorelist endpoint, and myChart also clears it briefly
        /// while it swaps the series data.
        /// </summary>
        private bool mIsChart = true;


        /// <summary>
        /// Twelve month points for the W1 line chart, rebuilt by getChartData on each
        /// chart-updating row click.
        /// </summary>
        List<ChartMounthValue> mChartMounthValues = [];
        /// <summary>
        /// One month on the line chart. Value1, Value2 and Value3 feed the three series in that
        /// order, and Month is the x-axis label.
        /// </summary>
        public class ChartMounthValue
        {
            public decimal? Value1 { get; set; }
            public decimal? Value2 { get; set; }
            public decimal? Value3 { get; set; }
            public string? Month { get; set; }
        }

        /// <summary>
        /// Numeric format string for y-axis labels. Each chart data builder sets it to N0, or to N2
        /// for M rows that have a DATA_SOURCE_TYPE_POS_NR, so the most recent build decides the
        /// labels.
        /// </summary>
        string mCharFormat = "N0";

        /// <summary>
        /// Three bars of the yearly-target chart, one per row of the clicked group, taken from PY.
        /// </summary>
        List<ChartCelRocznyValue> mChartCelRocznyValues = [];
        /// <summary>
        /// One bar. Opis is the x label, and FDone (0, 1 or 2) picks the bar color through
        /// GetColorChartCel.
        /// </summary>
        public class ChartCelRocznyValue
        {
            public decimal? Value { get; set; }
            public string? Opis { get; set; }
            public int FDone { get; set; }
        }


        /// <summary>
        /// Three bars of the cumulative-target chart, one per row of the clicked group, taken from
        /// PY12.
        /// </summary>
        List<ChartCelNarastajacoValue> mChartCellNarastajacoValues = [];
        public class ChartCelNarastajacoValue
        {
            public decimal? Value { get; set; }
            public string? Opis { get; set; }
            public int FDone { get; set; }
        }


        /// <summary>
        /// Grid rows, replaced as a whole when the endpoint answers 200. The chart builders look up
        /// rows in it by MAIN_ID.
        /// </summary>
        List<ProjectionDataCoreGetDto> DataGridItems = [];

        /// <summary>
        /// Request body for LoadData, created anew by every FlattenFilters call.
        /// </summary>
        private FilterDto mFilters = new FilterDto();

        /// <summary>
        /// True only while LoadData has a request outstanding; it drives the spinner rendered below
        /// the page content.
        /// </summary>
        private bool mIsProgress = false;

        /// <summary>
        /// Gates the filter bar, grid and charts. LoadData clears it at the start and sets it again
        /// only after a response arrives without an exception.
        /// </summary>
        private bool mIsVisible = false;



        /// <summary>
        /// The integer passed with each builder call is a sequence number that Blazor's diff uses
        /// to match nodes between renders. Each one must stay unique and tied to its call site;
        /// reusing or renumbering them can make components swap state or rebuild. The numbers do
        /// not need to be contiguous or in order.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder pRenderTreeBuilder)
        {
            pRenderTreeBuilder.OpenElement(0, "div");
            // The outer div takes the dark or light background class, and the grid, its group rows
            // and its cells repeat the same choice.
            pRenderTreeBuilder.AddAttribute(1, "class", (mIsDarkMode ? "myBackgroundD" : "myBackgroundL"));
            // Everything except the progress spinner depends on this flag. Before the first load
            // completes, after an empty URI or after a failed load, the page shows only the
            // spinner while loading and otherwise nothing.
            if (mIsVisible == true)
            {
                // The filter bar is rendered only for mType "SPR_ROCZNE"; other types get the grid
                // and chart without any way to change filters.
                if (mType == "SPR_ROCZNE")
                {

                    pRenderTreeBuilder.OpenComponent<CpnPaper>(2);
                    pRenderTreeBuilder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                        __builder2.OpenComponent<MudGrid>(4);
                        __builder2.AddAttribute(5, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                            __builder3.OpenComponent<MudItem>(6);
                            __builder3.AddComponentParameter(7, "xs", (int)(12));
                            __builder3.AddComponentParameter(8, "sm", (int)(3));
                            __builder3.AddComponentParameter(9, "Class", "pa-4");
                            __builder3.AddAttribute(10, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<CpnSelect<string>>(11);
                                __builder4.AddComponentParameter(12, "Label", "Widok");
                                // SelectedValuesChanged saves the pick and reloads data, while
                                // ValueChanged keeps mFilter_selectWidok in sync. W1 to W4 decide
                                // the hidden columns, the divider cell classes, which chart is
                                // shown and the last Param sent to the API.
                                __builder4.AddComponentParameter(13, "SelectedValuesChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IEnumerable<string>>(this, (args) => OnSelectedValuesChanged(args, "Filter_selectWidok")));
                                __builder4.AddComponentParameter(14, "ListClass", "custom-select-list-item");
                                __builder4.AddComponentParameter(15, "Value", mFilter_selectWidok);
                                __builder4.AddComponentParameter(16, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => mFilter_selectWidok = __value, mFilter_selectWidok)));
                                __builder4.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.OpenComponent<MudSelectItem<string>>(18);
                                    __builder5.AddComponentParameter(19, "Value", "W1");
                                    __builder5.AddAttribute(20, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddMarkupContent(21, "Domyślny");
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                    __builder5.AddMarkupContent(22, "\n                            ");
                                    __builder5.OpenComponent<MudSelectItem<string>>(23);
                                    __builder5.AddComponentParameter(24, "Value", "W2");
                                    __builder5.AddAttribute(25, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddContent(26, "Cel - " + (string?)("Wszystkie kontenery"));
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                    __builder5.AddMarkupContent(27, "\n                            ");
                                    __builder5.OpenComponent<MudSelectItem<string>>(28);
                                    __builder5.AddComponentParameter(29, "Value", "W3");
                                    __builder5.AddAttribute(30, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddMarkupContent(31, "Cel - Marża III stopnia");
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                    __builder5.AddMarkupContent(32, "\n                            ");
                                    __builder5.OpenComponent<MudSelectItem<string>>(33);
                                    __builder5.AddComponentParameter(34, "Value", "W4");
                                    __builder5.AddAttribute(35, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddContent(36, "Cel - " + (string?)("Wynik"));
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(37, "\n                    ");
                            __builder3.OpenComponent<MudItem>(38);
                            __builder3.AddComponentParameter(39, "xs", (int)(12));
                            __builder3.AddComponentParameter(40, "sm", (int)(3));
                            __builder3.AddComponentParameter(41, "Class", "pa-4");
                            __builder3.AddAttribute(42, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<CpnSelect<string>>(43);
                                __builder4.AddComponentParameter(44, "Label", "Grupowanie");
                                // G1 is sent to the API as the string "True" and G2 as "False";
                                // see FlattenFilters.
                                __builder4.AddComponentParameter(45, "SelectedValuesChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IEnumerable<string>>(this, (args) => OnSelectedValuesChanged(args, "Filter_selectGrupowanie")));
                                __builder4.AddComponentParameter(46, "ListClass", "custom-select-list-item");
                                __builder4.AddComponentParameter(47, "Value", mFilter_selectGrupowanie);
                                __builder4.AddComponentParameter(48, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => mFilter_selectGrupowanie = __value, mFilter_selectGrupowanie)));
                                __builder4.AddAttribute(49, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.OpenComponent<MudSelectItem<string>>(50);
                                    __builder5.AddComponentParameter(51, "Value", "G1");
                                    __builder5.AddAttribute(52, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddMarkupContent(53, "Domyślny");
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                    __builder5.AddMarkupContent(54, "\n                                ");
                                    __builder5.OpenComponent<MudSelectItem<string>>(55);
                                    __builder5.AddComponentParameter(56, "Value", "G2");
                                    __builder5.AddAttribute(57, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddMarkupContent(58, "Z elementami budżetowymi");
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(59, "\n                    ");
                            __builder3.OpenComponent<MudItem>(60);
                            __builder3.AddComponentParameter(61, "xs", (int)(12));
                            __builder3.AddComponentParameter(62, "sm", (int)(3));
                            __builder3.AddComponentParameter(63, "Class", "pa-4");
                            __builder3.AddAttribute(64, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<CpnSelect<string>>(65);
                                __builder4.AddComponentParameter(66, "Label", "Kontener");
                                __builder4.AddComponentParameter(67, "SelectedValuesChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IEnumerable<string>>(this, (args) => OnSelectedValuesChanged(args, "Filter_selectKontener")));
                                __builder4.AddComponentParameter(68, "ListClass", "custom-select-list-item");
                                __builder4.AddComponentParameter(69, "Value", mFilter_selectKontener);
                                __builder4.AddComponentParameter(70, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => mFilter_selectKontener = __value, mFilter_selectKontener)));
                                __builder4.AddAttribute(71, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.OpenComponent<MudSelectItem<string>>(72);
                                    // "0" is the all-containers option and also the default that
                                    // CpnInitialized uses when nothing is stored, so a first visit
                                    // selects it.
                                    __builder5.AddComponentParameter(73, "Value", "0");
                                    __builder5.AddAttribute(74, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                        __builder6.AddContent(75, "Wszystkie");
                                    }
                                    ));
                                    __builder5.CloseComponent();
                                    // Each data source type becomes an option whose value is its
                                    // Id as text, which is what FlattenFilters passes on
                                    // unchanged.
                                    foreach (DataSourceTypeDto myValue in mSelectDataSourceTypes)
                                    {
                                        __builder5.OpenComponent<MudSelectItem<string>>(76);
                                        __builder5.AddComponentParameter(77, "Value", myValue.Id.ToString());
                                        __builder5.AddAttribute(78, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                            __builder6.AddContent(79, myValue.Name);
                                        }
                                        ));
                                        __builder5.CloseComponent();
                                    }
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(80, "\n                    ");
                            __builder3.OpenComponent<MudItem>(81);
                            __builder3.AddComponentParameter(82, "xs", (int)(12));
                            __builder3.AddComponentParameter(83, "sm", (int)(2));
                            __builder3.AddComponentParameter(84, "Class", "pa-4");
                            // The page's visible checkbox filters; a change goes to onClickCheckBox.
                            __builder3.AddAttribute(222, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                foreach (DataGridFilter myFilter in mDataGridFilters.Where(f => f.IsVisible && f.Type == enumFilterType.eBool))
                                {
                                    __builder4.OpenComponent<MudCheckBox<bool>>(223);
                                    __builder4.AddComponentParameter(224, "Label", myFilter.Title);
                                    __builder4.AddComponentParameter(225, "Value", myFilter.ValueBool);
                                    // ValueBool is written before onClickCheckBox runs, so a
                                    // reload through FlattenFilters, or the KW event string,
                                    // carries the new state rather than the old one.
                                    __builder4.AddComponentParameter(226, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, (v) => { myFilter.ValueBool = v; return onClickCheckBox(myFilter.Code!, v); }));
                                    __builder4.CloseComponent();
                                }
                            }
                            ));
                            __builder3.CloseComponent();
                            __builder3.AddMarkupContent(85, "\n                    ");
                            __builder3.OpenComponent<MudItem>(86);
                            __builder3.AddComponentParameter(87, "xs", (int)(12));
                            __builder3.AddComponentParameter(88, "sm", (int)(1));
                            __builder3.AddComponentParameter(89, "Class", "pa-4");
                            __builder3.AddAttribute(90, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                __builder4.OpenComponent<MudButton>(91);
                                __builder4.AddComponentParameter(92, "Size", MudBlazor.Size.Small);
                                __builder4.AddComponentParameter(93, "Style", "text-transform:none");
                                __builder4.AddComponentParameter(94, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3.5 18.49l6-6.01 4 4L22 6.92l-1.41-1.41-7.09 7.97-4-4L2 16.99z\"/>");
                                __builder4.AddComponentParameter(95, "Variant", Variant.Outlined);
                                // Toggles the chart without reloading data; the label comes from
                                // mCharButtonLabel.
                                __builder4.AddComponentParameter(96, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClickShowHideChart));
                                __builder4.AddAttribute(97, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                    __builder5.AddContent(98, mCharButtonLabel);
                                }
                                ));
                                __builder4.CloseComponent();
                            }
                            ));
                            __builder3.CloseComponent();
                        }
                        ));
                        __builder2.CloseComponent();
                    }
                    ));
                    pRenderTreeBuilder.CloseComponent();
                }
                // The grid is rendered whenever mIsVisible is true, whatever the filter bar and
                // chart settings are.
                pRenderTreeBuilder.OpenComponent<CpnPaper>(99);
                pRenderTreeBuilder.AddAttribute(100, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                    __builder2.OpenComponent<MudDataGrid<ProjectionDataCoreGetDto>>(101);
                    __builder2.AddComponentParameter(102, "HeaderClass", "custom-data-grid-header");
                    __builder2.AddComponentParameter(103, "RowClass", "custom-data-grid-row");
                    __builder2.AddComponentParameter(104, "GroupClass", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
                    __builder2.AddComponentParameter(105, "class", (mIsDarkMode ? "myBackgroundD" : "myBackgroundL"));
                    __builder2.AddComponentParameter(106, "Items", DataGridItems);
                    __builder2.AddComponentParameter(107, "RowClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DataGridRowClickEventArgs<ProjectionDataCoreGetDto>>(this, myRowClick));
                    // Filtering and sorting are off, so rows appear in the order the API returns
                    // them, separator rows included.
                    __builder2.AddComponentParameter(108, "Filterable", false);
                    __builder2.AddComponentParameter(109, "SortMode", SortMode.None);
                    __builder2.AddComponentParameter(110, "Groupable", true);
                    // Height comes from Logic as text such as "630px", and the header stays fixed
                    // while virtualized rows scroll under it.
                    __builder2.AddComponentParameter(111, "Height", mDatagGridHeight);
                    __builder2.AddComponentParameter(112, "Virtualize", true);
                    __builder2.AddComponentParameter(113, "FixedHeader", true);
                    __builder2.AddComponentParameter(114, "Hover", true);
                    __builder2.AddAttribute(115, "ColGroup", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        // One col element per configured column; clicking it records the column
                        // the same way a cell click does.
                        foreach (DataGridColumn c in mDataGridColumns)
                        {
                            string myStyle = "";
                            if (c.Width.HasValue)
                            {   
                                // A column with Width 120 gets "width: 120px;"; a column without
                                // Width gets a plain col with no style.
                                myStyle = "width: " + c.Width.ToString() + "px;";              
                            }
                            if (myStyle != "")
                            {
                                __builder3.OpenElement(116, "col");
                                __builder3.AddAttribute(117, "style", myStyle);
                                __builder3.AddAttribute(118, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RowClicked(c.Field)));
                                __builder3.CloseElement();
                            }
                            else
                            {
                                __builder3.OpenElement(119, "col");
                                __builder3.AddAttribute(120, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RowClicked(c.Field)));
                                __builder3.CloseElement();
                            }
                        }
                    }
                    ));
                    __builder2.AddAttribute(121, "Columns", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                        // Each configured column becomes a template column. Its visibility, class
                        // and style are computed per row and per render, so changing the Widok
                        // select changes the grid on the next render.
                        foreach (DataGridColumn c in mDataGridColumns)
                        {
                            __builder3.OpenComponent<TemplateColumn<ProjectionDataCoreGetDto>>(122);
                            __builder3.AddComponentParameter(123, "Tag", c.Field);
                            // Hidden is true unless UkryjKolume allows the column in the current
                            // view; an unknown view hides every column.
                            __builder3.AddComponentParameter(124, "Hidden", UkryjKolume(c));
                            __builder3.AddComponentParameter(125, "CellClassFunc", new Func<ProjectionDataCoreGetDto, string>(x => mCellClassFunc(x, c.Field, c.Style, c.Width)));
                            __builder3.AddComponentParameter(126, "HeaderClass", "custom-data-grid-template-header-col-" + ((string?)(c.Field)) + " custom-data-grid-template-header");
                            __builder3.AddComponentParameter(127, "CellClass", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
                            __builder3.AddComponentParameter(128, "Title", c.Title);
                            __builder3.AddComponentParameter(129, "CellStyleFunc", new Func<ProjectionDataCoreGetDto, string>(x => mCellStyleFunc(x, c.Field, c.Style, c.Width)));
                            // Header style depends only on the column style; see mHeaderStyle.
                            __builder3.AddComponentParameter(130, "HeaderStyle", mHeaderStyle(c.Field, c.Style));
                            __builder3.AddAttribute(131, "CellTemplate", (Microsoft.AspNetCore.Components.RenderFragment<MudBlazor.CellContext<ProjectionDataCoreGetDto>>)((context) => (__builder4) => {
                                // Icon columns show an icon only on non-separator rows; separator
                                // rows fall through to the text branch.
                                if (c.Style == enumFieldStyle.eIcon && context.Item.F_SEPARATOR == 0)
                                {

                                    string myIcon = GetIcon(context.Item, c.Code, c.Style);
                                    // GetIcon returns "G" for the success-colored icon, "R" for
                                    // the error-colored icon and an empty string for no icon.
                                    if (myIcon == "G")
                                    {
                                        __builder4.OpenComponent<MudBlazor.MudIcon>(132);
                                        __builder4.AddComponentParameter(133, "Icon", (string?)("<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M1 21h4V9H1v12zm22-11c0-1.1-.9-2-2-2h-6.31l.95-4.57.03-.32c0-.41-.17-.79-.44-1.06L14.17 1 7.59 7.59C7.22 7.95 7 8.45 7 9v10c0 1.1.9 2 2 2h9c.83 0 1.54-.5 1.84-1.22l3.02-7.05c.09-.23.14-.47.14-.73v-2z\"/>"));
                                        __builder4.AddComponentParameter(134, "Color", MudBlazor.Color.Success);
                                        __builder4.AddComponentParameter(135, "Style", "font-size: 0.8rem;");
                                        __builder4.CloseComponent();
                                    }
                                    if (myIcon == "R")
                                    {
                                        __builder4.OpenComponent<MudBlazor.MudIcon>(136);
                                        __builder4.AddComponentParameter(137, "Icon", (string?)("<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 3H6c-.83 0-1.54.5-1.84 1.22l-3.02 7.05c-.09.23-.14.47-.14.73v2c0 1.1.9 2 2 2h6.31l-.95 4.57-.03.32c0 .41.17.79.44 1.06L9.83 23l6.59-6.59c.36-.36.58-.86.58-1.41V5c0-1.1-.9-2-2-2zm4 0v12h4V3h-4z\"/>"));
                                        __builder4.AddComponentParameter(138, "Color", MudBlazor.Color.Error);
                                        __builder4.AddComponentParameter(139, "Style", "font-size: 0.8rem;");
                                        __builder4.CloseComponent();
                                    }
                                }
                                else
                                {
                                    // The click handler on the cell's div records the column, and
                                    // the grid's row click handler reads that record on a double
                                    // click.
                                    __builder4.OpenElement(140, "div");
                                    __builder4.AddAttribute(141, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RowClicked(c.Field)));
                                    // GetValue never throws into rendering; a formatting failure
                                    // shows "Errr" in the cell.
                                    __builder4.AddContent(142, GetValue(context.Item, c.Field, c.Style));
                                    __builder4.CloseElement();
                                }
                            }
                            ));
                            __builder3.CloseComponent();
                        }
                    }
                    ));
                    __builder2.CloseComponent();
                }
                ));
                pRenderTreeBuilder.CloseComponent();



                // Chart area. mIsChart can only be true for the projectiondatacorelist endpoint
                // with the chart not hidden, or briefly false while myChart swaps data.
                if (mIsChart)
                {
                    pRenderTreeBuilder.OpenComponent<CpnPaper>(143);
                    pRenderTreeBuilder.AddAttribute(144, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {

                        // View W1 shows one monthly line chart; any other view shows the two
                        // target bar charts side by side, half width each from sm upward.
                        if (mFilter_selectWidok == "W1")
                        {
                            __builder2.OpenComponent<ApexChart<ChartMounthValue>>(145);
                            __builder2.AddComponentParameter(146, "Height", (object?)(200));
                            __builder2.AddComponentParameter(147, "Title", (string?)(""));
                            __builder2.AddComponentParameter(148, "Options", mChartOptions);
                            __builder2.AddComponentParameter(149, "OnAnimationEnd", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, HandleAnimationEnd));
                            // Y-axis labels use mCharFormat, so they switch between whole numbers
                            // and two decimals with the last clicked row.
                            __builder2.AddComponentParameter(150, "FormatYAxisLabel", (System.Func<decimal, string>)GetYAxisLabel);
                            __builder2.AddAttribute(151, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                __builder3.OpenComponent<ApexPointSeries<ChartMounthValue>>(152);
                                __builder3.AddComponentParameter(153, "Items", mChartMounthValues);
                                // The three series read the same list; Value1, Value2 and Value3
                                // map to "Wykonanie, poprzedni rok", "Wykonanie" and "Prognoza"
                                // and take colors from mChartOptions.Colors in that order.
                                __builder3.AddComponentParameter(154, "Name", (string?)("Wykonanie, poprzedni rok"));
                                __builder3.AddComponentParameter(155, "SeriesType", (global::ApexCharts.SeriesType)(SeriesType.Line));
                                __builder3.AddComponentParameter(156, "XValue", (System.Func<ChartMounthValue, object>)(e => e.Month));
                                __builder3.AddComponentParameter(157, "YValue", (System.Func<ChartMounthValue, decimal?>)(e => e.Value1));
                                __builder3.AddComponentParameter(158, "YAggregate", (System.Func<IEnumerable<ChartMounthValue>, decimal?>)(e => e.Sum(c => c.Value1)));
                                __builder3.CloseComponent();
                                __builder3.AddMarkupContent(159, "\n              \n                    ");
                                __builder3.OpenComponent<ApexPointSeries<ChartMounthValue>>(160);
                                __builder3.AddComponentParameter(161, "Items", mChartMounthValues);
                                __builder3.AddComponentParameter(162, "Name", (string?)("Wykonanie"));
                                __builder3.AddComponentParameter(163, "SeriesType", (global::ApexCharts.SeriesType)(SeriesType.Line));
                                __builder3.AddComponentParameter(164, "XValue", (System.Func<ChartMounthValue, object>)(e => e.Month));
                                __builder3.AddComponentParameter(165, "YValue", (System.Func<ChartMounthValue, decimal?>)(e => e.Value2));
                                __builder3.AddComponentParameter(166, "YAggregate", (System.Func<IEnumerable<ChartMounthValue>, decimal?>)(e => e.Sum(c => c.Value2)));
                                __builder3.CloseComponent();
                                __builder3.AddMarkupContent(167, "\n\n                    ");
                                __builder3.OpenComponent<ApexPointSeries<ChartMounthValue>>(168);
                                __builder3.AddComponentParameter(169, "Items", mChartMounthValues);
                                __builder3.AddComponentParameter(170, "Name", (string?)("Prognoza"));
                                __builder3.AddComponentParameter(171, "SeriesType", (global::ApexCharts.SeriesType)(SeriesType.Line));
                                __builder3.AddComponentParameter(172, "XValue", (System.Func<ChartMounthValue, object>)(e => e.Month));
                                __builder3.AddComponentParameter(173, "YValue", (System.Func<ChartMounthValue, decimal?>)(e => e.Value3));
                                __builder3.AddComponentParameter(174, "YAggregate", (System.Func<IEnumerable<ChartMounthValue>, decimal?>)(e => e.Sum(c => c.Value3)));
                                __builder3.CloseComponent();
                            }
                            ));
                            // This capture is the only place mChart is assigned. myChart calls it
                            // in view W1, which is also the only view that renders this chart.
                            __builder2.AddComponentReferenceCapture(175, (__value) => {
                                mChart = (ApexChart<ChartMounthValue>)__value;
                            }
                            );
                            __builder2.CloseComponent();
                        }
                        else
                        {
                            __builder2.OpenComponent<MudGrid>(176);
                            __builder2.AddAttribute(177, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                                __builder3.OpenComponent<MudItem>(178);
                                __builder3.AddComponentParameter(179, "xs", (int)(12));
                                __builder3.AddComponentParameter(180, "sm", (int)(6));
                                __builder3.AddAttribute(181, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                    __builder4.OpenComponent<ApexChart<ChartCelRocznyValue>>(182);
                                    __builder4.AddComponentParameter(183, "Height", (object?)(200));
                                    __builder4.AddComponentParameter(184, "Title", (string?)(""));
                                    __builder4.AddComponentParameter(185, "Options", mChartOptionsCelRoczny);
                                    __builder4.AddComponentParameter(186, "OnAnimationEnd", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, HandleAnimationEnd));
                                    __builder4.AddComponentParameter(187, "FormatYAxisLabel", (System.Func<decimal, string>)GetYAxisLabel);
                                    __builder4.AddAttribute(188, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                        __builder5.OpenComponent<ApexPointSeries<ChartCelRocznyValue>>(189);
                                        __builder5.AddComponentParameter(190, "Items", mChartCelRocznyValues);
                                        __builder5.AddComponentParameter(191, "Name", (string?)("Cel roczny"));
                                        __builder5.AddComponentParameter(192, "SeriesType", (global::ApexCharts.SeriesType)(SeriesType.Bar));
                                        __builder5.AddComponentParameter(193, "XValue", (System.Func<ChartCelRocznyValue, object>)(e => e.Opis));
                                        __builder5.AddComponentParameter(194, "YValue", (System.Func<ChartCelRocznyValue, decimal?>)(e => e.Value));
                                        __builder5.AddComponentParameter(195, "YAggregate", (System.Func<IEnumerable<ChartCelRocznyValue>, decimal?>)(e => e.Sum(c => c.Value)));
                                        // Bar color depends on each bar's FDone; see
                                        // GetColorChartCel.
                                        __builder5.AddComponentParameter(196, "PointColor", (System.Func<ChartCelRocznyValue, string>)(e => GetColorChartCel(e.FDone)));
                                        __builder5.CloseComponent();
                                    }
                                    ));
                                    // Captured only in the non-W1 branch. myChart uses it only
                                    // when the view is not W1.
                                    __builder4.AddComponentReferenceCapture(197, (__value) => {
                                        mChartCelRoczny = (ApexChart<ChartCelRocznyValue>)__value;
                                    }
                                    );
                                    __builder4.CloseComponent();
                                }
                                ));
                                __builder3.CloseComponent();
                                __builder3.AddMarkupContent(198, "\n                    ");
                                __builder3.OpenComponent<MudItem>(199);
                                __builder3.AddComponentParameter(200, "xs", (int)(12));
                                __builder3.AddComponentParameter(201, "sm", (int)(6));
                                __builder3.AddAttribute(202, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                                    __builder4.OpenComponent<ApexChart<ChartCelNarastajacoValue>>(203);
                                    __builder4.AddComponentParameter(204, "Height", (object?)(200));
                                    __builder4.AddComponentParameter(205, "Title", (string?)(""));
                                    __builder4.AddComponentParameter(206, "Options", mChartOptionsCelNarastajaco);
                                    __builder4.AddComponentParameter(207, "OnAnimationEnd", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, HandleAnimationEnd));
                                    __builder4.AddComponentParameter(208, "FormatYAxisLabel", (System.Func<decimal, string>)GetYAxisLabel);
                                    __builder4.AddAttribute(209, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                                        __builder5.OpenComponent<ApexPointSeries<ChartCelNarastajacoValue>>(210);
                                        __builder5.AddComponentParameter(211, "Items", mChartCellNarastajacoValues);
                                        __builder5.AddComponentParameter(212, "Name", (string?)("Cel narastająco"));
                                        __builder5.AddComponentParameter(213, "SeriesType", (global::ApexCharts.SeriesType)(SeriesType.Bar));
                                        __builder5.AddComponentParameter(214, "XValue", (System.Func<ChartCelNarastajacoValue, object>)(e => e.Opis));
                                        __builder5.AddComponentParameter(215, "YValue", (System.Func<ChartCelNarastajacoValue, decimal?>)(e => e.Value));
                                        __builder5.AddComponentParameter(216, "YAggregate", (System.Func<IEnumerable<ChartCelNarastajacoValue>, decimal?>)(e => e.Sum(c => c.Value)));
                                        __builder5.AddComponentParameter(217, "PointColor", (System.Func<ChartCelNarastajacoValue, string>)(e => GetColorChartCel(e.FDone)));
                                        __builder5.CloseComponent();
                                    }
                                    ));
                                    __builder4.AddComponentReferenceCapture(218, (__value) => {
                                        mChartCelNarastajaco = (ApexChart<ChartCelNarastajacoValue>)__value;
                                    }
                                    );
                                    __builder4.CloseComponent();
                                }
                                ));
                                __builder3.CloseComponent();
                            }
                            ));
                            __builder2.CloseComponent();
                        }
                    }
                    ));
                    pRenderTreeBuilder.CloseComponent();
                }
            }


            // The spinner sits outside the mIsVisible block, so it shows while LoadData has
            // cleared visibility and is waiting for the response.
            if (mIsProgress)
            {
                pRenderTreeBuilder.OpenComponent<MudBlazor.MudProgressCircular>(219);
                pRenderTreeBuilder.AddComponentParameter(220, "Color", MudBlazor.Color.Default);
                pRenderTreeBuilder.AddComponentParameter(221, "Indeterminate", mIsProgress);
                pRenderTreeBuilder.CloseComponent();
            }
            pRenderTreeBuilder.CloseElement();
        }


        /// <summary>
        /// Only flips the visible flag.
        /// </summary>
        private void OpenDialog() => visible = true;

        private void Submit() => visible = false;


        /// <summary>
        /// Runs once when the component initializes. The order matters: saved filters must be read
        /// before LoadData because FlattenFilters reads the fields, and dark mode must be read
        /// before SetChartOptions because the options capture colors.
        /// </summary>
        protected override async Task CpnInitialized()
        {
            // A null mObject2 string falls back to empty, which hides the filter bar.
            mType = mObject2.ToString() ?? "";
            try
            {
                // Any failure is swallowed, and mHeight stays 0 for Logic.
                mHeight = await jsInterop!.GetWindowHeight();
            }
            catch (Exception)
            {
            }

            mBranchId = null;
            // A value such as "X_Y_B_42" splits into four parts with "B" third, so mBranchId
            // becomes 42. Fewer than four parts, or a different third part, leaves it null; a
            // non-numeric fourth part makes Convert.ToInt32 throw out of initialization.
            string[] myCode = (mObject3.ToString() ?? "").Split("_");
            if (myCode.Length > 1)
            {
                if (myCode.Length > 3)
                {
                    if (myCode[2] == "B")
                    {
                        mBranchId = Convert.ToInt32(myCode[3]);
                    }
                }
            }

            // mObject1 is appended to the header endpoint path. GetProjectionHeader never throws
            // and gives an empty DTO on failure.
            string myUrl = "api/projection/getprojectionheader/" + mObject1.ToString();
            mProjectionHeader = await GetProjectionHeader(myUrl);
            string myStr = "Sprawozdanie budżetowe: " + mProjectionHeader.NameF + " wersja " + mProjectionHeader.DateYearVer.ToString();
            mBreadcrumb = GetBreadcrumb("SPR_ROCZNE", myStr);

            // Defaults when nothing is stored: view W1, grouping G1, all containers "0", and chart
            // shown.
            mFilter_selectWidok = await _gfBase.LSGet("Filter_selectWidok", "W1");
            mFilter_selectGrupowanie = await _gfBase.LSGet("Filter_selectGrupowanie", "G1");
            mFilter_selectKontener = await _gfBase.LSGet("Filter_selectKontener", "0");
            // A stored "false" gives mHideChart true; a missing key or any other value except
            // "true" also hides the chart.
            mHideChart = await _gfBase.LSGet("Filter_onClickShowHideChart", "true") != "true";

            mSelectDataSourceTypes = await GetOptionsAsync("api/budget/getdatasourcetype");

            // The first data load uses the filter values just restored from storage.
            await LoadData(mString);

            mIsChart = false;
            string myDarkMode = await _gfBase.LSGet("isDarkMode", "");
            mIsDarkMode = myDarkMode == "true";
            // Only this endpoint turns the charts on; Logic keeps them to it.
            if (mString == "api/budget/projectiondatacorelist")
            {
                mIsChart = true;
                SetChartOptions();
            }
            // Logic recomputes mIsChart from mHideChart, then the grid height and button label,
            // before the forced render.
            Logic();
            StateHasChanged();
        }


        /// <summary>
        /// Leaves 370 pixels for the charts when they show and 140 pixels otherwise. With a window
        /// height of 1000 the grid gets "630px" or "860px". The method completes without awaiting
        /// anything.
        /// </summary>
        private async Task Logic()
        {
            int myH = 370;
            mIsChart = !mHideChart && mString == "api/budget/projectiondatacorelist";
            if (mIsChart)
            {
                myH = 370;
            }
            else
            {
                myH = 140;
            }
            mDatagGridHeight = (mHeight - myH).ToString() + "px";
            mCharButtonLabel = mHideChart ? "Pokaż wykres" : "Ukryj wykres";
        }


        /// <summary>
        /// Codes beginning with KW are not reloaded here. They are raised to the parent through
        /// onFilterEvent as code, two underscores, then True or False, so KW1 checked becomes
        /// "KW1__True". Every other code reloads the grid with the updated filter values. Codes
        /// must have at least two characters, or Substring throws.
        /// </summary>
        private async Task onClickCheckBox(string pCode, bool pValue)
        {
            if (pCode.Substring(0, 2) == "KW")
            {
                await onFilterEvent.InvokeAsync(pCode + "__" + pValue.ToString());
            }
            else
            {
                await LoadData(mString);
                StateHasChanged();
            }
        }


        /// <summary>
        /// Returns an empty ProjectionHeaderDto on a null body or any exception and writes the
        /// message to the console, so the breadcrumb still builds.
        /// </summary>
        private async Task<ProjectionHeaderDto> GetProjectionHeader(string pApiUrl)
        {
            try
            {
                ProjectionHeaderDto? myRes = await _httpClient.GetFromJsonAsync<ProjectionHeaderDto>(pApiUrl);
                return myRes ?? new ProjectionHeaderDto();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Błąd podczas pobierania danych z API: " + ex.Message);
                return new ProjectionHeaderDto();
            }
        }


        /// <summary>
        /// Does nothing when given an empty URI, which keeps the page hidden. Otherwise it shows
        /// the spinner, posts the flattened filters and handles the status code, and finally clears
        /// the spinner whether or not the call succeeded.
        /// </summary>
        public async Task LoadData(string pRequestUri)
        {
            mIsVisible = false;
            if (pRequestUri != "")
            {
                try
                {
                    mIsProgress = true;
                    FlattenFilters();
                    // The body is mFilters as just rebuilt, so any change to a filter field or to
                    // ValueBool must happen before this call.
                    HttpResponseMessage response = await _httpClient.PostAsJsonAsync(pRequestUri, mFilters);
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        // Only status 200 replaces the rows; other non-401 statuses keep the
                        // previous DataGridItems while still making the page visible.
                        DataGridItems = await response.Content.ReadFromJsonAsync<List<ProjectionDataCoreGetDto>>();
                    }
                    else if (response.StatusCode == HttpStatusCode.Unauthorized)
                    {
                        // After the redirect the method continues and marks the page visible with
                        // whatever rows it had before.
                        _navigation!.NavigateTo("/login", false, false);
                    }
                    mIsVisible = true;
                }
                catch (Exception ex)
                {
                    // Exceptions from flattening, sending or reading JSON are logged with the URI,
                    // and mIsVisible stays false.
                    _gfBase.LogAdd(ex, "LoadData: " + pRequestUri);
                }
                mIsProgress = false;
            }
        }


        /// <summary>
        /// Maps filters onto FilterDto's Param1, Param2 and following properties by position. Each
        /// entry of mDataGridFilters comes first, then grouping, container and view. With three
        /// filters, Param1 to Param3 hold their values, Param4 is "True" for G1, Param5 the
        /// container id and Param6 the view code.
        /// </summary>
        private void FlattenFilters()
        {
            mFilters = new FilterDto();
            string myParamName;
            int myIndex = 0;
            string myParamValue;
            foreach (DataGridFilter myFilter in mDataGridFilters)
            {
                myParamValue = myFilter.Value;
                // Bool filters send ValueBool as "True" or "False" and ignore their Value text.
                if (myFilter.Type == enumFilterType.eBool)
                {
                    myParamValue = myFilter.ValueBool.ToString();
                }
                myIndex++;
                myParamName = "Param" + myIndex.ToString();
                // FilterDto must have a ParamN property for every filter plus the three extras;
                // otherwise GetProperty returns null, the call throws, and LoadData logs it.
                mFilters.GetType().GetProperty(myParamName).SetValue(mFilters, myParamValue);
            }

            myIndex++;
            myParamName = "Param" + myIndex.ToString();
            // The API receives "True" when grouping G1 is selected and "False" for G2 or any other
            // value.
            mFilters.GetType().GetProperty(myParamName).SetValue(mFilters, (mFilter_selectGrupowanie == "G1").ToString());

            myIndex++;
            myParamName = "Param" + myIndex.ToString();
            mFilters.GetType().GetProperty(myParamName).SetValue(mFilters, mFilter_selectKontener);

            myIndex++;
            myParamName = "Param" + myIndex.ToString();
            mFilters.GetType().GetProperty(myParamName).SetValue(mFilters, mFilter_selectWidok);
        }


        /// <summary>
        /// View W1 shows every column. W2, W3 and W4 show only the name columns, the column with an
        /// empty field, PY, PY4, PY12, PY12NP, PY12N and K. Any other view value hides every
        /// column, for example PM5 under W3 is hidden.
        /// </summary>
        private bool UkryjKolume(DataGridColumn pColumn)
        {
            bool myHidden = true;
            if (mFilter_selectWidok == "W1")
            {
                myHidden = false;
            }
            if (mFilter_selectWidok == "W2" || mFilter_selectWidok == "W3" || mFilter_selectWidok == "W4")
            {
                if (pColumn.Field == "DATA_SOURCE_TYPE_NAME" || pColumn.Field == "DATA_SOURCE_TYPE_NAME_DONE" || pColumn.Field == "" ||
                    pColumn.Field == "PY" || pColumn.Field == "PY4" || pColumn.Field == "PY12" || pColumn.Field == "PY12NP" || pColumn.Field == "PY12N")
                {
                    myHidden = false;
                }
                if (pColumn.Field == "K")
                {
                    myHidden = false;
                }
            }
            return myHidden;
        }


        /// <summary>
        /// Divider columns get zero padding so they stay thin; all other headers are right-aligned
        /// at 12px.
        /// </summary>
        private string mHeaderStyle(string pField, enumFieldStyle pFieldStyle)
        {
            string myStyle = "";
            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                myStyle += " padding: 0px 0px 0px 0px; padding-inline-start: 0px; padding-inline-end: 0px;";
            }
            else
            {
                myStyle += "text-align: right; font-size: 12px;";
            }
            return myStyle;
        }


        /// <summary>
        /// Later rules overwrite earlier ones: a separator row replaces the name-column class, and
        /// a divider column replaces both. For example, a K row's divider cell in dark mode under
        /// W1 gets " custom-dataGrid-cell-type-divider-K-dark".
        /// </summary>
        private string mCellClassFunc(ProjectionDataCoreGetDto x, string pField, enumFieldStyle pFieldStyle, int? pWidth)
        {
            string myClass = "";
            string mySuffix = "";
            if (mIsDarkMode)
            {
                mySuffix = "-dark";
            }
            else
            {
                mySuffix = "-light";
            }

            if (pFieldStyle == enumFieldStyle.eText)
            {
                if (pField == "DATA_SOURCE_TYPE_NAME" || pField == "DATA_SOURCE_TYPE_NAME_DONE")
                {
                    // Rows without a DATA_SOURCE_TYPE_POS_NR get a begin class built from their
                    // type on the two name columns, for example "
                    // custom-dataGrid-cell-type-begin-M-light".
                    if (x.GetType().GetProperty("DATA_SOURCE_TYPE_POS_NR").GetValue(x) == null)
                    {
                        string myType = x.GetType().GetProperty("DATA_SOURCE_TYPE").GetValue(x).ToString();
                        myClass = " custom-dataGrid-cell-type-begin-" + myType + mySuffix;
                    }
                }
            }

            // F_SEPARATOR is read by reflection and converted to int; any non-zero value gives the
            // separator class.
            int mySeparator = Convert.ToInt32(x.GetType().GetProperty("F_SEPARATOR").GetValue(x));
            if (mySeparator != 0)
            {
                myClass = " custom-dataGrid-cell-type-divider-separator" + mySuffix;
            }

            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                string myType = x.GetType().GetProperty("DATA_SOURCE_TYPE").GetValue(x).ToString();
                // Seven known types get their own divider class; any other type, including one
                // unknown to this switch, uses the separator class.
                switch (myType)
                {
                    case "P":
                    case "K":
                    case "KP":
                    case "M":
                    case "W":
                    case "KPI":
                    case "DOD":
                        myClass = " custom-dataGrid-cell-type-divider-" + myType + mySuffix;
                        break;
                    default:
                        myClass = " custom-dataGrid-cell-type-divider-separator" + mySuffix;
                        break;
                }
                // Outside W1, divider columns without a width get the -tlo class instead, whatever
                // the row type.
                if (mFilter_selectWidok != "W1")
                {
                    if (!pWidth.HasValue)
                    {
                        myClass = " custom-dataGrid-cell-type-divider-tlo" + mySuffix;
                    }
                }
            }
            return myClass;
        }


        /// <summary>
        /// Builds an inline CSS string in which later declarations override earlier ones. A normal
        /// number cell ends as " font-size: 12px; text-align: right; border-bottom: 0px;
        /// padding-inline-start: 5px; padding-inline-end: 5px; padding: 1px 5px 1px 5px;". A
        /// separator row with F_SEPARATOR 4 gets "font-size:1px; line-height:4px;" and zero padding
        /// instead, which makes the row about 4px tall.
        /// </summary>
        private string mCellStyleFunc(ProjectionDataCoreGetDto x, string pField, enumFieldStyle pFieldStyle, int? pWidth)
        {
            string myStyle = "";
            if (pFieldStyle != enumFieldStyle.eDividerColumn)
            {
                myStyle += " font-size: 12px;";
            }
            // eNumber, eNumber2 and eNumber4 are right-aligned; text, icon and divider cells are
            // not.
            if (pFieldStyle == enumFieldStyle.eNumber || pFieldStyle == enumFieldStyle.eNumber2 || pFieldStyle == enumFieldStyle.eNumber4)
            {
                myStyle += " text-align: right;";
            }
            myStyle += " border-bottom: 0px;";

            int mySeparator = Convert.ToInt32(x.GetType().GetProperty("F_SEPARATOR").GetValue(x));
            if (mySeparator != 0)
            {
                myStyle = myStyle + " font-size:1px; line-height:" + mySeparator.ToString() + "px;";
                myStyle += " padding: 0px 0px 0px 0px;";
            }
            else if (pFieldStyle != enumFieldStyle.eDividerColumn)
            {
                myStyle += " padding-inline-start: 5px;";
                myStyle += " padding-inline-end: 5px;";
            }

            // The default padding is added only when no separator padding was written; divider
            // columns then override it below.
            if (!myStyle.Contains("padding:"))
            {
                myStyle += " padding: 1px 5px 1px 5px;";
            }

            // Divider cells end with 1px text and 2px inline padding, so they render as narrow
            // colored strips.
            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                myStyle += " font-size:1px;";
                myStyle += " padding: 0px 0px 0px 0px;";
                myStyle += " padding-inline-start: 2px;";
                myStyle += " padding-inline-end: 2px;";
            }

            // Any field containing "PM", such as PM1 to PM12, is given at least 80px.
            if (pField.IndexOf("PM") > -1)
            {
                myStyle += " min-width: 80px;";
            }

            // The two name columns get fixed widths: 320px for the name and 120px for the
            // done-name.
            if (pFieldStyle == enumFieldStyle.eText)
            {
                if (pField == "DATA_SOURCE_TYPE_NAME" || pField == "DATA_SOURCE_TYPE_NAME_DONE")
                {
                    if (pField == "DATA_SOURCE_TYPE_NAME")
                    {
                        myStyle += " min-width: 320px; max-width: 320px; ";
                    }
                    if (pField == "DATA_SOURCE_TYPE_NAME_DONE")
                    {
                        myStyle += " min-width: 120px; max-width: 120px;";
                    }
                }
            }
            return myStyle;
        }


        /// <summary>
        /// Only the PY4_ICON and PY12NP_ICON codes produce icons, and only on rows with F_DONE 2.
        /// Every other code or row returns an empty string, which shows nothing.
        /// </summary>
        private string GetIcon(ProjectionDataCoreGetDto x, string pCode, enumFieldStyle pFieldStyle)
        {
            string myIcon = "";
            if (pCode == "PY4_ICON")
            {
                if (x.F_DONE == 2)
                {
                    // PY4 of 1 or more gives "G" for P, M and W rows and "R" for K, KPI, DOD and
                    // other types. PY4 below 1 gives no icon at all.
                    if (x.PY4 >= 1)
                    {
                        switch (x.DATA_SOURCE_TYPE)
                        {
                            case "P":
                                myIcon = "G";
                                break;
                            case "K":
                                myIcon = "R";
                                break;
                            case "M":
                                myIcon = "G";
                                break;
                            case "W":
                                myIcon = "G";
                                break;
                            case "KPI":
                                myIcon = "R";
                                break;
                            case "DOD":
                                myIcon = "R";
                                break;
                            default:
                                myIcon = "R";
                                break;
                        }
                    }
                }
            }

            if (pCode == "PY12NP_ICON")
            {
                // A row with no PY12NP value gets no icon.
                if (x.F_DONE == 2 && x.PY12NP.HasValue)
                {
                    switch (x.DATA_SOURCE_TYPE)
                    {
                        case "P":
                        case "M":
                        case "W":
                            // For P, M and W a ratio of at least 1 is green. For K the meaning is
                            // reversed: 1.05 gives "R" and 0.9 gives "G". KPI, DOD and other types
                            // are always "R".
                            myIcon = x.PY12NP >= 1 ? "G" : "R";
                            break;
                        case "K":
                            myIcon = x.PY12NP >= 1 ? "R" : "G";
                            break;
                        case "KPI":
                            myIcon = "R";
                            break;
                        case "DOD":
                            myIcon = "R";
                            break;
                        default:
                            myIcon = "R";
                            break;
                    }
                }
            }
            return myIcon;
        }


        /// <summary>
        /// Formats one cell as text. Divider columns are always empty. PY4 and PY12NP return early
        /// as percentages; other fields are formatted by style and may then be replaced by the
        /// percent or blanking rules below. Any exception yields "Errr".
        /// </summary>
        private string GetValue(ProjectionDataCoreGetDto x, string pField, enumFieldStyle pFieldStyle)
        {
            string myValue = "";
            try
            {
                if (pFieldStyle != enumFieldStyle.eDividerColumn)
                {
                    if (pField == "PY4")
                    {
                        // PY4 is blank on rows with F_DONE 1 and on separator rows.
                        if (x.F_DONE == 1 || x.F_SEPARATOR != 0)
                        {
                            myValue = "";
                        }
                        else
                        {
                            // The value is rounded to four decimals as text, parsed back and
                            // multiplied by 100, so 0.4567 becomes "0.4567", then 45.67, then
                            // "45.67%" with a dot decimal separator. Both steps use the current
                            // culture's format.
                            myValue = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N4");
                            myValue = Convert.ToDouble(Convert.ToDouble(myValue) * 100d).ToString("N2") + "%";
                        }
                        return myValue;
                    }

                    if (pField == "PY12NP")
                    {
                        // PY12NP is blank on rows with F_DONE 1 or with no value; otherwise it is
                        // formatted the same way as PY4.
                        if (x.F_DONE == 1 || !x.PY12NP.HasValue)
                        {
                            myValue = "";
                        }
                        else
                        {
                            myValue = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N4");
                            myValue = Convert.ToDouble(Convert.ToDouble(myValue) * 100d).ToString("N2") + "%";
                        }
                        return myValue;
                    }

                    if (pFieldStyle == enumFieldStyle.eNumber)
                    {
                        // eNumber cells show whole numbers, for example 1234567.8 becomes
                        // "1,234,568" under a comma-grouping culture. Rows whose name is exactly
                        // "MARŻA ZE SPRZEDAŻY [%]" keep two decimals instead.
                        if (x.GetType().GetProperty("DATA_SOURCE_TYPE_NAME").GetValue(x).ToString() == "MARŻA ZE SPRZEDAŻY [%]")
                        {
                            myValue = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N2");
                        }
                        else
                        {
                            myValue = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N0");
                        }
                    }
                    if (pFieldStyle == enumFieldStyle.eNumber2)
                    {
                        myValue = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N2");
                    }
                    // Text cells call ToString on the property value, so a null value lands in the
                    // catch and shows "Errr".
                    if (pFieldStyle == enumFieldStyle.eText)
                    {
                        myValue = x.GetType().GetProperty(pField).GetValue(x).ToString();
                    }

                    // Month, quarter and yearly fields get two extra rules that can replace the
                    // formatted value. Styles other than eNumber, eNumber2 and eText reach this
                    // point with an empty value.
                    if (pField.IndexOf("PQ") > -1 || pField.IndexOf("PM") > -1 || pField == "PY" || pField == "PY12" ||
                        pField == "PY12N" || pField == "PY12NP" || pField == "PY4")
                    {
                        // Rows flagged DATA_SOURCE_TYPE_POS_F_PROCENT that have a position number
                        // are shown as percentages without scaling, so 12.5 becomes "12.50%".
                        if (x.DATA_SOURCE_TYPE_POS_F_PROCENT.GetValueOrDefault() && pField != "PY12NP" && pField != "PY4")
                        {
                            if (x.DATA_SOURCE_TYPE_POS_NR.HasValue)
                            {
                                myValue = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N2") + "%";
                            }
                        }
                        // KPI and DOD rows without a position number are blanked in these columns
                        // even after the formatting above.
                        if (x.DATA_SOURCE_TYPE == "KPI" || x.DATA_SOURCE_TYPE == "DOD")
                        {
                            if (!x.DATA_SOURCE_TYPE_POS_NR.HasValue)
                            {
                                myValue = "";
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A missing property, a null value or an unconvertible value all end here.
                myValue = "Errr";
            }
            return myValue;
        }


        /// <summary>
        /// Rows of one group have MAIN_IDs base, base+2 and base+4 for F_DONE 0, 1 and 2, so the
        /// clicked row is first mapped back to base. Clicking MAIN_ID 105 with F_DONE 2 gives 101,
        /// and the chart then uses rows 101, 103 and 105 for Value1, Value2 and Value3.
        /// </summary>
        private async Task<List<ChartMounthValue>> getChartData(ProjectionDataCoreGetDto pRow)
        {
            long myId = pRow.MAIN_ID;
            if (pRow.F_DONE == 1)
            {
                myId -= 2;
            }
            if (pRow.F_DONE == 2)
            {
                myId -= 4;
            }

            // All three rows must be in DataGridItems; First throws otherwise, and myChart does
            // not catch it.
            ProjectionDataCoreGetDto v1 = DataGridItems.First(item => item.MAIN_ID == myId);
            ProjectionDataCoreGetDto v2 = DataGridItems.First(item => item.MAIN_ID == myId + 2);
            ProjectionDataCoreGetDto v3 = DataGridItems.First(item => item.MAIN_ID == myId + 4);

            int myDec = 0;
            mCharFormat = "N0";
            // Only M rows that have a position number are rounded to two decimals and get the N2
            // axis format; every other row rounds to whole numbers.
            if (pRow.DATA_SOURCE_TYPE == "M" && pRow.DATA_SOURCE_TYPE_POS_NR.HasValue)
            {
                mCharFormat = "N2";
                myDec = 2;
            }

            // Captures myDec, so every month point is rounded the same way.
            ChartMounthValue MonthValue(decimal pValue1, decimal pValue2, decimal pValue3, string pMonth) => new ChartMounthValue
            {
                Value1 = Math.Round(pValue1, myDec),
                Value2 = Math.Round(pValue2, myDec),
                Value3 = Math.Round(pValue3, myDec),
                Month = pMonth
            };

            List<ChartMounthValue> myValue =
            [
                MonthValue(v1.PM1, v2.PM1, v3.PM1, "Styczeń"),
                MonthValue(v1.PM2, v2.PM2, v3.PM2, "Luty"),
                MonthValue(v1.PM3, v2.PM3, v3.PM3, "Marzec"),
                MonthValue(v1.PM4, v2.PM4, v3.PM4, "Kwiecień"),
                MonthValue(v1.PM5, v2.PM5, v3.PM5, "Maj"),
                MonthValue(v1.PM6, v2.PM6, v3.PM6, "Czerwiec"),
                MonthValue(v1.PM7, v2.PM7, v3.PM7, "Lipiec"),
                MonthValue(v1.PM8, v2.PM8, v3.PM8, "Sierpień"),
                MonthValue(v1.PM9, v2.PM9, v3.PM9, "Wrzesień"),
                MonthValue(v1.PM10, v2.PM10, v3.PM10, "Październik"),
                MonthValue(v1.PM11, v2.PM11, v3.PM11, "Listopad"),
                MonthValue(v1.PM12, v2.PM12, v3.PM12, "Grudzień"),
            ];

            // trailing months without actuals are left out of the chart
            for (int i = 11; i > 0; i--)
            {
                // With actuals only for January to April, May to December hold 0, and their Value2
                // becomes null from December back to May. A non-zero December stops the loop at
                // once. A zero between non-zero months stays 0, and January's value is never
                // changed because the loop stops before index 0.
                if (myValue[i].Value2 == 0)
                {
                    myValue[i].Value2 = null;
                }
                else
                {
                    break;
                }
            }
            return myValue;
        }


        /// <summary>
        /// Uses the same group lookup and rounding as getChartData, but builds three bars instead
        /// of twelve months, in the order base, base+2, base+4.
        /// </summary>
        private async Task<List<ChartCelRocznyValue>> getChartCelRocznyData(ProjectionDataCoreGetDto pRow)
        {
            long myId = pRow.MAIN_ID;
            if (pRow.F_DONE == 1)
            {
                myId -= 2;
            }
            if (pRow.F_DONE == 2)
            {
                myId -= 4;
            }

            ProjectionDataCoreGetDto v1 = DataGridItems.First(item => item.MAIN_ID == myId);
            ProjectionDataCoreGetDto v2 = DataGridItems.First(item => item.MAIN_ID == myId + 2);
            ProjectionDataCoreGetDto v3 = DataGridItems.First(item => item.MAIN_ID == myId + 4);

            int myDec = 0;
            mCharFormat = "N0";
            if (pRow.DATA_SOURCE_TYPE == "M" && pRow.DATA_SOURCE_TYPE_POS_NR.HasValue)
            {
                mCharFormat = "N2";
                myDec = 2;
            }

            List<ChartCelRocznyValue> myValue = [];
            foreach (ProjectionDataCoreGetDto myRow in new[] { v1, v2, v3 })
            {
                // The bar height is the row's PY rounded with myDec, the label is the row's
                // done-name, and FDone drives the color.
                myValue.Add(new ChartCelRocznyValue { Value = Math.Round(myRow.PY, myDec), Opis = myRow.DATA_SOURCE_TYPE_NAME_DONE, FDone = myRow.F_DONE });
            }
            return myValue;
        }


        /// <summary>
        /// Maps FDone 0, 1 and 2 to three colors, with separate values for dark mode; any other
        /// value returns an empty string. The light colors match the series colors SetChartOptions
        /// sets for the line chart.
        /// </summary>
        private string GetColorChartCel(int pType)
        {
            string myColor = "";
            string myColor0 = "#9c9a9c";
            string myColor1 = "#8756fd";
            string myColor2 = "#010001";
            if (mIsDarkMode)
            {
                myColor0 = "#525252";
                myColor1 = "#7F6FFF";
                myColor2 = "#DBF4A7";
            }
            if (pType == 0)
            {
                myColor = myColor0;
            }
            if (pType == 1)
            {
                myColor = myColor1;
            }
            if (pType == 2)
            {
                myColor = myColor2;
            }
            return myColor;
        }


        /// <summary>
        /// Same group lookup and rounding as the yearly chart, but the bars come from PY12.
        /// </summary>
        private async Task<List<ChartCelNarastajacoValue>> getChartCelNarastajacoData(ProjectionDataCoreGetDto pRow)
        {
            long myId = pRow.MAIN_ID;
            if (pRow.F_DONE == 1)
            {
                myId -= 2;
            }
            if (pRow.F_DONE == 2)
            {
                myId -= 4;
            }

            ProjectionDataCoreGetDto v1 = DataGridItems.First(item => item.MAIN_ID == myId);
            ProjectionDataCoreGetDto v2 = DataGridItems.First(item => item.MAIN_ID == myId + 2);
            ProjectionDataCoreGetDto v3 = DataGridItems.First(item => item.MAIN_ID == myId + 4);

            int myDec = 0;
            mCharFormat = "N0";
            if (pRow.DATA_SOURCE_TYPE == "M" && pRow.DATA_SOURCE_TYPE_POS_NR.HasValue)
            {
                mCharFormat = "N2";
                myDec = 2;
            }

            List<ChartCelNarastajacoValue> myValue = [];
            foreach (ProjectionDataCoreGetDto myRow in new[] { v1, v2, v3 })
            {
                myValue.Add(new ChartCelNarastajacoValue { Value = Math.Round(myRow.PY12, myDec), Opis = myRow.DATA_SOURCE_TYPE_NAME_DONE, FDone = myRow.F_DONE });
            }
            return myValue;
        }


        /// <summary>
        /// Called by each chart's OnAnimationEnd. Clearing the flag lets the next row click rebuild
        /// the chart.
        /// </summary>
        private void HandleAnimationEnd()
        {
            mIsChartInAnimation = false;
        }


        /// <summary>
        /// Records which column was clicked so that a following double click can read the month
        /// from it.
        /// </summary>
        private void RowClicked(string pColumn)
        {
            mDataGridColumn = pColumn;
        }


        /// <summary>
        /// MouseEventArgs.Detail is the click count. A single click rebuilds the chart, and a
        /// double click opens the month dialog. A double click also produces a click with count 1
        /// first, so it updates the chart before opening the dialog.
        /// </summary>
        private async Task myRowClick(DataGridRowClickEventArgs<ProjectionDataCoreGetDto> pRow)
        {
            if (pRow.MouseEventArgs.Detail == 1)
            {
                await myChart(pRow.Item);
            }
            if (pRow.MouseEventArgs.Detail == 2)
            {
                await myDataCoreAcountPlan(mDataGridColumn, pRow.Item);
            }
        }


        /// <summary>
        /// Opens the dialog only when the last clicked column starts with PM and a branch id was
        /// parsed. Year comes from the projection header, branch from mBranchId and the type ids
        /// from the row, whose missing position id becomes 0. Exceptions are written to the
        /// console.
        /// </summary>
        private async Task myDataCoreAcountPlan(string pColumn, ProjectionDataCoreGetDto pRow)
        {
            try
            {
                if (pColumn.StartsWith("PM") && mBranchId.HasValue)
                {
                    // "PM7" gives month 7; a column such as "PMX" makes int.Parse throw into the
                    // catch, and no dialog opens.
                    int myMonth = int.Parse(pColumn.Substring(2));
                    var parameters = new DialogParameters<DialogDataCoreAcountPlan>();
                    parameters.Add(x => x.Year, mProjectionHeader.DateYear);
                    parameters.Add(x => x.Month, myMonth);
                    parameters.Add(x => x.BranchId, mBranchId.GetValueOrDefault());
                    parameters.Add(x => x.DataSourceTypeId, pRow.DATA_SOURCE_TYPE_ID);
                    parameters.Add(x => x.DataSourceTypePosId, pRow.DATA_SOURCE_TYPE_POS_ID.GetValueOrDefault());
                    var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraLarge };
                    DialogService.Show<DialogDataCoreAcountPlan>("", parameters, options);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("myDataCoreAcountPlan: " + ex.Message);
            }
        }


        /// <summary>
        /// Only acts when charts are shown, the row is not a separator and no animation is running.
        /// It then clears mIsChart for the rebuild, fills the lists for the current view, reloads
        /// the captured chart's series and sets mIsChart again before re-rendering.
        /// </summary>
        private async Task myChart(ProjectionDataCoreGetDto pRow)
        {
            if (mIsChart)
            {
                if (pRow.F_SEPARATOR == 0 && !mIsChartInAnimation)
                {
                    // Set before any await so that clicks arriving during the update or the
                    // animation are ignored until HandleAnimationEnd runs.
                    mIsChartInAnimation = true;
                    mIsChart = false;
                    if (mFilter_selectWidok == "W1")
                    {
                        // Empties the list the series currently holds before the field points to
                        // the newly built one.
                        mChartMounthValues.Clear();
                        mChartMounthValues = await getChartData(pRow);
                        await mChart.ResetSeriesAsync(true, false);
                    }
                    else
                    {
                        // Non-W1 views update both bar charts from the same clicked row, so the
                        // two charts always show the same group.
                        mChartCelRocznyValues.Clear();
                        mChartCelRocznyValues = await getChartCelRocznyData(pRow);
                        await mChartCelRoczny.ResetSeriesAsync(true, false);

                        mChartCellNarastajacoValues.Clear();
                        mChartCellNarastajacoValues = await getChartCelNarastajacoData(pRow);
                        await mChartCelNarastajaco.ResetSeriesAsync(true, false);
                    }
                    mIsChart = true;
                    StateHasChanged();
                }
            }
        }


        /// <summary>
        /// Formats an axis value with the current mCharFormat, for example 1234567 becomes
        /// "1,234,567" with N0 under a comma-grouping culture, or "1,234,567.00" with N2.
        /// </summary>
        private string GetYAxisLabel(decimal value)
        {
            return value.ToString(mCharFormat);
        }


        /// <summary>
        /// Builds all three options objects from the dark-mode flag, which must already be set. It
        /// runs only from CpnInitialized, so changing the dark-mode setting takes effect on the
        /// next initialization.
        /// </summary>
        private void SetChartOptions()
        {
            string myGridColor = "#dadbe8";
            string myColor0 = "#9c9a9c";
            string myColor1 = "#8756fd";
            string myColor2 = "#010001";
            ApexCharts.Mode myMode = ApexCharts.Mode.Light;
            if (mIsDarkMode)
            {
                myMode = ApexCharts.Mode.Dark;
                myGridColor = "#373740";
                myColor0 = "#525252";
                myColor1 = "#7F6FFF";
                myColor2 = "#DBF4A7";
            }

            // The line chart's Colors list is in series order: previous-year actuals, actuals,
            // then forecast. Reordering either the list or the series changes which color each
            // line gets.
            mChartOptions = new ApexCharts.ApexChartOptions<ChartMounthValue>
            {
                Chart = new ApexCharts.Chart { Toolbar = new ApexCharts.Toolbar { Show = false } },
                Grid = new ApexCharts.Grid
                {
                    BorderColor = myGridColor,
                    Row = new ApexCharts.GridRow { Colors = new List<string> { myGridColor, "transparent" }, Opacity = 0.1 }
                },
                Colors = new List<string> { myColor0, myColor1, myColor2 },
                Markers = new ApexCharts.Markers
                {
                    Shape = ApexCharts.ShapeEnum.Circle,
                    Size = 3,
                    FillOpacity = new ApexCharts.Opacity(new double[] { 0.8 })
                },
                Stroke = new ApexCharts.Stroke { Width = 3, Curve = ApexCharts.Curve.Smooth },
                Legend = new ApexCharts.Legend
                {
                    Position = ApexCharts.LegendPosition.Top,
                    HorizontalAlign = ApexCharts.Align.Right,
                    Floating = true,
                    OffsetX = 5,
                    OffsetY = 25,
                    Show = false
                },
                Theme = new ApexCharts.Theme { Mode = myMode, Palette = ApexCharts.PaletteType.Palette4 }
            };

            // The bar charts share grid and theme settings with the line chart but set no Colors
            // list; each bar's color comes from PointColor.
            mChartOptionsCelNarastajaco = new ApexCharts.ApexChartOptions<ChartCelNarastajacoValue>
            {
                Chart = new ApexCharts.Chart { Toolbar = new ApexCharts.Toolbar { Show = false } },
                Grid = new ApexCharts.Grid
                {
                    BorderColor = myGridColor,
                    Row = new ApexCharts.GridRow { Colors = new List<string> { myGridColor, "transparent" }, Opacity = 0.1 }
                },
                Theme = new ApexCharts.Theme { Mode = myMode, Palette = ApexCharts.PaletteType.Palette4 }
            };

            mChartOptionsCelRoczny = new ApexCharts.ApexChartOptions<ChartCelRocznyValue>
            {
                Chart = new ApexCharts.Chart { Toolbar = new ApexCharts.Toolbar { Show = false } },
                Grid = new ApexCharts.Grid
                {
                    BorderColor = myGridColor,
                    Row = new ApexCharts.GridRow { Colors = new List<string> { myGridColor, "transparent" }, Opacity = 0.1 }
                },
                Theme = new ApexCharts.Theme { Mode = myMode, Palette = ApexCharts.PaletteType.Palette4 }
            };
        }


        /// <summary>
        /// Only changes layout state and does not reload data, because the grid rows do not depend
        /// on whether the chart is shown.
        /// </summary>
        private async Task OnClickShowHideChart()
        {
            string myKod = "Filter_onClickShowHideChart";
            // The new state is saved (as "show chart", the key's meaning on the report pages) before
            // Logic recomputes the grid height and the button label, so a reload restores it.
            mHideChart = !mHideChart;
            await _gfBase.LSSet(myKod, mHideChart ? "false" : "true");
            await Logic();
            StateHasChanged();
        }


        /// <summary>
        /// Returns an empty list on a null body or any exception and writes the message to the
        /// console, which leaves only the "Wszystkie" option in the Kontener select.
        /// </summary>
        private async Task<List<DataSourceTypeDto>> GetOptionsAsync(string pApiUrl)
        {
            try
            {
                List<DataSourceTypeDto>? myRes = await _httpClient.GetFromJsonAsync<List<DataSourceTypeDto>>(pApiUrl);
                return myRes ?? new List<DataSourceTypeDto>();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Błąd podczas pobierania danych z API: " + ex.Message);
                return new List<DataSourceTypeDto>();
            }
        }


        /// <summary>
        /// Joins the selected values, one for these single selects, and stores them under the key
        /// passed in, which matches the LSGet keys in CpnInitialized. LoadData reads the fields
        /// rather than storage, so the two-way binding must have updated the field by the time this
        /// runs.
        /// </summary>
        private async Task OnSelectedValuesChanged(IEnumerable<string> newValues, string pKod)
        {
            string myStr = string.Join("", newValues);
            await _gfBase.LSSet(pKod, myStr);
            await LoadData(mString);
            StateHasChanged();
        }
    }
}
