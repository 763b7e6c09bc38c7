/*
 * Shows the account ledger records for one year, month, branch and data source as a dialog with a
 * data grid. FrmInitialized copies the dialog parameters into the shared mFiltr and passes it to
 * LoadData, which posts it and fills DataGridItems while switching the progress and visibility
 * flags. FrmInitialized then totals the debit and credit columns into the column headers and
 * builds the dialog title from two looked-up names and the month. The CSV button appears only when
 * records were found, and DownloadCsv posts the same mFiltr so the file covers the same records as
 * the grid.
 */
using dto;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Net.Http.Json;
using System.Globalization;
using System.Linq.Expressions;
using Microsoft.JSInterop;


namespace jalvibex.Client.Pages;

public class DialogDataCoreAcountPlan : FrmDoc
{
    // Properties 

    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = default!;

    /// <summary>
    /// These values reach the API only as strings in mFiltr, Param1 to Param5 in this order.
    /// </summary>
    [Parameter] public int Year { get; set; }
    [Parameter] public int Month { get; set; }
    [Parameter] public long BranchId { get; set; }
    [Parameter] public long DataSourceTypeId { get; set; }
    [Parameter] public long DataSourceTypePosId { get; set; }

    /// <summary>
    /// mIsProgress shows the spinner, mIsData shows the CSV toolbar once at least one record has
    /// loaded, and mIsVisible shows the grid after a request completes without an exception.
    /// </summary>
    private bool mIsProgress = false;
    private bool mIsData = false;
    private bool mIsVisible = false;

    /// <summary>
    /// Filled after loading with the column totals, so the Winien and Ma headers double as sums.
    /// </summary>
    private string mColLabelWinnien = "";
    private string mColLabelMa = "";

    /// <summary>
    /// Kept as a field so DownloadCsv can send the exact filter used for the grid.
    /// </summary>
    private FilterDto mFiltr = new FilterDto();
    private IEnumerable<DataCoreAccountPlanRecordGetDto> DataGridItems = new List<DataCoreAccountPlanRecordGetDto>();
    [Inject] private IJSRuntime JS { get; set; } = default!;
    public RenderFragment mTitleContent { get; set; } = default!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Each branch uses its own fixed sequence range (0–2 toolbar, 3–5 grid, 6–8 spinner), so
        // toggling one block does not disturb the diff of the others.
        if (mIsVisible)
        {
            if (mIsData)
            {
                builder.OpenComponent<MudPaper>(0);
                builder.AddComponentParameter(1, "Class", "d-flex flex-wrap flex-grow-1 gap-4 pa-2 align-center");
                builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(b =>
                {
                    b.OpenComponent<CpnButton>(0);
                    b.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, DownloadCsv));
                    b.AddComponentParameter(2, "StartIcon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M19 9h-4V3H9v6H5l7 7 7-7zM5 18v2h14v-2H5z\"/>");
                    b.AddComponentParameter(3, "Size", Size.Small);
                    b.AddComponentParameter(4, "ChildContent", (RenderFragment)(c => c.AddContent(0, "Plik CSV")));
                    b.CloseComponent();
                }));
                builder.CloseComponent();
            }

            builder.OpenComponent<MudDataGrid<DataCoreAccountPlanRecordGetDto>>(3);
            builder.AddComponentParameter(4, "Items", DataGridItems);
            builder.AddComponentParameter(5, "Columns", (RenderFragment)(b =>
            {
                AddColumn(b, 0, x => x.ACCOUNT_PLAN_CODE_F, "Konto nr");
                AddColumn(b, 1, x => x.ACCOUNT_PLAN_NAME_F, "Konto opis");
                AddColumn(b, 2, x => x.CODE_F, "Nr zapisu");
                // The "#,##0.00" format uses the current culture's separators; under en-US, 1234.5
                // shows as "1,234.50".
                AddColumn(b, 3, x => x.VAL_WINNIEN, mColLabelWinnien, "custom-dataGrid-cell-money", "#,##0.00");
                AddColumn(b, 4, x => x.VAL_MA, mColLabelMa, "custom-dataGrid-cell-money", "#,##0.00");
                AddColumn(b, 5, x => x.NAME_F, "Nazwa");
            }));
            builder.CloseComponent();
        }
        if (mIsProgress)
        {
            builder.OpenComponent<MudProgressCircular>(6);
            builder.AddComponentParameter(7, "Color", Color.Default);
            builder.AddComponentParameter(8, "Indeterminate", mIsProgress);
            builder.CloseComponent();
        }
    }

    /// <summary>
    /// Each column gets its own region so sequence numbers 0 to 4 can repeat; CellClass and Format
    /// are added only when given, leaving the column's defaults for text columns.
    /// </summary>
    private static void AddColumn<TProperty>(RenderTreeBuilder builder, int region, Expression<Func<DataCoreAccountPlanRecordGetDto, TProperty>> property, string title, string? cellClass = null, string? format = null)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<PropertyColumn<DataCoreAccountPlanRecordGetDto, TProperty>>(0);
        if (cellClass != null)
        {
            builder.AddComponentParameter(1, "CellClass", cellClass);
        }
        if (format != null)
        {
            builder.AddComponentParameter(2, "Format", format);
        }
        builder.AddComponentParameter(3, "Property", property);
        builder.AddComponentParameter(4, "Title", title);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Steps run in order: load records, total them, then fetch names and set the title; the totals
    /// depend on DataGridItems being filled first.
    /// </summary>
    protected override async Task FrmInitialized()
    {

        mFiltr.Param1 = Year.ToString();
        mFiltr.Param2 = Month.ToString();
        mFiltr.Param3 = BranchId.ToString();
        mFiltr.Param4 = DataSourceTypeId.ToString();
        mFiltr.Param5 = DataSourceTypePosId.ToString();

        await LoadData("api/budget/datacoreaccountplanrecordlist", mFiltr);

        // With two rows of Winien 100.00 and 50.25, the Winien header reads "Winien 150.25"
        // (separators per culture).
        decimal mySumaWinnien = DataGridItems.Sum(item => item.VAL_WINNIEN);
        decimal mySumaMa = DataGridItems.Sum(item => item.VAL_MA);

        mColLabelWinnien = $"Winien {mySumaWinnien.ToString("#,##0.00")}";
        mColLabelMa = $"Ma {mySumaMa.ToString("#,##0.00")}";

        string myUrl = $"api/budget/GetDataSourceTypeName/{DataSourceTypeId.ToString()}";
        string myKontener = await GetStringFromJsonAsync(myUrl) ?? "";
        string myElement = await GetStringFromJsonAsync($"api/budget/GetDataSourceTypePosName/{DataSourceTypePosId.ToString()}") ?? "";

        // Pobranie aktualnej kultury
        DateTimeFormatInfo format = DateTimeFormatInfo.CurrentInfo;

        // Pobranie nazwy miesiąca w oparciu o kulturę
        string myNazwaMiesiaca = format.GetMonthName(Month);

        // The title grows only by the non-empty parts, such as "Lista zapisów na kontach - X - Y -
        // month"; GetMonthName throws ArgumentOutOfRangeException unless Month is between 1 and
        // 13.
        string myTitle = "Lista zapisów na kontach";
        if (myKontener != "")
        {
            myTitle = $"{myTitle} - {myKontener}";
        }
        if (myElement != "")
        {
            myTitle = $"{myTitle} - {myElement}";
        }
        myTitle = $"{myTitle} - {myNazwaMiesiaca}";

        MudDialog.SetTitle(myTitle);
        StateHasChanged(); // Wymuszenie aktualizacji widoku

    }
    /// <summary>
    /// Hides the grid first so stale rows are not shown while the request runs; an empty URI just
    /// leaves the grid hidden.
    /// </summary>
    public async Task LoadData(string pRequestUri, FilterDto pFilter)
    {

        mIsVisible = false;
        if (pRequestUri != "")
        {
            try
            {

                mIsProgress = true;
                HttpResponseMessage response = await _httpClient.PostAsJsonAsync(pRequestUri, pFilter);
                // Only status 200 fills the grid; any other status leaves DataGridItems unchanged.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    DataGridItems = await response.Content.ReadFromJsonAsync<List<DataCoreAccountPlanRecordGetDto>>();

                    if (DataGridItems != null && DataGridItems.Any())
                    {
                        // jest przynajmniej jeden rekord
                        mIsData = true;
                    }

                }
                else
                {
                    // Status 401 sends the user to the login page, and any other non-OK status is
                    // ignored silently.
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        _navigationManager.NavigateTo("/login", false);
                    }
                }
                // Reached for every response without an exception, including error statuses, so
                // the grid is shown even when it holds no data.
                mIsVisible = true;


            }
            catch (Exception ex)
            {
                // An exception skips mIsVisible = true, so the grid stays hidden, but the spinner
                // is still turned off below.
                _gfBase.LogAdd(ex, $"LoadData: {pRequestUri}");

            }
            mIsProgress = false;

        }

    }
    /// <summary>
    /// Sends the same filter to the CSV endpoint; on a non-success status nothing happens and the
    /// user gets no message.
    /// </summary>
    private async Task DownloadCsv()
    {

        HttpResponseMessage response = await _httpClient.PostAsJsonAsync("api/budget/datacoreaccountplanrecordcsv", mFiltr)!;

        if (response.IsSuccessStatusCode)
        {

            Stream csvData = await response.Content.ReadAsStreamAsync();

            string fileName = "DataCoreAccountPlanRecord.csv";

            // The using block disposes the stream reference once the JavaScript call returns,
            // after the stream has been handed to the browser.
            using (var streamRef = new DotNetStreamReference(csvData))
            {
                await JS.InvokeVoidAsync("downloadFileFromStream", fileName, streamRef);

            }

        }
    }
}
