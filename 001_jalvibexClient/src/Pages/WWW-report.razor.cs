/*
 * Renders a monthly report page as a Blazor component whose markup is built by hand in
 * BuildRenderTree: a filter bar with a branch tree and selects, a data grid of report rows with
 * one column per day, and a line chart for a single row. FrmInitialized runs the loading chain in
 * a fixed order: header, tree menu, saved filter settings, column list, then CpnInitialized, which
 * fetches select options and grid rows and prepares the chart. The route values mCode, mView and
 * mMonth, together with the filter fields, are the shared state that FlattenFilters packs into the
 * POST body for each grid load. Changing the tree node, view or month goes through ReLoadPage,
 * which rewrites those fields, reruns the chain and navigates to the matching URL, while the other
 * selects only save their value and reload the grid. A single row click fills the chart from that
 * row's pair of rows, and a double click on the name cell opens a dialog.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using jalvibex.Extensions;
using dto;
using System.Net.Http.Json;
using System.Net;
using System.Text.Json;
using System.Net.Http;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using ApexCharts;
using System.Linq.Expressions;
using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using MudBlazor;


namespace jalvibex.Client.Pages
{

    // Route values fill the parameters below: mId and mMonth must be integers, and mCode and mView
    // are free text. For example, /report/id/5/code/g_5/view/rw1/month/3 opens root node g_5 in
    // the full view for month 3.
    [Route("/report/id/{mId:long}/code/{mCode}/view/{mView}/month/{mMonth:long}")]

    #region class

    public class WWW_report : FrmDoc
    {

        #region Param
        /// <summary>
        /// Number after "g_" in every tree-node code and the id sent in the header request;
        /// ReLoadPage keeps it fixed and only changes code, view and month.
        /// </summary>
        [Parameter] public long mId { get; set; }
        /// <summary>
        /// Month number, expected in 1 to 12; it sets the days shown through DateTime.DaysInMonth
        /// and becomes the month filter as "RM" plus the number, so 3 gives "RM3".
        /// </summary>
        [Parameter] public long mMonth { get; set; }
        /// <summary>
        /// Tree-node code such as "g_5" or "g_5_b1"; Menu marks the node equal to it,
        /// CpnInitialized splits it on "_" looking for a branch id, and FlattenFilters sends it as
        /// Param1.
        /// </summary>
        [Parameter] public string? mCode { get; set; }
        /// <summary>
        /// "rw1" lists every day of the month and "rw2" only the current week; the chart is drawn
        /// only for these two values.
        /// </summary>
        [Parameter] public string? mView { get; set; }
        /// <summary>
        /// FrmInitialized sets this to "roczne", the value BuildRenderTree requires before drawing
        /// the filter bar; it is also part of the settings key made by GetFilterCode.
        /// </summary>
        [Parameter] public string? mAppCode { get; set; }
        #endregion

        #region Inject
        [Inject] public gfBase _gfBase { get; set; }
        [Inject] public HttpClient _httpClient { get; set; }
        [Inject] private NavigationManager _navigation { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] private Extensions.JavaScriptInterop jsInterop { get; set; }
        #endregion

        #region MODAL
        private bool mIsGridVirtualize = false;
        /// <summary>
        /// Display name of the tree node matching mCode, set in Menu; it fills the read-only
        /// "Poziom" select and the app bar text.
        /// </summary>
        private string mMenuLabel = "";
        /// <summary>
        /// Starts as an empty DTO so NameF and DateYear can be read before, or without, a
        /// successful header request; GetHeader also falls back to an empty DTO.
        /// </summary>
        private DataMonthPlanHeaderDto mHeader = new DataMonthPlanHeaderDto();
        private bool mIsKontener = false;
        /// <summary>
        /// Guard for chart reloads: myChart sets it and ignores further row clicks while it is
        /// true; HandleAnimationEnd or a failed load clears it.
        /// </summary>
        private bool mIsChartInAnimation = false;
        private DialogOptions dialogOptions = new() { FullWidth = true };
        /// <summary>
        /// Set in Logic from the window height; for example, 900 minus 370 gives "530px".
        /// </summary>
        private string mDatagGridHeight = "700px";
        /// <summary>
        /// Options for the Kontener select, loaded in CpnInitialized; an empty list leaves only the
        /// "Wszystkie kontenery" option.
        /// </summary>
        private List<DataMonthTypeDto> mSelectDataMonthTypes = new List<DataMonthTypeDto>();

        #endregion


        #region VAR
        /// <summary>
        /// Endpoint for the grid POST; CpnInitialized enables the chart only while this holds the
        /// report list endpoint.
        /// </summary>
        private string mGridDataUri = "api/report/reportlist";
        /// <summary>
        /// Whether the chart paper is rendered; Logic copies mShowChart into it, and myChart turns
        /// it off while new chart data loads.
        /// </summary>
        private bool mIsChart = true;
        /// <summary>
        /// One entry per day of the month, shared by both line series.
        /// </summary>
        private List<ChartMounthValue> mChartMounthValues = new List<ChartMounthValue>();
        private string mCharTitle = "";
        /// <summary>
        /// Y-axis number format: "N0" by default, "N2" for M-type position rows as chosen in
        /// getChartData.
        /// </summary>
        private string mCharFormat = "N0";
        /// <summary>
        /// Browser window height in pixels; if the JS call fails it keeps its last value, which
        /// starts at 0.
        /// </summary>
        private int mHeight;
        /// <summary>
        /// Parsed from mCode in CpnInitialized; stays null unless the code has a "b" segment at
        /// index 4.
        /// </summary>
        private long? mBranchId;
        /// <summary>
        /// Field of the last clicked cell, written by RowClicked; a double click on a row opens the
        /// dialog only when this is "DATA_MONTH_TYPE_NAME".
        /// </summary>
        private string mDataGridColumn;
        /// <summary>
        /// Built in SetChartOptions; getChartData replaces its Markers for each loaded row, so it
        /// must exist before a row is clicked.
        /// </summary>
        private ApexChartOptions<ChartMounthValue> mChartOptions;
        /// <summary>
        /// Captured by BuildChart and null until a chart has been rendered.
        /// </summary>
        private ApexChart<ChartMounthValue> mChart;


        #endregion

        /// <summary>
        /// "G1" or "G2"; FlattenFilters sends "True" for G1 and "False" for anything else.
        /// </summary>
        private string mFilter_selectGrupowanie;
        /// <summary>
        /// "0" for all containers or a container Id as text, sent unchanged as Param3.
        /// </summary>
        private string mFilter_selectMiesiacKontener;
        /// <summary>
        /// Month code "RM1" to "RM12", taken from mMonth in LoadSetings rather than from stored
        /// settings.
        /// </summary>
        private string mFilter_selectMiesiac;
        /// <summary>
        /// "RL2" or "RL3"; with "RL3", mRowClass hides F_DONE 2 rows and GetValue shows PM4 on
        /// separator rows whose F_DONE is 1.
        /// </summary>
        private string mFilter_selectWarstwy;
        /// <summary>
        /// Stored state of the chart switch; Logic turns it into mIsChart and the grid height.
        /// </summary>
        private bool mShowChart;

        #region VAR


        /// <summary>
        /// Rows from the last successful load; getRowChart relies on their order, where each row's
        /// partner sits directly next to it.
        /// </summary>
        private List<DataMonthShowGetDto> DataGridItems = new();

        /// <summary>
        /// Rebuilt from scratch by FlattenFilters before each POST.
        /// </summary>
        private FilterDto mFilters = new FilterDto();
        private bool mIsProgress = false;
        private bool visible;
        private bool mIsDarkMode = false;
        /// <summary>
        /// The filter bar, grid and chart render only while this is true; LoadData clears it at the
        /// start and sets it again after any HTTP response.
        /// </summary>
        private bool mIsVisible = false;
        private string mFilter_kontener;
        # endregion

        #region Render
        /// <summary>
        /// Builds the page by hand. Each sequence number is a constant tied to its call site, which
        /// Blazor's diffing uses to match elements between renders, so any new call needs its own
        /// new constant rather than a renumbering of existing ones.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
            if (mIsVisible)
            {
                // The filter bar appears only for the "roczne" app code set in FrmInitialized.
                if (mAppCode == "roczne")
                {
                    builder.OpenComponent<CpnPaper>(2);
                    builder.AddComponentParameter(3, "Class", "d-flex flex-wrap flex-grow-1 gap-4 pa-2 align-center");
                    builder.AddComponentParameter(4, "Elevation", 0);
                    builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildFilterBar);
                    builder.CloseComponent();
                }

                builder.OpenComponent<CpnPaper>(6);
                builder.AddComponentParameter(7, "ChildContent", (RenderFragment)BuildDataGrid);
                builder.CloseComponent();

                // The chart paper follows mIsChart, which Logic and myChart set.
                if (mIsChart)
                {
                    builder.OpenComponent<CpnPaper>(8);
                    builder.AddComponentParameter(9, "ChildContent", (RenderFragment)BuildChart);
                    builder.CloseComponent();
                }
            }

            // The spinner sits outside the mIsVisible block, so it shows while LoadData has the
            // content hidden.
            if (mIsProgress)
            {
                builder.OpenComponent<MudProgressCircular>(10);
                builder.AddComponentParameter(11, "Color", MudBlazor.Color.Default);
                builder.AddComponentParameter(12, "Indeterminate", mIsProgress);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        /// <summary>
        /// The filter bar is a menu whose activator is a read-only select showing mMenuLabel and
        /// whose dropdown holds the branch tree, followed by five selects built with AddSelect and
        /// the chart switch. A tree click leads to a full page reload. The Widok and Miesiąc
        /// selects also reload the page, while the other three save their value and reload only the
        /// grid.
        /// </summary>
        private void BuildFilterBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudMenu>(0);
            builder.AddComponentParameter(1, "Class", "flex-auto d-flex");
            builder.AddComponentParameter(2, "ActivationEvent", MudBlazor.MouseEvent.LeftClick);
            builder.AddComponentParameter(3, "Variant", Variant.Outlined);
            builder.AddComponentParameter(4, "Color", MudBlazor.Color.Inherit);
            builder.AddComponentParameter(5, "FullWidth", false);
            builder.AddComponentParameter(6, "PositionAtCursor", false);
            builder.AddComponentParameter(7, "AnchorOrigin", Origin.BottomCenter);
            builder.AddComponentParameter(8, "TransformOrigin", Origin.TopCenter);
            builder.AddComponentParameter(9, "ActivatorContent", (RenderFragment)(activator =>
            {
                activator.OpenComponent<CpnSelect<string>>(0);
                activator.AddComponentParameter(1, "AdornmentIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 18h18v-2H3v2zm0-5h18v-2H3v2zm0-7v2h18V6H3z\"/>");
                activator.AddComponentParameter(2, "Adornment", Adornment.End);
                activator.AddComponentParameter(3, "ReadOnly", true);
                activator.AddComponentParameter(4, "Label", "Poziom");
                activator.AddComponentParameter(5, "ListClass", "custom-select-list-item");
                activator.AddComponentParameter(6, "Value", mMenuLabel);
                // Writes only the local label; choosing a node goes through the tree's OnClick
                // instead.
                activator.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => mMenuLabel = value));
                activator.CloseComponent();
            }));
            builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<MudPaper>(0);
                menu.AddComponentParameter(1, "Class", "d-flex justify-space-around flex-grow-1 gap-4");
                menu.AddComponentParameter(2, "Elevation", 0);
                menu.AddComponentParameter(3, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<CpfTreeView>(0);
                    paper.AddComponentParameter(1, "Items", TreeItems);
                    // Tree clicks reload the page for the clicked node's code through
                    // OnClickTreeView and ReLoadPage.
                    paper.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<TreeValue>(this, OnClickTreeView));
                    paper.AddComponentParameter(3, "TreeViewDense", mTreeViewDense);
                    paper.AddComponentParameter(4, "TreeViewSelectCode", mTreeViewSelectCode);
                    paper.CloseComponent();
                }));
                menu.CloseComponent();
            }));
            builder.CloseComponent();

            // The Widok choice is saved under its key, but afterward the view itself is read from
            // the route, not from settings.
            AddSelect(builder, 11, "Widok", mView, value => mView = value, "Filter_selectReportWidok", OnSelectedViewValuesChanged, items =>
            {
                AddSelectItem(items, 0, "rw1", "Pełny");
                AddSelectItem(items, 1, "rw2", "Bieżący tydzień");
            });

            AddSelect(builder, 12, "Grupowanie", mFilter_selectGrupowanie, value => mFilter_selectGrupowanie = value, "Filter_selectGrupowanie", OnSelectedValuesChanged, items =>
            {
                AddSelectItem(items, 0, "G1", "Kontenery");
                AddSelectItem(items, 1, "G2", "Kontenery + elementy");
            });

            // The first option, "0", means all containers; every other option is a container Id as
            // text. All loop items share sequence 1, which Blazor accepts for items produced in a
            // loop.
            AddSelect(builder, 13, "Kontener", mFilter_selectMiesiacKontener, value => mFilter_selectMiesiacKontener = value, "Filter_selectMiesiacKontener", OnSelectedValuesChanged, items =>
            {
                AddSelectItem(items, 0, "0", "Wszystkie kontenery");
                foreach (DataMonthTypeDto myValue in mSelectDataMonthTypes)
                {
                    AddSelectItem(items, 1, myValue.Id.ToString(), myValue.Name);
                }
            });

            // Month values run "RM1" to "RM12" in calendar order, so "Marzec" is "RM3";
            // OnSelectedMonthValuesChanged strips the "RM" prefix.
            AddSelect(builder, 14, "Miesiąc", mFilter_selectMiesiac, value => mFilter_selectMiesiac = value, "Filter_selectMiesiac", OnSelectedMonthValuesChanged, items =>
            {
                string[] myMonths = { "Styczeń", "Luty", "Marzec", "Kwiecień", "Maj", "Czerwiec", "Lipiec", "Sierpień", "Wrzesień", "Październik", "Listopad", "Grudzień" };
                for (int i = 0; i < myMonths.Length; i++)
                {
                    AddSelectItem(items, 0, "RM" + (i + 1).ToString(), myMonths[i]);
                }
            });

            // Key "Filter_selectWarstwyDziennik" is the one LoadSetings reads back into
            // mFilter_selectWarstwy.
            AddSelect(builder, 15, "Warstwy", mFilter_selectWarstwy, value => mFilter_selectWarstwy = value, "Filter_selectWarstwyDziennik", OnSelectedValuesChanged, items =>
            {
                AddSelectItem(items, 0, "RL2", "Wykonanie + Prognoza");
                AddSelectItem(items, 1, "RL3", "Wykonanie");
            });

            builder.OpenComponent<MudSwitch<bool>>(16);
            builder.AddComponentParameter(17, "Size", MudBlazor.Size.Small);
            // Clicking the switch goes to OnClickShowHideChart, which flips mShowChart; Value only
            // mirrors that field.
            builder.AddComponentParameter(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickShowHideChart));
            builder.AddComponentParameter(19, "Value", mShowChart);
            builder.AddComponentParameter(20, "Label", "Wykres");
            builder.AddComponentParameter(21, "Color", MudBlazor.Color.Primary);
            builder.CloseComponent();
        }

        /// <summary>
        /// Adds one labelled select inside its own region, so its inner sequence numbers restart at
        /// 0 without clashing with siblings. ValueChanged writes the chosen value into the caller's
        /// field through pValueChanged. SelectedValuesChanged calls pSelected with the values plus
        /// pKod, the settings key under which the handler stores the choice.
        /// </summary>
        private void AddSelect(RenderTreeBuilder builder, int pSequence, string pLabel, string pValue, Action<string> pValueChanged, string pKod, Func<IEnumerable<string>, string, Task> pSelected, RenderFragment pItems)
        {
            builder.OpenRegion(pSequence);
            builder.OpenComponent<CpnSelect<string>>(0);
            builder.AddComponentParameter(1, "Label", pLabel);
            builder.AddComponentParameter(2, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, new Func<IEnumerable<string>, Task>(args => pSelected(args, pKod))));
            builder.AddComponentParameter(3, "ListClass", "custom-select-list-item");
            builder.AddComponentParameter(4, "Value", pValue);
            builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, pValueChanged));
            builder.AddComponentParameter(6, "ChildContent", pItems);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Adds one option with value pValue and visible text pText, also in its own region, so
        /// repeated pSequence values inside loops stay valid.
        /// </summary>
        private static void AddSelectItem(RenderTreeBuilder builder, int pSequence, string pValue, string pText)
        {
            builder.OpenRegion(pSequence);
            builder.OpenComponent<MudSelectItem<string>>(0);
            builder.AddComponentParameter(1, "Value", pValue);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item => item.AddContent(0, pText)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Builds the grid from DataGridItems and the column list made in LoadColumn, with one
        /// TemplateColumn per entry and each cell drawn by BuildCell. Row clicks go to myRowClick,
        /// and row classes come from mRowClass.
        /// </summary>
        private void BuildDataGrid(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDataGrid<DataMonthShowGetDto>>(0);
            builder.AddComponentParameter(1, "class", "nic");
            builder.AddComponentParameter(2, "Items", DataGridItems);
            builder.AddComponentParameter(3, "RowClick", EventCallback.Factory.Create<DataGridRowClickEventArgs<DataMonthShowGetDto>>(this, myRowClick));
            builder.AddComponentParameter(4, "Filterable", true);
            builder.AddComponentParameter(5, "Groupable", true);
            builder.AddComponentParameter(6, "ColGroup", (RenderFragment)(colGroup =>
            {
                foreach (DataGridColumn myColumn in mDataGridColumns)
                {
                    colGroup.OpenElement(0, "col");
                    // A click on a col element also records its field, as a cell click does in
                    // BuildCell.
                    colGroup.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RowClicked(myColumn.Field)));
                    colGroup.CloseElement();
                }
            }));
            builder.AddComponentParameter(7, "Columns", (RenderFragment)(columns =>
            {
                foreach (DataGridColumn myColumn in mDataGridColumns)
                {
                    columns.OpenComponent<TemplateColumn<DataMonthShowGetDto>>(0);
                    columns.AddComponentParameter(1, "Title", myColumn.Title);
                    columns.AddComponentParameter(2, "Class", "nic");
                    // Each lambda keeps its own myColumn because a foreach variable is new per
                    // iteration, so every cell is drawn for the column it sits in.
                    columns.AddComponentParameter(3, "CellTemplate", (RenderFragment<CellContext<DataMonthShowGetDto>>)(context => cell => BuildCell(cell, myColumn, context)));
                    columns.CloseComponent();
                }
            }));
            builder.AddComponentParameter(8, "RowClassFunc", new Func<DataMonthShowGetDto, int, string>(mRowClass));
            builder.CloseComponent();
        }

        /// <summary>
        /// Icon columns on non-separator rows draw a green icon for "G" from GetIcon, a red one for
        /// "R", and nothing for "". Every other cell, including icon columns on separator rows, is
        /// a div with the text from GetValue; an icon column has an empty field, so its text is
        /// empty.
        /// </summary>
        private void BuildCell(RenderTreeBuilder builder, DataGridColumn pColumn, CellContext<DataMonthShowGetDto> context)
        {
            if (pColumn.Style == enumFieldStyle.eIcon && context.Item.F_SEPARATOR == 0)
            {
                string myIcon = GetIcon(context.Item, pColumn.Code, pColumn.Style);
                if (myIcon == "G")
                {
                    builder.OpenComponent<MudIcon>(0);
                    builder.AddComponentParameter(1, "Icon", "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M1 21h4V9H1v12zm22-11c0-1.1-.9-2-2-2h-6.31l.95-4.57.03-.32c0-.41-.17-.79-.44-1.06L14.17 1 7.59 7.59C7.22 7.95 7 8.45 7 9v10c0 1.1.9 2 2 2h9c.83 0 1.54-.5 1.84-1.22l3.02-7.05c.09-.23.14-.47.14-.73v-2z\"/>");
                    builder.AddComponentParameter(2, "Color", MudBlazor.Color.Success);
                    builder.AddComponentParameter(3, "Style", "font-size: 0.8rem;");
                    builder.CloseComponent();
                }
                if (myIcon == "R")
                {
                    // The second icon starts at sequence 4 rather than 0, so both branches keep
                    // distinct sequence numbers.
                    builder.OpenComponent<MudIcon>(4);
                    builder.AddComponentParameter(5, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 3H6c-.83 0-1.54.5-1.84 1.22l-3.02 7.05c-.09.23-.14.47-.14.73v2c0 1.1.9 2 2 2h6.31l-.95 4.57-.03.32c0 .41.17.79.44 1.06L9.83 23l6.59-6.59c.36-.36.58-.86.58-1.41V5c0-1.1-.9-2-2-2zm4 0v12h4V3h-4z\"/>");
                    builder.AddComponentParameter(6, "Color", MudBlazor.Color.Error);
                    builder.AddComponentParameter(7, "Style", "font-size: 0.8rem;");
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenElement(8, "div");
                // Stores this cell's field so that myRowClick can check, on a double click, which
                // column was hit.
                builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RowClicked(pColumn.Field)));
                builder.AddContent(10, GetValue(context.Item, pColumn.Field, pColumn.Style));
                builder.CloseElement();
            }
        }

        /// <summary>
        /// Draws the chart only in view rw1 or rw2, 200 px high, with two line series read from
        /// mChartMounthValues. The captured reference lets myChart reset the series after new data
        /// arrives, and the animation-end callback clears the reload guard.
        /// </summary>
        private void BuildChart(RenderTreeBuilder builder)
        {
            if (mView == "rw1" || mView == "rw2")
            {
                builder.OpenComponent<ApexChart<ChartMounthValue>>(0);
                builder.AddComponentParameter(1, "Height", 200);
                builder.AddComponentParameter(2, "Title", mCharTitle);
                builder.AddComponentParameter(3, "Options", mChartOptions);
                builder.AddComponentParameter(4, "OnAnimationEnd", EventCallback.Factory.Create(this, new Action(HandleAnimationEnd)));
                builder.AddComponentParameter(5, "OnRendered", EventCallback.Factory.Create(this, new Action(OnRendered)));
                builder.AddComponentParameter(6, "FormatYAxisLabel", new Func<decimal, string>(GetYAxisLabel));
                builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(series =>
                {
                    // Series 0 plots Value1, taken from the first row of the pair found by
                    // getRowChart, and series 1 plots Value2 from the second; the discrete markers
                    // made in getChartData target series 0.
                    AddSeries(series, 0, "Wykonanie", e => e.Value1);
                    AddSeries(series, 1, "Prognoza", e => e.Value2);
                }));
                builder.AddComponentReferenceCapture(8, value => mChart = (ApexChart<ChartMounthValue>)value);
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Adds one line series in its own region, with the day number text as X and the given
        /// selector as Y. YAggregate sums the selector over points that share an X value; since
        /// mChartMounthValues has one entry per day, each sum is just that day's value.
        /// </summary>
        private void AddSeries(RenderTreeBuilder builder, int pSequence, string pName, Func<ChartMounthValue, decimal?> pValue)
        {
            builder.OpenRegion(pSequence);
            builder.OpenComponent<ApexPointSeries<ChartMounthValue>>(0);
            builder.AddComponentParameter(1, "Items", mChartMounthValues);
            builder.AddComponentParameter(2, "Name", pName);
            builder.AddComponentParameter(3, "SeriesType", SeriesType.Line);
            builder.AddComponentParameter(4, "XValue", new Func<ChartMounthValue, object>(e => e.Month));
            builder.AddComponentParameter(5, "YValue", pValue);
            builder.AddComponentParameter(6, "YAggregate", new Func<IEnumerable<ChartMounthValue>, decimal?>(e => e.Sum(pValue)));
            builder.CloseComponent();
            builder.CloseRegion();
        }
        #endregion

                #region Event

        private void OpenDialog() => visible = true;
        private void Submit() => visible = false;


        #endregion

        #region FrmInitialized
        /// <summary>
        /// The order matters. The header supplies DateYear for the day columns. Menu sets
        /// mMenuLabel and may reload for an unknown code. Settings must be in place before
        /// CpnInitialized posts the filters, and the columns must exist before the grid renders.
        /// </summary>
        protected override async Task FrmInitialized()
        {
            mGridDataUri = "api/report/reportlist";
            mAppCode = "roczne";
            // The header request carries the route id, for example
            // "api/report/getdatamonthplanheader/5".
            mHeader = await GetHeader("api/report/getdatamonthplanheader/" + mId.ToString());
            // Dark mode is read before Menu because Menu picks the selected-node class from it.
            mIsDarkMode = _gfBase.isDarkMode;
            await Menu();
            await LoadSetings();
            await LoadColumn();
            await CpnInitialized();
            StateHasChanged();
        }
        #endregion

        #region LoadSetings
        /// <summary>
        /// The month comes from the route, and the other filters come from stored settings with
        /// defaults "G1", "0" and "RL2". The chart flag is true only when the stored text is
        /// exactly "true", so any other stored value hides the chart.
        /// </summary>
        private async Task LoadSetings()
        {
            mFilter_selectMiesiac = "RM" + mMonth.ToString();
            mFilter_selectGrupowanie = await _gfBase.LSGet("Filter_selectGrupowanie", "G1");
            mFilter_selectMiesiacKontener = await _gfBase.LSGet("Filter_selectMiesiacKontener", "0");
            mFilter_selectWarstwy = await _gfBase.LSGet("Filter_selectWarstwyDziennik", "RL2");
            mShowChart = (await _gfBase.LSGet("Filter_onClickShowHideChart", "true") == "true");
        }
        #endregion

        #region Menu
        /// <summary>
        /// Rebuilds the branch tree: a root node "g_{mId}" plus one node per branch returned by
        /// "api/budget/companybranch". A branch's code is "g_{mId}_" plus its lowercased CODE; its
        /// parent is the root, or "g_{mId}_" plus the lowercased PARENT when PARENT is not empty.
        /// For example, mId 5, CODE "B1" and PARENT "" give "g_5_b1" under "g_5". The node equal to
        /// mCode gets the selected class and supplies mMenuLabel.
        /// </summary>
        private async Task Menu()
        {
            bool myIsKey = false;
            List<CompanyBranchGetDto> myMenu = await PostAsync<List<CompanyBranchGetDto>>("api/budget/companybranch");
            string myClass = "";
            string mySelectedClass = mIsDarkMode ? "custom-tree-view-selected-dark" : "custom-tree-view-selected-light";
            // Eight non-breaking spaces are padded onto each branch label in the tree, while
            // mMenuLabel keeps the plain name.
            string myS = "\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0";

            DeleteTreeItems();

            string myCode = "g_" + mId.ToString();
            if (mCode == myCode)
            {
                myClass = mySelectedClass;
                mMenuLabel = "Grupa kapitałowa";
                myIsKey = true;
            }
            // The root node has an empty parent code and is added before the branches that hang
            // under it.
            FrmAddTreeItem("", myCode, "Grupa kapitałowa", "", true, myClass);

            string myParentCode;
            foreach (CompanyBranchGetDto myPos in myMenu)
            {
                myClass = "";
                myParentCode = "g_" + mId.ToString();
                if (myPos.PARENT.ToLower() != "")
                {
                    myParentCode = myParentCode + "_" + myPos.PARENT.ToLower();
                }

                myCode = "g_" + mId.ToString() + "_" + myPos.CODE.ToLower();
                if (mCode == myCode)
                {
                    myClass = mySelectedClass;
                    mMenuLabel = myPos.NAME_F;
                    myIsKey = true;
                }
                FrmAddTreeItem(myParentCode, myCode, myPos.NAME_F + myS, "", true, myClass);
            }

            // An mCode that matches no node sends the page back to the group level, awaited.
            if (!myIsKey)
            {
                // ReLoadPage sets mCode to the root code, which matches the root check in the Menu
                // call it makes, so this redirect happens at most once per chain.
                await ReLoadPage("g_" + mId.ToString(), mMonth, mView);
            }
        }
        #endregion

        #region LoadColumn
        /// <summary>
        /// Defines the grid columns from left to right: name, name-done, divider, monthly goal, PM4
        /// icon, PM4, plan realization, estimate, divider, the day columns, and an empty closing
        /// column. The code argument, such as "PM4_ICON", is what BuildCell passes to GetIcon;
        /// mCellClassFunc and mCellStyleFunc also test codes of this kind.
        /// </summary>
        private async Task LoadColumn()
        {
            mDataGridColumns.Clear();
            mDataGridColumns = new List<DataGridColumn>();

            FrmAddGridColumn("DATA_MONTH_TYPE_NAME", "Kontener / element dziennika", enumFieldStyle.eText, false, null, false);
            FrmAddGridColumn("DATA_MONTH_TYPE_NAME_DONE", "", enumFieldStyle.eText, false, null, false);
            FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn, false, "DIVIDER_1", false);
            FrmAddGridColumn("PM", "Cel miesięczny", enumFieldStyle.eNumber, false, null, false);
            FrmAddGridColumn("", "", enumFieldStyle.eIcon, false, "PM4_ICON", false);
            // The PM4 title is eight non-breaking spaces, so its header shows blank but still
            // takes some width.
            FrmAddGridColumn("PM4", "\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0", enumFieldStyle.eNumber4, false, null, false);
            FrmAddGridColumn("PMRP", "Realizacja planu", enumFieldStyle.eNumber, false, null, false);
            FrmAddGridColumn("PME", "Estymacja", enumFieldStyle.eNumber, false, null, false);
            FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn, false, "DIVIDER_2", false);
            await LoadColumnDni();
            FrmAddGridColumn("", "", enumFieldStyle.eEmptyColumn, false, "EMPTY", false);
        }

        /// <summary>
        /// Adds one "PD{day}" number column per shown day, with code "day-of-week-" plus the
        /// English weekday name in lower case, such as "day-of-week-monday". The current-week
        /// layout applies only when mMonth is today's month; otherwise every day of mMonth in the
        /// header year is listed.
        /// </summary>
        private async Task LoadColumnDni()
        {
            // Needs mMonth in 1 to 12 and a header year within DateTime's range; for example,
            // February 2024 gives 29 days.
            int myDaysInMonth = DateTime.DaysInMonth(mHeader.DateYear, Convert.ToInt32(mMonth));
            System.Globalization.CultureInfo myCulture = new System.Globalization.CultureInfo("pl-PL");
            string myDayCode = "";
            DateTime myToday = DateTime.Today;
            string myCode;
            string myCol;

            // Only the month number is compared with today, not the year.
            if (mView == "rw2" && myToday.Month == mMonth)
            {
                //days since Monday
                int myCurrentDayOfWeek = ((int)myToday.DayOfWeek + 6) % 7;
                // On a Wednesday, DayOfWeek is 3 and (3 + 6) % 7 = 2, so Monday is two days back;
                // on a Sunday, (0 + 6) % 7 = 6 reaches back to the Monday before.
                DateTime monday = myToday.AddDays(-myCurrentDayOfWeek);
                DateTime sunday = monday.AddDays(6);

                for (DateTime myDate = monday; myDate <= sunday; myDate = myDate.AddDays(1))
                {
                    // Days of the week that fall in a neighbouring month are dropped; if the week
                    // runs from the 30th of the previous month to the 5th, only days 1 to 5 get
                    // columns.
                    if (myDate.Month == myToday.Month)
                    {
                        myCode = "PD" + myDate.Day.ToString();
                        // Week-view titles use the full Polish day name, for example "15
                        // poniedziałek".
                        myCol = myDate.Day.ToString() + " " + myCulture.DateTimeFormat.GetDayName(myDate.DayOfWeek);
                        myDayCode = "day-of-week-" + myDate.DayOfWeek.ToString().ToLower();
                        FrmAddGridColumn(myCode, myCol, enumFieldStyle.eNumber2, false, myDayCode, false);
                    }
                }
            }
            else
            {
                for (int i = 1; i <= myDaysInMonth; i++)
                {
                    DateTime myDate = new DateTime(mHeader.DateYear, Convert.ToInt32(mMonth), i);
                    myCode = "PD" + i.ToString();
                    // Month-view titles use the first three letters of the day name, for example
                    // "15 pon".
                    myCol = i.ToString() + " " + myCulture.DateTimeFormat.GetDayName(myDate.DayOfWeek).Substring(0, 3);
                    myDayCode = "day-of-week-" + myDate.DayOfWeek.ToString().ToLower();
                    FrmAddGridColumn(myCode, myCol, enumFieldStyle.eNumber2, false, myDayCode, false);
                }
            }
        }
        #endregion


        #region CpnInitialized
        /// <summary>
        /// Finishes loading once the columns exist. It reads the window height, parses a branch id
        /// from mCode, sets the app bar text, and loads the container options and the grid rows. It
        /// then enables the chart for the report endpoint and lets Logic size the grid. ReLoadPage
        /// reaches it too, so each step runs again on every reload.
        /// </summary>
        private async Task CpnInitialized()
        {
            // A failed JS call is ignored and leaves mHeight as it was.
            try
            {
                mHeight = await jsInterop.GetWindowHeight();
            }
            catch (Exception)
            { }
            mBranchId = null;
            // For example, "g_5_x_y_b_12" splits into six parts and part 4 is "b", so mBranchId
            // becomes 12; codes with fewer than six parts leave it null. A non-numeric part 5
            // makes Convert.ToInt32 throw.
            string[] myCode = (mCode.ToString() ?? "").Split("_");
            if (myCode.Length > 1)
            {
                if (myCode.Length > 5)
                {
                    if (myCode[4] == "b")
                    {
                        mBranchId = Convert.ToInt32(myCode[5]);
                    }
                }
            }


            // The header's NameF, then " - ", then the node label, upper-cased for the app bar.
            string myStr = mHeader.NameF + " - " + mMenuLabel;
            _AppDataService.SetAppBarText(myStr.ToUpper());


            mSelectDataMonthTypes = await GetOptionsAsync("api/report/getdatamonthtype");
            // LoadData posts the filters read by LoadSetings and the route fields, packed by
            // FlattenFilters.
            await LoadData(mGridDataUri);

            mIsChart = false;
            // Dark mode is read again here; FrmInitialized reads it before the tree is first built.
            mIsDarkMode = _gfBase.isDarkMode;
            if (mGridDataUri == "api/report/reportlist")
            {
                mIsChart = true;
                SetChartOptions();
            }

            // Logic contains no await, so it finishes before StateHasChanged even though it is not
            // awaited.
            Logic();
            StateHasChanged();
        }

        #endregion

        #region Logic
        /// <summary>
        /// Shows or hides the chart according to mShowChart, and sets the grid height to the window
        /// height minus 370 px with the chart or minus 140 px without. A height of 900 gives
        /// "530px" or "760px"; with mHeight still 0 it yields "-370px".
        /// </summary>
        private async Task Logic()
        {
            int myH = 370;
             mIsChart = mShowChart;

            if (mIsChart)
            {
                myH = 370;
            }
            else
            {
                myH = 140;
            }
            mDatagGridHeight = (mHeight - myH).ToString() + "px";
        }
        #endregion

        #region GetHeader
        /// <summary>
        /// Reads the header as JSON; a null body or any exception gives an empty DTO, and the
        /// exception message is written to the console.
        /// </summary>
        private async Task<DataMonthPlanHeaderDto> GetHeader(string pApiUrl)
        {
            try
            {
                DataMonthPlanHeaderDto myRes = await _httpClient.GetFromJsonAsync<DataMonthPlanHeaderDto>(pApiUrl);
                return myRes ?? new DataMonthPlanHeaderDto();
            }
            catch (Exception e)
            {
                Console.WriteLine("Błąd podczas pobierania danych z API: " + e.Message);
                return new DataMonthPlanHeaderDto();
            }
        }
        #endregion

        #region UKRYJ

        /// <summary>
        /// Returns false for views "rw1" and "rw2" and true for any other view.
        /// </summary>
        private bool UkryjKolume(DataGridColumn pColumn)
        {
            bool myResult = true;

            if (mView == "rw1")
            {
                myResult = false;
            }

            if (mView == "rw2")
            {
                myResult = false;
            }

            return myResult;
        }
        #endregion
        #region Class grid
        /// <summary>
        /// True only for the two name columns, "DATA_MONTH_TYPE_NAME" and
        /// "DATA_MONTH_TYPE_NAME_DONE".
        /// </summary>
        private bool mStickyLeft(string pField)
        {
            bool myResult = false;

            if (pField == "DATA_MONTH_TYPE_NAME")
            {
                myResult = true;
            }

            if (pField == "DATA_MONTH_TYPE_NAME_DONE")
            {
                myResult = true;
            }

            return myResult;
        }

        /// <summary>
        /// Divider columns get zero padding, and every other header is centred at 12px.
        /// </summary>
        private string mHeaderStyle(string pField, enumFieldStyle pFieldStyle)
        {
            string myResult = "";

            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                myResult += " padding: 0px 0px 0px 0px;";
                myResult += " padding-inline-start: 0px;";
                myResult += " padding-inline-end: 0px;";
            }
            else
            {
                myResult += "text-align: center !important; font-size: 12px;";
            }

            return myResult;
        }

        /// <summary>
        /// Adds "custom-data-grid-row-hidden" only to a row with F_SEPARATOR 0 and F_DONE 2 while
        /// layer "RL3" is chosen; with "RL2", every row gets "". A null F_SEPARATOR does not equal
        /// 0, so such rows are not hidden.
        /// </summary>
        private string mRowClass(DataMonthShowGetDto x, int pRow)
        {
            string myResult = "";
            int? myF_SEPARATOR = x.F_SEPARATOR;
            if (myF_SEPARATOR == 0)
            {
                if (mFilter_selectWarstwy == "RL3")
                {
                    if (x.F_DONE == 2)
                    {
                        myResult += " custom-data-grid-row-hidden";
                    }
                }
            }
            return myResult;
        }

        /// <summary>
        /// Builds a space-separated list of CSS classes, each ending in "-dark" or "-light":
        /// weekday classes for day columns, a per-type class for name cells on rows without a
        /// position number, a separator class for separator rows, a per-type divider class for
        /// divider cells, and a field-style class for every cell. For example, in light mode an
        /// eNumber2 cell with code "day-of-week-sunday" on a plain row gives "
        /// custom-dataGrid-cell-day-of-week-sunday-light
        /// custom-dataGrid-cell-field-style-eNumber2-light".
        /// </summary>
        private string mCellClassFunc(DataMonthShowGetDto x, string pField, enumFieldStyle pFieldStyle, int? pWidth, string pCode)
        {
            string myResult = "";
            string s_dark = "";
            if (mIsDarkMode)
            {
                s_dark = "-dark";
            }
            else
            {
                s_dark = "-light";
            }

            if (pFieldStyle == enumFieldStyle.eNumber2)
            {
                // Substring(0, 12) needs a code of at least 12 characters, which each day column
                // built in LoadColumnDni has.
                if (pCode.Substring(0, 12) == "day-of-week-")
                {
                    myResult += " custom-dataGrid-cell-" + pCode + s_dark;
                }
            }

            if (pFieldStyle == enumFieldStyle.eText)
            {
                if (pField == "DATA_MONTH_TYPE_NAME" || pField == "DATA_MONTH_TYPE_NAME_DONE")
                {
                    // Rows whose DATA_MONTH_TYPE_POS_NR is null get a class named after their
                    // DATA_MONTH_TYPE, for example "custom-dataGrid-cell-type-begin-K-dark".
                    if (x.GetType().GetProperty("DATA_MONTH_TYPE_POS_NR").GetValue(x, null) == null)
                    {
                        string myValue = x.GetType().GetProperty("DATA_MONTH_TYPE").GetValue(x, null).ToString();
                        myResult += " custom-dataGrid-cell-type-begin-" + myValue + s_dark;
                    }
                }
            }

            //SEPARATOR
            int myF_SEPARATOR = Convert.ToInt32((x.GetType().GetProperty("F_SEPARATOR").GetValue(x, null)));
            // A null F_SEPARATOR converts to 0 and counts as a plain row.
            if (myF_SEPARATOR != 0)
            {
                myResult += " custom-dataGrid-cell-type-divider-separator" + s_dark;
            }

            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                string myValue = x.GetType().GetProperty("DATA_MONTH_TYPE").GetValue(x, null).ToString();
                // The seven listed types get their own divider class; any other value, including
                // an empty one, falls back to the separator class.
                switch (myValue)
                {
                    case "P":
                    case "K":
                    case "KP":
                    case "M":
                    case "W":
                    case "KPI":
                    case "DOD":
                        myResult += " custom-dataGrid-cell-type-divider-" + myValue + s_dark;
                        break;
                    default:
                        myResult += " custom-dataGrid-cell-type-divider-separator" + s_dark;
                        break;
                }
            }

            // Added for every cell, for example "custom-dataGrid-cell-field-style-eText-dark".
            myResult += " custom-dataGrid-cell-field-style-" + pFieldStyle.ToString() + s_dark;

            return myResult;
        }

        /// <summary>
        /// Builds the inline CSS for a cell: 12px font except on dividers, right alignment for the
        /// three number styles, no bottom border, then fixed widths by field or code. When CSS sees
        /// the same property twice the later one wins, so a divider's zero padding overrides the
        /// 1px padding added before it.
        /// </summary>
        private string mCellStyleFunc(DataMonthShowGetDto x, string pField, enumFieldStyle pFieldStyle, int? pWidth, string pCode)
        {
            string myResult = "";
            string s_dark = "";

            if (pFieldStyle != enumFieldStyle.eDividerColumn)
            {
                myResult += " font-size: 12px;";
            }

            switch (pFieldStyle)
            {
                case enumFieldStyle.eNumber:
                case enumFieldStyle.eNumber2:
                case enumFieldStyle.eNumber4:
                    myResult += " text-align: right;";
                    break;
            }

            myResult += " border-bottom: 0px;";



            //separator
            int myF_SEPARATOR = Convert.ToInt32((x.GetType().GetProperty("F_SEPARATOR").GetValue(x, null)));
            // Separator rows become thin bars whose height is F_SEPARATOR in pixels; a value of 4
            // gives "font-size:1px; line-height:4px;" with no padding.
            if (myF_SEPARATOR != 0)
            {
                myResult += " font-size:1px; line-height:" + myF_SEPARATOR.ToString() + "px;";
                myResult += " padding: 0px 0px 0px 0px;";
            }

            // Plain rows, whose style has no "padding:" yet, get 1px of top and bottom padding.
            if (!myResult.Contains("padding:"))
            {
                myResult += " padding-top: 1px;";
                myResult += " padding-bottom: 1px;";
            }


            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                myResult += " font-size:1px;";
                myResult += " padding: 0px 0px 0px 0px;";


                myResult += " width: 5px;";
                myResult += " min-width: 5px; max-width: 5px; ";
            }

            //PM
            if (pField == "PM")
            {
                myResult += " width: 100px;";
                myResult += " min-width: 70px; max-width: 140px; ";
            }

            // Icon columns are fixed at 20px wide.
            if (pCode == "PM4_ICON" || pCode == "PM12NP_ICON")
            {
                myResult += " width: 20px;";
                myResult += " min-width: 20px; max-width: 20px; ";
            }

            if (pField == "PM4" || pField == "PM12NP")
            {
                myResult += " width: 60px;";
                myResult += " min-width: 60px; max-width: 60px; ";
            }

            if (pField == "PM12")
            {
                myResult += " width: 100px;";
                myResult += " min-width: 70px; max-width: 120px; ";
            }

            if (pField == "PM12N")
            {
                myResult += " width: 100px;";
                myResult += " min-width: 70px; max-width: 120px; ";
            }


            //DAY 
            if (pField.IndexOf("PD") > -1)
            {
                myResult += " width: 100px;";
                myResult += " min-width: 70px; max-width: 120px; ";
            }

            //OCENA 
            if (pField.IndexOf("PQ") > -1)
            {
                myResult += " width: 100px;";
                myResult += " min-width: 70px; max-width: 120px; ";
            }

            if (pField == "DATA_MONTH_TYPE_NAME")
            {
                myResult += " width: 217px; ";
                myResult += " min-width: 217px; max-width: 217px; ";
            }

            if (pField == "DATA_MONTH_TYPE_NAME_DONE")
            {
                myResult += " width: 70px; ";
                myResult += " min-width: 70px; max-width: 70px; ";
            }

            if (pField.IndexOf("DIVIDER_") > -1)
            {
                myResult += " width: 5px;";
                myResult += " min-width: 5px; max-width: 5px; ";
            }

            // The closing "EMPTY" column gets only a 1px minimum width and no fixed width.
            if (pCode == "EMPTY")
            {
                myResult += " min-width: 1px; ";
            }

            return myResult;
        }

        #endregion

        #region  GetIcon
        /// <summary>
        /// Returns "G", "R", or "" for no icon; "" is also the result for every other code.
        /// </summary>
        private string GetIcon(DataMonthShowGetDto x, string pCode, enumFieldStyle pFieldStyle)
        {
            string myResult = "";

                //PM4_ICON, PM12NP_ICON
                if (pCode == "PM4_ICON" || pCode == "PM12NP_ICON")
                {
                    // PM4_ICON rates PM4 on the rows that show it (every row but F_DONE 2), PM12NP_ICON
                    // rates PM12NP on F_DONE 2 rows; only a row with the value gets an icon, and the
                    // text form of the value is checked for a leading minus sign.
                    decimal? myValue = pCode == "PM4_ICON" ? x.PM4 : x.PM12NP;
                    if ((pCode == "PM4_ICON" ? x.F_DONE != 2 : x.F_DONE == 2) && myValue is not null)
                    {
                        // For types P, M and W, a negative value or one below 1 gives "R", and 1
                        // or more gives "G". Type K is reversed: negative or below 1 gives "G",
                        // and 1 or more gives "R". KPI, DOD and any other type give "R". So PM4
                        // 0.95 on a P row is "R", 1.02 on a P row is "G", and 1.02 on a K row is
                        // "R".
                        switch (x.DATA_MONTH_TYPE)
                        {
                            case "P":
                            case "M":
                            case "W":
                                // The text check catches negatives such as "-0.5"; zero and small
                                // positives fall through to the >= 1 test.
                                if (myValue.ToString().Substring(0, 1) == "-")
                                {
                                    myResult += "R";
                                }
                                else
                                {
                                    if (myValue >= 1)
                                    {
                                        myResult += "G";
                                    }
                                    else
                                    {
                                        myResult += "R";
                                    }
                                }
                                break;
                            case "K":
                                if (myValue.ToString().Substring(0, 1) == "-")
                                {
                                    myResult += "G";
                                }
                                else
                                {
                                    if (myValue >= 1)
                                    {
                                        myResult += "R";
                                    }
                                    else
                                    {
                                        myResult += "G";
                                    }
                                }
                                break;
                            case "KPI":
                                myResult += "R";
                                break;
                            case "DOD":
                                myResult += "R";
                                break;
                            default:
                                myResult += "R";
                                break;
                        }
                    }
                }

            return myResult;
        }

        #endregion
        
        #region getKontenerName
        /// <summary>
        /// Fetches the container name for a type id. When it differs from the row's name, the title
        /// becomes "container - row", so container "A" with row "B" gives "A - B", while equal
        /// names give just "A". A null reply counts as "" and gives " - B".
        /// </summary>
        private async Task<string> getKontenerName(long pDataSourceTypeId, string pDataSourceTypeName)
        {
            string myUrl = "api/report/GetDataMonthTypeName/" + pDataSourceTypeId.ToString();


            string myKontener = await GetStringFromJsonAsync(myUrl) ?? "";
            if (myKontener != pDataSourceTypeName)
            {
                myKontener = myKontener + " - " + pDataSourceTypeName;
            }

            return myKontener;
        }
        #endregion
        #region GetValue
        /// <summary>
        /// Builds a cell's text in steps, where a later rule can overwrite an earlier one. PM4
        /// becomes a percentage, eNumber fields use N0 (N2 for the margin row), PMRP and PME are
        /// blanked on F_DONE 2 or separator rows, day fields use N0, and text fields are plain
        /// strings. Sum-hide flags then blank PM, PM4 and day values. Divider columns stay empty,
        /// and any exception, such as a null text value or a missing property, turns the cell into
        /// "Err".
        /// </summary>
        private string GetValue(DataMonthShowGetDto x, string pField, enumFieldStyle pFieldStyle)
        {
            string myResult = "";

            try
                {
                if (pFieldStyle != enumFieldStyle.eDividerColumn)
                {

                // PM4 has style eNumber4, so the eNumber rule below does not overwrite it.
                if (pField == "PM4")
                {
                    // On F_DONE 2 or separator rows PM4 is blank, except that with layer "RL3" an
                    // F_DONE 1 row still shows it.
                    if (x.F_DONE == 2 || x.F_SEPARATOR != 0)
                    {
                        myResult = "";

                        //Wykonanie
                        if (mFilter_selectWarstwy == "RL3")
                        {
                            if (x.F_DONE == 1)
                            {
                                myResult = Convert.ToDouble((x.GetType().GetProperty(pField).GetValue(x, null))).ToString("N4");
                                myResult = (Convert.ToDouble(Convert.ToDouble(myResult) * 100)).ToString("N2") + "%";
                            }
                        }
                    }
                    else
                    {
                        myResult = Convert.ToDouble((x.GetType().GetProperty(pField).GetValue(x, null))).ToString("N4");
                        myResult = (Convert.ToDouble(Convert.ToDouble(myResult) * 100)).ToString("N2") + "%";
                    }
                }

                if (pFieldStyle == enumFieldStyle.eNumber)
                {
                    // The row named "MARŻA ZE SPRZEDAŻY [%]" keeps two decimals; every other
                    // eNumber value is rounded by N0, so 1234.6 shows as 1235 with group
                    // separators.
                    if (x.GetType().GetProperty("DATA_MONTH_TYPE_NAME").GetValue(x, null).ToString() == "MARŻA ZE SPRZEDAŻY [%]")
                    {
                        myResult = Convert.ToDouble((x.GetType().GetProperty(pField).GetValue(x, null))).ToString("N2");
                    }
                    else
                    { 
                        myResult = Convert.ToDouble((x.GetType().GetProperty(pField).GetValue(x, null))).ToString("N0");
                    }
                }

             
                if (pField == "PMRP")
                {
                    if (x.F_DONE == 2 || x.F_SEPARATOR != 0)
                    {
                        myResult = "";
                    }
                }

                if (pField == "PME")
                {
                    if (x.F_DONE == 2 || x.F_SEPARATOR != 0)
                    {
                        myResult = "";
                    }
                }

                //numbers padding 2
                if (pFieldStyle == enumFieldStyle.eNumber2)
                {
                    myResult = Convert.ToDouble((x.GetType().GetProperty(pField).GetValue(x, null))).ToString("N0");
                }

                //string
                if (pFieldStyle == enumFieldStyle.eText)
                {
                    myResult = x.GetType().GetProperty(pField).GetValue(x, null).ToString();
                }

                // Rows without a position number use DATA_MONTH_TYPE_F_SUM_HIDE, and rows with one
                // use DATA_MONTH_TYPE_POS_F_SUM_HIDE_POS; a null flag counts as false.
                if (pField == "PM" || pField == "PM4")
                {
                    if (x.DATA_MONTH_TYPE_POS_NR == null)
                    {
                        if (x.DATA_MONTH_TYPE_F_SUM_HIDE.GetValueOrDefault())
                        {
                            myResult = "";
                        }
                    }

                    if (x.DATA_MONTH_TYPE_POS_NR != null)
                    {
                        if (x.DATA_MONTH_TYPE_POS_F_SUM_HIDE_POS.GetValueOrDefault())
                        {
                            myResult = "";
                        }
                    }
                }

                // Only rows without a position number can hide day values, through
                // DATA_MONTH_TYPE_F_SUM_HIDE_DAYS.
                if (pField.StartsWith("PD"))
                {
                    if (x.DATA_MONTH_TYPE_POS_NR == null)
                    {
                        if (x.DATA_MONTH_TYPE_F_SUM_HIDE_DAYS.GetValueOrDefault())
                        {
                            myResult = "";
                        }
                    }
                }
                }
            }
            catch (Exception)
                {
                    myResult = "Err";
                }
     

            return myResult;
        }
        #endregion

        #region getRowChart
        /// <summary>
        /// Returns one row of the pair the clicked row belongs to. It finds the first grid row with
        /// the same IDENT_ID, steps back one when the clicked row's F_DONE is not 1, and returns
        /// the row at that index for pFDone 0 or the next row otherwise. A clicked row at index 7
        /// with F_DONE 2 gives rows 6 and 7, and an F_DONE 1 row at index 6 gives the same pair. No
        /// match, or a missing neighbour, throws, which myChart catches.
        /// </summary>
        private DataMonthShowGetDto getRowChart(int pFDone, DataMonthShowGetDto pRow)
        {
            DataMonthShowGetDto myPlanDto = new DataMonthShowGetDto();
            DataMonthShowGetDto myFinDto = new DataMonthShowGetDto();
            long myId = pRow.IDENT_ID;
            int myRow = DataGridItems.IndexOf(DataGridItems.Where(item => item.IDENT_ID == myId).ToList().First());

            if (pRow.F_DONE != 1)
            {
                myRow -= 1;
            }

            if (pFDone == 0)
            {
                myPlanDto = DataGridItems[myRow];
                return myPlanDto;
            }
            else
            {
                myFinDto = DataGridItems[myRow + 1];
                return myFinDto;
            }
        }
        #endregion
        #region getChartData 
        /// <summary>
        /// Turns the pair's day fields PD1 to PDn into chart points, with Value1 from the first
        /// row, Value2 from the second, and the day number as X text; null day fields count as 0.
        /// It also sets the Y format, the marker colours and the chart title, so mChartOptions must
        /// already exist.
        /// </summary>
        private async Task<List<ChartMounthValue>> getChartData(DataMonthShowGetDto pRow)
        {

            DataMonthShowGetDto myRowPlan = getRowChart(0, pRow);
            DataMonthShowGetDto myRowFin = getRowChart(1, pRow);

            int myDec = 0;
            mCharFormat = "N0";
            // Only M-type rows that have a position number use two decimals.
            if (pRow.DATA_MONTH_TYPE == "M")
            {
                if (pRow.DATA_MONTH_TYPE_POS_NR != null)
                {
                    mCharFormat = "N2";
                    myDec = 2;
                }
            }


            List<ChartMounthValue> myValue = new List<ChartMounthValue>();

            // The days of the shown month, read from PD1 up to PD28-PD31.
            int mDaysInMonth = DateTime.DaysInMonth(mHeader.DateYear, Convert.ToInt32(mMonth));

            List<MarkersDiscrete> myDiscrete = new();
            for (int i = 1; i <= mDaysInMonth; i++)
            {
                string myCode = "PD" + i.ToString();

                // Reflection by name needs PD properties up to the month's last day.
                decimal myV1 = Convert.ToDecimal(myRowPlan.GetType().GetProperty(myCode).GetValue(myRowPlan, null));
                decimal myV2 = Convert.ToDecimal(myRowFin.GetType().GetProperty(myCode).GetValue(myRowFin, null));


                myValue.Add(new ChartMounthValue() { Value1 = myV1, Value2 = myV2, Month = i.ToString() });

                // Days whose first-series value is 0 get no marker. Each marker sits on series 0
                // at index day minus 1, green when the first value is at least the second and red
                // otherwise; day 3 with 100 and 80 gives a green marker at index 2.
                if (myV1 != 0)
                {
                    MarkersDiscrete myMarkersDiscrete = new MarkersDiscrete();
                    myMarkersDiscrete.SeriesIndex = 0;
                    myMarkersDiscrete.DataPointIndex = i - 1;
                    myMarkersDiscrete.Size = 5;

                    //#ff3f5f Czerwony
                    //#3dcb6c Zielony


                    if (myV1 >= myV2)
                    {
                        myMarkersDiscrete.FillColor = "#3dcb6c";
                    }
                    else
                    {
                        myMarkersDiscrete.FillColor = "#ff3f5f";
                    }
                    myDiscrete.Add(myMarkersDiscrete);

                }
            }

            // Replaces the whole Markers block with one that holds only the discrete markers.
            mChartOptions.Markers = new ApexCharts.Markers
            {
                Discrete = myDiscrete
            };


            // A missing type id becomes 0 in the name request.
            long myDataSourceTypeId = myRowPlan.DATA_MONTH_TYPE_ID.GetValueOrDefault();

            mCharTitle = await getKontenerName(myDataSourceTypeId, myRowPlan.DATA_MONTH_TYPE_NAME);



            return myValue;
        }
        #endregion
        #region myRowClick
        /// <summary>
        /// MouseEventArgs.Detail is the click count, so a double click arrives first with 1, which
        /// loads the chart, and then with 2, which may open the dialog.
        /// </summary>
        private async Task myRowClick(DataGridRowClickEventArgs<DataMonthShowGetDto> pRow)
        {
            if (pRow.MouseEventArgs.Detail == 1)
            {
                await myChart(pRow.Item);
            }

            //DATA_MONTH_TYPE_NAME Kolumna
            if (pRow.MouseEventArgs.Detail == 2)
            {            
                // The dialog opens only if the last clicked cell was in the name column.
                await myDataCoreAcountPlan(mDataGridColumn, pRow.Item);
            }

        }

        /// <summary>
        /// For the name column, opens DialogDataType with the row's type and position ids, sending
        /// missing ids as 0, with no close button and an extra-large max width. Other columns do
        /// nothing, and exceptions go to the console.
        /// </summary>
        private async Task myDataCoreAcountPlan(string pColumn,DataMonthShowGetDto pRow)
        {
            try
            {

          
                if (pColumn == "DATA_MONTH_TYPE_NAME")
                {
                    var parameters = new DialogParameters<DialogDataType>();
                    parameters.Add(x => x.Code, "DATA_MONTH_TYPE");
                    parameters.Add(x => x.TypeId, pRow.DATA_MONTH_TYPE_ID.GetValueOrDefault());
                    parameters.Add(x => x.TypePosId, pRow.DATA_MONTH_TYPE_POS_ID.GetValueOrDefault());

                    var options = new DialogOptions { CloseButton = false, MaxWidth = MaxWidth.ExtraLarge };
                    var dialog = DialogService.Show<DialogDataType>("", parameters, options);
                }
            }
            catch(Exception e)
            {
                Console.WriteLine("myDataCoreAcountPlan: " + e.Message);
            }
        }

        /// <summary>
        /// Loads the chart for a non-separator row while the chart switch is on and no reload is
        /// running. It sets the guard, hides the chart, replaces the points, resets the series on
        /// the captured chart and shows it again. The guard stays set until HandleAnimationEnd, so
        /// clicks during the animation are ignored.
        /// </summary>
        private async Task myChart(DataMonthShowGetDto pRow)
        {
            try
            {
                if (mShowChart)
                {
                    if (pRow.F_SEPARATOR == 0 && !mIsChartInAnimation)
                    {
                        mIsChartInAnimation = true;
                        mIsChart = false;
                        mChartMounthValues.Clear();

                        mChartMounthValues = await getChartData(pRow);
                        // Needs mChart, which exists only after a chart has rendered in view rw1
                        // or rw2; otherwise this throws and the catch below resets the flags.
                        await mChart.ResetSeriesAsync();
                        mIsChart = true;

                        StateHasChanged();
                    }
                }
            }
            catch (Exception e)
            {
                // Clearing the flag here keeps a failed load from blocking all later row clicks,
                // since no animation end will come; the chart, hidden for the load, is shown again.
                Console.WriteLine("myChart: " + e.Message);
                mIsChartInAnimation = false;
                mIsChart = true;
            }
        }
        #endregion
        #region Chart GetYAxisLabel, SetChartOptions

        /// <summary>
        /// Formats Y-axis labels with mCharFormat; in an English culture, 1234.567 gives "1,235"
        /// with N0 or "1,234.57" with N2.
        /// </summary>
        private string GetYAxisLabel(decimal value)
        {
            return value.ToString(mCharFormat);
        }


        /// <summary>
        /// Builds new chart options from the dark-mode flag: light or dark theme, grid and series
        /// colours, hidden toolbar and legend, smooth 3px lines and 3px circle markers.
        /// CpnInitialized calls it on each load, so the options follow the current dark-mode
        /// setting.
        /// </summary>
        private void SetChartOptions()
        {
            string mGridBorderColor = "#dadbe8";
            string mColorsFirst = "#8756fd";
            string mDataLabelsColor = "#9c9a9c";
            string mColorsSecund = "#010001";

            Mode myMode = Mode.Light;
            if (mIsDarkMode)
            {
                myMode = Mode.Dark;
                mGridBorderColor = "#373740";
                mColorsFirst = "#7F6FFF";
                mDataLabelsColor = "#525252";
                mColorsSecund = "#DBF4A7";
            }

            mChartOptions = new ApexChartOptions<ChartMounthValue>
            {
                Chart = new Chart
                {
                    Toolbar = new Toolbar
                    {
                        Show = false
                    }
                },

                Grid = new Grid
                {
                    BorderColor = mGridBorderColor,
                    Row = new GridRow
                    {
                        Colors = new List<string>() { mGridBorderColor, "transparent" }, // takes an array which will be repeated on columns
                        Opacity = 0.1
                    }
                },
                Colors = new List<string> { mColorsFirst, mDataLabelsColor, mColorsSecund },
                Markers = new ApexCharts.Markers
                {
                    Shape = ShapeEnum.circle,
                    Size = 3,
                    FillOpacity = new Opacity(new double[] { 0.8 })
                },
                Stroke = new Stroke
                {
                    Width = 3,
                    Curve = Curve.smooth
                },

                Legend = new Legend
                {
                    Position = ApexCharts.LegendPosition.left,
                    HorizontalAlign = ApexCharts.Align.right,
                    Floating = true,
                    OffsetX = 5,
                    OffsetY = 25,
                    Show = false
                },
                Theme = new Theme
                {
                    Mode = myMode,
                    Palette = PaletteType.Palette4
                }
            };
        }
        #endregion

        #region OnClickShowHideChart

        /// <summary>
        /// Flips the chart switch, saves it as "true" or "false" under the key LoadSetings reads,
        /// and lets Logic update mIsChart and the grid height.
        /// </summary>
        private async Task OnClickShowHideChart()
        {
            mShowChart = !mShowChart;

            string myKod = "Filter_onClickShowHideChart";

            await _gfBase.LSSet(myKod, mShowChart ? "true" : "false");
            await Logic();
            StateHasChanged();
        }
        #endregion
        #region GetOptionsAsync
        /// <summary>
        /// Works like GetHeader: a null body or any exception gives an empty list.
        /// </summary>
        private async Task<List<DataMonthTypeDto>> GetOptionsAsync(string pApiUrl)
        {
            try
            {
                List<DataMonthTypeDto> myRes = await _httpClient.GetFromJsonAsync<List<DataMonthTypeDto>>(pApiUrl);
                return myRes ?? new List<DataMonthTypeDto>();
            }
            catch (Exception e)
            {
                Console.WriteLine("Błąd podczas pobierania danych z API: " + e.Message);
                return new List<DataMonthTypeDto>();
            }
        }
        #endregion

        #region LoadData

        /// <summary>
        /// Posts the flattened filters to pRequestUri and replaces DataGridItems on 200 OK. A 401
        /// sends the user to "/login", and any other status keeps the old rows. The content is
        /// hidden during the call and shown again after any response, but stays hidden after an
        /// exception or when pRequestUri is empty; errors go to _gfBase.LogAdd.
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
                    var response = await _httpClient.PostAsJsonAsync(pRequestUri, mFilters);

                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var stream = response.Content;
                        DataGridItems = await stream.ReadFromJsonAsync<List<DataMonthShowGetDto>>();
                    }
                    else
                    {
                        if (response.StatusCode == HttpStatusCode.Unauthorized)
                        {
                            _navigation.NavigateTo("/login", false);
                        }
                    }

                    mIsVisible = true;
                }
                catch (Exception e)
                {
                    _gfBase.LogAdd(e, "LoadData: " + pRequestUri);
                }
                // The spinner is cleared whether the request succeeded or threw.
                mIsProgress = false;
            }
        }
        #endregion

        #region  FlattenFilters
        /// <summary>
        /// Packs the filters into Param1 to Param5 of a new FilterDto by reflection, in a fixed
        /// order: code, grouping, container, month, view. For example, "g_5", "G1", "0", "RM3" and
        /// "rw1" give "g_5", "True", "0", "RM3", "rw1". A missing ParamN property throws, which
        /// LoadData catches and logs.
        /// </summary>
        private void FlattenFilters()
        {
            mFilters = new FilterDto();

            int myParamCount = 0;
            string myPropertyName;

            //string Code
            myParamCount++;
            myPropertyName = "Param" + myParamCount.ToString();
            mFilters.GetType().GetProperty(myPropertyName).SetValue(mFilters, mCode);


            //bool Grupowanie
            myParamCount++;
            myPropertyName = "Param" + myParamCount.ToString();
            mFilters.GetType().GetProperty(myPropertyName).SetValue(mFilters, (mFilter_selectGrupowanie == "G1").ToString());


            //string IdentId
            myParamCount++;
            myPropertyName = "Param" + myParamCount.ToString();
            mFilters.GetType().GetProperty(myPropertyName).SetValue(mFilters, mFilter_selectMiesiacKontener);

            //long Month
            myParamCount++;
            myPropertyName = "Param" + myParamCount.ToString();
            mFilters.GetType().GetProperty(myPropertyName).SetValue(mFilters, mFilter_selectMiesiac);


            //string mView
            myParamCount++;
            myPropertyName = "Param" + myParamCount.ToString();
            mFilters.GetType().GetProperty(myPropertyName).SetValue(mFilters, mView);
        }
        #endregion

        #region Event

        #region OnSelectedValuesChanged
        /// <summary>
        /// Joins the selection into one string, saves it under pKod and reloads only the grid with
        /// the current filter fields.
        /// </summary>
        private async Task OnSelectedValuesChanged(IEnumerable<string> newValues, string pKod)
        {
            string myStr = string.Join("", newValues);

            await _gfBase.LSSet(pKod, myStr);

            await LoadData(mGridDataUri);
            StateHasChanged();
        }
        #endregion

        /// <summary>
        /// Builds a per-user settings key; user context 3 and "treeViewMenu" give
        /// "Filter_UserContext_3_roczne_treeViewMenu".
        /// </summary>
        public string GetFilterCode(string pCode)
        {
            string myResult = $"Filter_UserContext_{_AppDataService.UserContextId.ToString()}_{mAppCode}_{pCode}";
            return myResult;
        }

               
        /// <summary>
        /// Keeps the month and view and reloads the page for the clicked node.
        /// </summary>
        private async Task OnClickTreeView(TreeValue pSelectedValue)
        {
            await ReLoadPage(pSelectedValue.Code, mMonth, mView);
        }

        #endregion
        #region OnSelectedViewValuesChanged
        /// <summary>
        /// Saves the view and reloads the page; the current-week view forces today's month, so
        /// choosing "rw2" while viewing month 3 in May reloads month 5.
        /// </summary>
        private async Task OnSelectedViewValuesChanged(IEnumerable<string> newValues, string pKod)
        {
            string myStr = string.Join("", newValues);
            _gfBase.LSSet(pKod, myStr);

            string myView = myStr;
            long myMonth = mMonth;
            if (myView == "rw2") myMonth = DateTime.Today.Month;

            await ReLoadPage(mCode, myMonth, myView);
        }
        #endregion

        #region OnSelectedMonthValuesChanged
        /// <summary>
        /// Reads the month from its code, so "RM11" without its first two characters gives 11. The
        /// current-week view needs today's month, so any other month switches the view to "rw1".
        /// The month is not saved in settings, since it lives in the URL.
        /// </summary>
        private async Task OnSelectedMonthValuesChanged(IEnumerable<string> newValues, string pKod)
        {
            string myStr = string.Join("", newValues);

            long myMonth = long.Parse(myStr.Remove(0, 2));

            string myView = mView;
            if (mView == "rw2" && DateTime.Today.Month != myMonth)
            {
                myView = "rw1";
            }
            await ReLoadPage(mCode, myMonth, myView);
        }
        #endregion



        #region Event Chart
  
        /// <summary>
        /// Ends the reload guard set in myChart, so the next row click can load the chart.
        /// </summary>
        private void HandleAnimationEnd()
        { 
            mIsChartInAnimation = false;
        }

        private void OnRendered()
        {
        }
        #endregion

        #region Event ReLoadPage
        /// <summary>
        /// Moves the page to another node, month or view. It saves the node suffix under the
        /// per-user tree key, updates the route fields, reloads the grid, tree, settings, columns
        /// and the rest, then navigates to the matching URL. pCode must be at least as long as
        /// "g_{mId}"; "g_5_b1" saves "_b1", and the root "g_5" saves "".
        /// </summary>
        private async Task ReLoadPage(string pCode, long pMonth, string pView)
        {
            //TreeViewMenu
            string myPrefixCode = "g_" + mId.ToString();
            string myCode = pCode.Substring(myPrefixCode.Length);

            _gfBase.LSSet(GetFilterCode("treeViewMenu"), myCode);

            string myUrl = $"/report/id/{mId}/code/{pCode}/view/{pView}/month/{pMonth}";
            // These fields must change before the loads below, since FlattenFilters, Menu and
            // LoadColumnDni read them.
            mCode = pCode;
            mView = pView;
            mMonth = pMonth;

            // The grid loads here with the new route fields, and again at the end of
            // CpnInitialized once the columns and settings are refreshed.
            await LoadData(mGridDataUri);
            await Menu();
            await LoadSetings();
            await LoadColumn();
            await CpnInitialized();


            StateHasChanged();

            //fix rendering treeview
            _navigation.NavigateTo(myUrl, false);

        }
        #endregion

        /// <summary>
        /// Records the clicked cell's field for myRowClick.
        /// </summary>
        private void RowClicked(string pColumn)
        {          
            mDataGridColumn = pColumn;
        }

        #region Chart classes
        /// <summary>
        /// One chart point per day: Value1 and Value2 feed the two series, and Month holds the day
        /// number text used as X.
        /// </summary>
        private class ChartMounthValue
        {
            public decimal? Value1 { get; set; }
            public decimal? Value2 { get; set; }
            public decimal? Value3 { get; set; }
            public string Month { get; set; }
        }

        private class ChartCelRocznyValue
        {
            public decimal? Value { get; set; }
            public string Opis { get; set; }
            public int FDone { get; set; }
        }

        private class ChartCelNarastajacoValue
        {
            public decimal? Value { get; set; }
            public string Opis { get; set; }
            public int FDone { get; set; }
        }
        #endregion

    }


    #endregion
}
