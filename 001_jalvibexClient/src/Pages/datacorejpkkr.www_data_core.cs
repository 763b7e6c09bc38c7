/*
 * Shows monthly figures for one company group as a grid: a monthly target, plan realization, an
 * estimate and one column per day, with an optional line chart for a clicked row. FrmInitialized
 * loads the header and builds the company tree menu. It then restores filter choices from local
 * storage and builds the column list, and CpnInitialized posts the filters and loads the rows. A
 * filter change either stores the choice and reloads the rows, or goes through ReLoadPage, which
 * reruns the setup steps and then navigates to the route for the new code. Rendering is built by
 * hand in BuildRenderTree, and cell text, styles, icons and chart points are all derived from the
 * loaded DataMonthShowGetDto list.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using jalvibex.Client.FrameWork.Component;
using jalvibex.Client.Pages;
using jalvibex.Client.FrameWork;
using MudBlazor;
using dto;
using System.Globalization;
using ApexCharts;


namespace jalvibex.Client.Pages
{
    /// <summary>
    /// Only mId and mCode come from the route; mMonth, mView and mAppCode are set in FrmInitialized
    /// and ReLoadPage. The tree uses codes of the form g_{mId} for the group root and
    /// g_{mId}_{lower-case entry code} for an entry, and ReLoadPage strips the g_{mId} prefix when
    /// saving the choice.
    /// </summary>
    [Route("/app/datacorejpkkr/id/{mId:long}/code/{mCode}")]

    public class WWW_data_core : FrmDoc
    {
        //------------------------------------------------------------------------------------
        //   Parametry startowe
        //------------------------------------------------------------------------------------
        [Parameter]
        public long mId { get; set; }
        /// <summary>
        /// Month number 1 to 12. FrmInitialized sets it to the current month, and the month select
        /// changes it through ReLoadPage. Day columns and chart days take the year from
        /// mHeader.DateYear, except the rw2 current-week columns, which use today's date.
        /// </summary>
        [Parameter]
        public long mMonth { get; set; }
        [Parameter]
        public string mCode { get; set; } = null!;
        /// <summary>
        /// rw1 shows every day of the month and rw2 only the days of the current week that fall in
        /// it. Any other value hides every grid column (see UkryjKolume) and renders no chart.
        /// </summary>
        [Parameter]
        public string mView { get; set; } = null!;
        /// <summary>
        /// Part of every local-storage key built by GetFilterCode.
        /// </summary>
        [Parameter]
        public string mAppCode { get; set; } = null!;

        [Inject]
        public gfBase _gfBase { get; set; } = null!;
        [Inject]
        public HttpClient _httpClient { get; set; } = null!;
        [Inject]
        private IDialogService DialogService { get; set; } = null!;
        [Inject]
        private NavigationManager _navigation { get; set; } = null!;
        [Inject]
        private jalvibex.Extensions.JavaScriptInterop jsInterop { get; set; } = null!;


        /// <summary>
        /// Passed straight to the grid's Virtualize parameter; with false every row is rendered.
        /// </summary>
        bool mIsGridVirtualize = false;

        //------------------------------------------------------------------------------------
        //   Zmienne
        //------------------------------------------------------------------------------------
        
        private string mGridDataUri = null!;
        /// <summary>
        /// Window height in pixels, read through JavaScript interop in CpnInitialized; Logic
        /// subtracts the space for the filters and the chart from it.
        /// </summary>
        private int mHeight;
        /// <summary>
        /// Set by CpnInitialized from the sixth underscore-separated part of mCode when the fifth
        /// part is b; null otherwise.
        /// </summary>
        private long? mBranchId;
        /// <summary>
        /// Field of the last clicked column, stored by RowClicked so that the row click handler can
        /// decide whether a double click opens the dialog.
        /// </summary>
        private string mDataGridColumn = null!;
        /// <summary>
        /// Grouping choice G1 or G2; FlattenFilters sends only whether it equals G1.
        /// </summary>
        private string mFilter_selectGrupowanie = null!;
        /// <summary>
        /// Selected container id as text, where 0 means all containers.
        /// </summary>
        private string mFilter_selectMiesiacKontener = null!;
        /// <summary>
        /// Month filter in the form RM plus the month number, e.g. RM3 for March; LoadSetings
        /// rebuilds it from mMonth.
        /// </summary>
        private string mFilter_selectMiesiac = null!;
        /// <summary>
        /// Layer choice RL2 or RL3. RL3 hides F_DONE 2 rows through mRowClass and changes what
        /// GetValue shows in PM4.
        /// </summary>
        private string mFilter_selectWarstwy = null!;
        /// <summary>
        /// Persisted chart toggle; Logic copies it into mIsChart, which decides whether the chart
        /// panel is rendered.
        /// </summary>
        private bool mShowChart;
        private bool visible;
        /// <summary>
        /// Copied from _gfBase; it selects the -dark or -light suffix of the cell classes, the
        /// chart colors and the tree selection class.
        /// </summary>
        private bool mIsDarkMode;
        private string mFilter_kontener = null!;

        /// <summary>
        /// Name of the selected tree entry, shown in the Poziom selector and in the app bar text.
        /// </summary>
        private string mMenuLabel = "";
        /// <summary>
        /// Entries from the company branch endpoint, kept so that OnClickTreeView can map an x_
        /// code back to its entry code.
        /// </summary>
        private List<CompanyBranchGetDto> mCompanyBranch = new List<CompanyBranchGetDto>();
        /// <summary>
        /// Holds NameF for the app bar and DateYear for the day columns and the chart days.
        /// </summary>
        private DataMonthPlanHeaderDto mHeader = new DataMonthPlanHeaderDto();

        
        private bool mIsKontener = false;
        /// <summary>
        /// True from the start of a chart load until the chart reports the end of its animation;
        /// while it is true, row clicks do not start another load.
        /// </summary>
        bool mIsChartInAnimation = false;


        private DialogOptions dialogOptions = new() { FullWidth = true };
        /// <summary>
        /// CSS height of the grid; it stays 700px until Logic computes it from the window height.
        /// </summary>
        private string mDatagGridHeight = "700px";

        /// <summary>
        /// Options for the Kontener select, loaded in CpnInitialized; each one becomes an item
        /// whose value is its Id.
        /// </summary>
        private List<DataMonthTypeDto> mSelectDataMonthTypes = new List<DataMonthTypeDto>();
        /// <summary>
        /// Whether the chart panel is rendered; myChart hides it briefly while the series reload.
        /// </summary>
        private bool mIsChart = true;

        /// <summary>
        /// One entry per day of the month, shared as Items by both chart series.
        /// </summary>
        private List<ChartMounthValue> mChartMounthValues = new List<ChartMounthValue>();

        /// <summary>
        /// Chart title set by getChartData from the container name.
        /// </summary>
        private string mCharTitle = "";
        /// <summary>
        /// Number format for the Y axis labels, N0 or N2, chosen per clicked row in getChartData.
        /// </summary>
        private string mCharFormat = "N0";

        
        
        /// <summary>
        /// Rows returned by LoadData in server order; getRowChart relies on that order to pair the
        /// execution row with its plan row.
        /// </summary>
        private List<DataMonthShowGetDto> DataGridItems = new List<DataMonthShowGetDto>(); //grid 
        

        /// <summary>
        /// Rebuilt from scratch by FlattenFilters before each request.
        /// </summary>
        private FilterDto mFilters = new FilterDto();
        //------------------------------------------------------------------------------------
        //  Events
        //------------------------------------------------------------------------------------
        #region Events
        private bool mIsProgress = false; //Parametr progresu danych
        /// <summary>
        /// LoadData clears this before each request and sets it again once the request finishes
        /// without an exception. While it is false, the filters, grid and chart are not rendered.
        /// </summary>
        private bool mIsVisible = false; //Parametr widoczności formatki

        void OpenDialog() => visible = true;
        void Submit() => visible = false;
        #endregion
        //------------------------------------------------------------------------------------
        //  Formatka - methods
        //------------------------------------------------------------------------------------
        #region Formatka - methods
        protected async override Task FrmInitialized()
        {
            // The grid data endpoint; CpnInitialized builds chart options only when the URI has
            // this value.
            mGridDataUri = "api/report/reportlist";

            // pierwszy widok 
            mView = "rw2";
            // Every initialization starts in the current-week view of the current month, whatever
            // was shown before.
            mMonth = DateTime.Today.Month;
            mAppCode = "datacore";

            // The header must load before LoadColumn, because the day columns take the year from
            // mHeader.DateYear. A failed request leaves an empty header.
            mHeader = await GetHeader("api/report/getdatamonthplanheader/" + mId);

            mIsDarkMode = _gfBase.isDarkMode;
            // Menu runs before CpnInitialized so that mMenuLabel is known when the app bar text is
            // set. If the route code matches no tree entry, Menu reloads at the group root through
            // ReLoadPage, which runs the remaining steps itself before they run again here.
            await Menu();
            // Settings must be read before CpnInitialized, since LoadData sends them as filters
            // and Logic sizes the grid by the chart toggle.
            await LoadSetings();
            await LoadColumn();
            await CpnInitialized();
            // Set only after all steps have run; LoadData inside CpnInitialized also sets it when
            // it succeeds.
            mIsVisible = true;

            StateHasChanged();
        }

        //--------------
        // Tworzenie menu
        //--------------

        private async Task LoadSetings()
        {
            // Built from mMonth rather than read from storage, so the month select shows the month
            // being displayed; month 3 gives RM3.
            mFilter_selectMiesiac = "RM" + mMonth;

            // The second argument is the default handed to LSGet: G1 for grouping, 0 (all
            // containers) for the container, RL2 for the layer and true for the chart.
            mFilter_selectGrupowanie = await _gfBase.LSGet("Filter_selectGrupowanie", "G1");
            mFilter_selectMiesiacKontener = await _gfBase.LSGet("Filter_selectMiesiacKontener", "0");
            // Stored under Filter_selectWarstwyDziennik, the same key that the Warstwy select
            // writes in BuildFilters.
            mFilter_selectWarstwy = await _gfBase.LSGet("Filter_selectWarstwyDziennik", "RL2");
            // OnClickShowHideChart stores this as the text true or false, and any text other than
            // true hides the chart.
            mShowChart = (await _gfBase.LSGet("Filter_onClickShowHideChart", "true")) == "true";

        }

        /// <summary>
        /// Rebuilds the whole tree in a fixed order. First come two fixed roots and the group root
        /// g_{mId}, then one x_ entry per company under the values root, then every entry under the
        /// group root or under its parent. The entry whose code equals mCode gets the selected
        /// class.
        /// </summary>
        private async Task Menu()
        {
            // Set once an entry code equals mCode; if it stays false, the page reloads at the
            // group root.
            bool myIsKey = false; 

            // The list is also kept in mCompanyBranch for OnClickTreeView.
            var myMenu = mCompanyBranch = await PostAsync<List<CompanyBranchGetDto>>("api/budget/companybranch");

            string myClass = "";
            // The selected class depends on mIsDarkMode, which FrmInitialized reads before the first run.
            string mySelectedClass = mIsDarkMode ? "custom-tree-view-selected-dark" : "custom-tree-view-selected-light"; 
            // Eight non-breaking spaces, appended to each entry name.
            string myS = "\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0";

            //menu
            DeleteTreeItems();
            FrmAddTreeItem("", "DATA_FROM_JPK_KR", "Dane z JPK_KR", "", true, myClass);

            string myCode = "g_" + mId;
            // When the route points at the group root, myClass also marks the values root added
            // right after, and mMenuLabel becomes Grupa kapitałowa.
            if (mCode == myCode)
            {
                myClass = mySelectedClass;
                mMenuLabel = "Grupa kapitałowa";
                myIsKey = true;
            }
            FrmAddTreeItem("", "VALUES_FROM_JPK_KR", "Wartości z JPK_KR", "", true, myClass); 
            // The group root that the branch loop below hangs its items under.
            FrmAddTreeItem("", myCode, "Grupa kapitałowa", "", true, myClass);


            // Only COMPANY entries appear under the values root, each with code x_ plus its ID;
            // OnClickTreeView maps that back to a g_ code.
            foreach (var myPos in myMenu)     //głowne spółki
            {
                myClass = "";
                var myParentCode = "g_" + mId;
                if (myPos.TYPE == "COMPANY")
                {
                    myCode = "x_" + myPos.ID;
                    FrmAddTreeItem("VALUES_FROM_JPK_KR", myCode, myPos.NAME_F + myS, "", true, myClass);
                }
            }

            // Every entry, companies included, gets the code g_{mId}_{CODE in lower case}. An
            // entry with an empty PARENT hangs under the group root, otherwise under
            // g_{mId}_{PARENT in lower case}. Example with mId 7: CODE AB and PARENT X give g_7_ab
            // under g_7_x.
            foreach (var myPos in myMenu)     //Sortowanie 
            {
                // Reset on every entry so that only the matching entry is marked.
                myClass = "";
                var myParentCode = "g_" + mId;
                if (myPos.PARENT.ToLower() != "")
                {
                    myParentCode = myParentCode + "_" + myPos.PARENT.ToLower();
                }
                myCode = "g_" + mId + "_" + myPos.CODE.ToLower();
                if (mCode == myCode)
                {
                    myClass = mySelectedClass;
                    mMenuLabel = myPos.NAME_F;
                    myIsKey = true;

                }
                FrmAddTreeItem(myParentCode, myCode, myPos.NAME_F + myS, "", true, myClass);
            }

            // When no menu code matches the route, the page falls back to the group root; Menu
            // returns once that reload has finished.
            if (!myIsKey)
            {
                // ReLoadPage sets mCode to g_{mId} and calls Menu again. That second run matches
                // the group root, so the fallback happens only once.
                await ReLoadPage("g_" + mId, mMonth, mView);
            }
        }
        

        //--------------
        // Odczytywanie kolumn
        //--------------
        private async Task LoadColumn()
        {
            // The list is replaced on every call, so ReLoadPage builds the columns again for the
            // new month and view.
            mDataGridColumns.Clear();
            mDataGridColumns = new List<DataGridColumn>();
            // The two name columns stay pinned on the left through mStickyLeft and get fixed
            // widths in mCellStyleFunc.
            FrmAddGridColumn(
                "DATA_MONTH_TYPE_NAME", 
                "Kontener / element dziennika", 
                enumFieldStyle.eText, 
                false,
                null,
                false);
            FrmAddGridColumn(
                "DATA_MONTH_TYPE_NAME_DONE",
                "",
                enumFieldStyle.eText,
                false,
                null,
                false);
            // Divider columns have an empty field and carry a code instead; mCellClassFunc colors
            // them by row type and mCellStyleFunc narrows them to 5px.
            FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn, false, "DIVIDER_1", false);
            FrmAddGridColumn("PM", "Cel miesięczny", enumFieldStyle.eNumber, false, null, false);
            // Icon column for PM4; BuildCell passes its code PM4_ICON to GetIcon to pick a thumb
            // icon.
            FrmAddGridColumn("", "", enumFieldStyle.eIcon, false, "PM4_ICON", false);
            // The header is eight non-breaking spaces, so this column has a blank title.
            FrmAddGridColumn("PM4", "\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0", enumFieldStyle.eNumber4, false, null, false);
            FrmAddGridColumn("PMRP", "Realizacja planu", enumFieldStyle.eNumber, false, null, false);
            FrmAddGridColumn("PME", "Estymacja", enumFieldStyle.eNumber, false, null, false);
            FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn, false, "DIVIDER_2", false);

            // Day columns sit between the second divider and the trailing empty column.
            await LoadColumnDni();
            // The trailing empty column gets only a minimum width of 1px from mCellStyleFunc.
            FrmAddGridColumn("", "", enumFieldStyle.eEmptyColumn, false, "EMPTY", false);
        }
        
        /// <summary>
        /// Adds one column per day, with field PD{day}, style eNumber2 and the code
        /// day-of-week-{English day name in lower case}; mCellClassFunc turns that code into a
        /// per-weekday CSS class.
        /// </summary>
        private async Task LoadColumnDni()
        {
            // Days in the displayed month of the header year, e.g. 29 for February of a leap year.
            int myDaysInMonth = DateTime.DaysInMonth(mHeader.DateYear, Convert.ToInt32(mMonth));
            CultureInfo myCulture = new CultureInfo("pl-PL");
            string myDayCode = "";
            DateTime myToday = DateTime.Today;

            //WWW_widok_rw2 (bierzący tydzień)
            if (mView == "rw2" && myToday.Month == mMonth)
            {
                //Wyznaczenie pierwszego i ostatniego dnia bieżącego tygodnia
                int myCurrentDayOfWeek = (int)myToday.DayOfWeek;
                if (myCurrentDayOfWeek == 0) myCurrentDayOfWeek = 7; //niedziela to ostatni dzień tygodnia
                // Example: a Wednesday (3) gives Monday = today − 2 and Sunday = Monday + 6; a
                // Sunday, mapped to 7, gives Monday = today − 6.
                DateTime monday = myToday.AddDays(-myCurrentDayOfWeek + 1);
                DateTime sunday = monday.AddDays(6);

                //Wypisanie wyników  
                for (DateTime myDate = monday; myDate <= sunday; myDate = myDate.AddDays(1))
                {
                    // When the week straddles the start or end of the month, the days of the other
                    // month are skipped, so the view can have fewer than seven day columns.
                    if (myDate.Month == myToday.Month) //sprawdzenie czy to bierzący miesiąc
                    {
                        string myCode = $"PD{myDate.Day}";
                        // The current-week view shows the full Polish day name, while the
                        // full-month view shows only its first three letters.
                        string myCol = $"{myDate.Day} {myCulture.DateTimeFormat.GetDayName(myDate.DayOfWeek)}";
                        myDayCode = "day-of-week-" + myDate.DayOfWeek.ToString().ToLower(); 
                        FrmAddGridColumn(myCode, myCol, enumFieldStyle.eNumber2, false, myDayCode, false);
                    }
                }
            }
            //WWW_widok_rw1, WWW_widok_rw2(inny tydzień)
            else
            {
                // Whole month; used for rw1 and also for rw2 when the chosen month is not the
                // current one.
                for (int i = 1; i <= myDaysInMonth; i++)
                {
                    DateTime myDate = new DateTime(mHeader.DateYear, Convert.ToInt32(mMonth), i);
                    string myCode = $"PD{i}";
                    string myCol = $"{i} {myCulture.DateTimeFormat.GetDayName(myDate.DayOfWeek).Substring(0, 3)}";
                    myDayCode = "day-of-week-" + myDate.DayOfWeek.ToString().ToLower();
                    FrmAddGridColumn(myCode, myCol, enumFieldStyle.eNumber2, false, myDayCode, false);
                }
            }

        }
        #endregion
        //------------------------------------------------------------------------------------
        //  Client  -  methods
        //------------------------------------------------------------------------------------
        #region Client Methods
        private async Task CpnInitialized()
        {
            // A failed interop call keeps the previous mHeight, which is 0 on the first load.
            try
            {
                mHeight = await jsInterop.GetWindowHeight();
            }
            catch (Exception) { }

            mBranchId = null;
            // Example: g_7_a_x_b_12 splits into six parts, and part 4 is b, so mBranchId becomes
            // 12. Codes such as g_7 or g_7_ab have too few parts and leave it null.
            string[] myCode = (mCode.ToString() ?? "").Split('_'); //zawsze coś będzie dlatego ?? 

            if (myCode.Length > 1)
            {

                if (myCode.Length > 5)
                {
                    if (myCode[4] == "b")
                    {
                        // Convert.ToInt32 needs numeric text here; any other text throws out of
                        // CpnInitialized.
                        mBranchId = Convert.ToInt32(myCode[5]);
                    }
                }

            }

            // The app bar shows the header name and the selected level, both in upper case, e.g.
            // NAME - GRUPA KAPITAŁOWA.
            string myStr = mHeader.NameF + " - " + mMenuLabel;
            _AppDataService.SetAppBarText(myStr.ToUpper());


            mSelectDataMonthTypes = await GetOptionsAsync("api/report/getdatamonthtype");

            // Rows load with the filters from LoadSetings and the current mCode, mView and month.
            await LoadData(mGridDataUri);

            // The chart stays hidden unless the URI is the report list, and even then Logic sets
            // it from the chart toggle.
            mIsChart = false;

            mIsDarkMode = _gfBase.isDarkMode;

            //---------------

            if (mGridDataUri == "api/report/reportlist")
            {
                mIsChart = true;
                // The options are rebuilt here, so a dark-mode change picked up just above reaches
                // the chart colors.
                SetChartOptions();
            }

            //--------------- 
            Logic();

            // Redraws with the new rows, height and chart state.
            StateHasChanged();
        }


        /// <summary>
        /// Sets mIsChart from the persisted toggle and the grid height from the window, keeping
        /// 370px free with the chart and 140px without it. Example: a window height of 1000 gives
        /// 630px or 860px.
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


        /// <summary>
        /// dane nagłówka
        /// </summary>
        private async Task<DataMonthPlanHeaderDto> GetHeader(string pApiUrl)
        {
            // A null response or any exception yields an empty header, so initialization goes on;
            // the error is only written to the console.
            try
            {
                var response = await _httpClient.GetFromJsonAsync<DataMonthPlanHeaderDto>(pApiUrl);
                return response ?? new DataMonthPlanHeaderDto();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Błąd podczas pobierania danych z API: {ex.Message}");
                return new DataMonthPlanHeaderDto();
            }
        }

        /// <summary>
        /// Odczytywanie danych 
        /// </summary>
        public async Task LoadData(string pRequestUri)
        {
            mIsVisible = false; //Odczytywanie danych musi "zdjąć" widoczność tabeli
            // An empty URI skips the request and leaves the page hidden.
            if (pRequestUri != "")
            {
                try
                {
                    mIsProgress = true;    //Włączyć stan progresu
            //-------------                   
                    FlattenFilters();   // Załadowanie filtrów do DTO


                    // mFilters was rebuilt by FlattenFilters just above, so the body carries the
                    // current selections.
                    var response = await _httpClient.PostAsJsonAsync(pRequestUri, mFilters);
                    // Only status 200 replaces the rows. Any other status keeps the previous rows,
                    // and 401 also sends the user to the login page.
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        DataGridItems = await response.Content.ReadFromJsonAsync<List<DataMonthShowGetDto>>();
                    }
                    else
                    {
                        if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized) //401
                        {
                            _navigation.NavigateTo("/login"); // Przekierowanie do logowania
                        }

                    }
                    // This line is also reached after a non-OK status, so the page shows again
                    // with the earlier rows. An exception skips it, and the page stays hidden.
                    mIsVisible = true;
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown; these include a missing Param
                    // property in FlattenFilters and a JSON read error.
                    _gfBase.LogAdd(ex, "LoadData: " + pRequestUri);
                }
                // Cleared whether the request succeeded or not.
                mIsProgress = false;    //Wyłączyć stan progresu
            }
        }

        /// <summary>
        /// Fills Param1 to Param5 of a new FilterDto by reflection, in a fixed order: mCode,
        /// whether grouping is G1 as True or False, the container id, the month filter and the
        /// view. Example: g_7, G2, container 0, RM3 and rw1 give g_7, False, 0, RM3, rw1. Position
        /// is the only link between each value and its meaning.
        /// </summary>
        private void FlattenFilters()
        {
            mFilters = new FilterDto();

            int iPos = 0;
            iPos++;
            string myPropName = "Param" + iPos.ToString();
            // GetProperty returns null when the DTO has no such property; the ! then leads to an
            // exception that LoadData catches.
            mFilters.GetType().GetProperty(myPropName)!.SetValue(mFilters, mCode);

            iPos++;
            myPropName = "Param" + iPos.ToString();
            mFilters.GetType().GetProperty(myPropName)!.SetValue(mFilters, (mFilter_selectGrupowanie == "G1").ToString());

            iPos++;
            myPropName = "Param" + iPos.ToString();
            mFilters.GetType().GetProperty(myPropName)!.SetValue(mFilters, mFilter_selectMiesiacKontener);

            iPos++;
            myPropName = "Param" + iPos.ToString();
            mFilters.GetType().GetProperty(myPropName)!.SetValue(mFilters, mFilter_selectMiesiac);

            iPos++;
            myPropName = "Param" + iPos.ToString();
            mFilters.GetType().GetProperty(myPropName)!.SetValue(mFilters, mView);
        }






        //--------------

        private bool UkryjKolume(DataGridColumn pColumn)
        {
            // Columns show only in the day views rw1 and rw2; in any other view every column is
            // hidden, the name columns included.
            bool myResult = true; 

            if (mView == "rw1" || mView == "rw2")   //widoki z dniami 
            {
                myResult = false;
            }

            return myResult;   
        }

        private bool mStickyLeft(string pField)
        {
            // Only the two name columns stay pinned while the day columns scroll.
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
        /// Nagłówek - style
        /// </summary>
        private string mHeaderStyle(string pField, enumFieldStyle pFieldStyle)
        {
            string myStyle = "";
            // Divider headers get no padding so that they keep the 5px width; all other headers
            // are centered at 12px.
            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                myStyle = myStyle + " padding: 0px 0px 0px 0px; padding-inline-start: 0px; padding-inline-end: 0px;";
            }
            else
            {
                myStyle = myStyle + "text-align: center !important; font-size: 12px;";
            }
            

            return myStyle;
        }

        /// <summary>
        /// Odczytywanie stylu wiersza
        /// </summary>
        private string mRowClass(DataMonthShowGetDto x, int pRow)
        {
            string myClass = "";

            // Separator rows are never hidden. In layer RL3, F_DONE 2 rows get a class that hides
            // them, so the remaining rows stay visible.
            if (x.F_SEPARATOR == 0)
            {
                if (mFilter_selectWarstwy == "RL3")  //widok RW3(Tylko wykonanie) 
                {
                    if (x.F_DONE == 2)  //F_DONE 2 = Zjechane
                    {
                        myClass = myClass + " custom-data-grid-row-hidden";
                    }
                }
            }

            return myClass;
        }

        /// <summary>
        /// Odczytywanie stylu komórki
        /// </summary>
        private string mCellClassFunc(DataMonthShowGetDto x, string pField, enumFieldStyle pFieldStyle, int? pWidth, string pCode)
        {
            string myClass = "";

            // Odczytanie jasnego/ciemnego trybu wyświetlania
            string myMode = "";
            
            // Every class below ends in -dark or -light. Example: a Monday day cell in dark mode
            // gets custom-dataGrid-cell-day-of-week-monday-dark and
            // custom-dataGrid-cell-field-style-eNumber2-dark.
            if (mIsDarkMode)
            {
                myMode = "-dark";
            }
            else
            {
                myMode = "-light";
            }

            if (pFieldStyle == enumFieldStyle.eNumber2)
            {
                // Day columns always carry a day-of-week- code from LoadColumnDni, which is longer
                // than the 12 characters read here.
                if (pCode.Substring(0,12) == "day-of-week-")
                {
                    myClass = myClass + " custom-dataGrid-cell-" + pCode + myMode;
                }
            }

            if (pFieldStyle == enumFieldStyle.eText)
            {
                if (pField == "DATA_MONTH_TYPE_NAME" || pField == "DATA_MONTH_TYPE_NAME_DONE")
                {
                    // A row without a position number is a type header row. Its name cells get a
                    // class named after its DATA_MONTH_TYPE, e.g.
                    // custom-dataGrid-cell-type-begin-P-light.
                    if (x.GetType().GetProperty("DATA_MONTH_TYPE_POS_NR").GetValue(x) == null)  // to jest wiersz grupujący (np. Pozostałe)
                    {
                        var myDataMonthType = x.GetType().GetProperty("DATA_MONTH_TYPE").GetValue(x).ToString();
                        myClass = myClass + " custom-dataGrid-cell-type-begin-" + myDataMonthType + myMode;
                    }

                }


            }

            //Dzielnik oddzielający grupę elementów 
            var myDivider = Convert.ToInt32(x.GetType().GetProperty("F_SEPARATOR").GetValue(x));
            // Any nonzero F_SEPARATOR marks a separator row, and each cell of it gets the
            // separator class whatever its column.
            if (myDivider != 0)   
            {
                myClass = myClass + " custom-dataGrid-cell-type-divider-separator" + myMode;
            }

            if (pFieldStyle == enumFieldStyle.eDividerColumn) //Oddzielający kolumnę, staje się linią 
            {
                //Sprawdzam czy standardowy kolor lub czy specjalny 
                var myDataMonthType = x.GetType().GetProperty("DATA_MONTH_TYPE").GetValue(x).ToString();


                // The known types P, K, KP, M, W, KPI and DOD draw the divider in their own class;
                // any other type uses the separator class.
                switch (myDataMonthType)
                {
                    case "P":
                    case "K":
                    case "KP":
                    case "M":
                    case "W":
                    case "KPI":
                    case "DOD":
                        myClass = myClass + " custom-dataGrid-cell-type-divider-" + myDataMonthType + myMode; 
                        break;
                    default:
                        myClass = myClass + " custom-dataGrid-cell-type-divider-separator" + myMode; 
                        break;
                }


            }


            // Every cell also gets a class built from the enum name of its style, e.g. eNumber.
            myClass = myClass + " custom-dataGrid-cell-field-style-" + pFieldStyle + myMode;

            return myClass;
        }

        /// <summary>
        /// Builds the inline style by appending declarations in order. When two declarations set
        /// the same property, the later one wins in CSS, and the separator and divider branches
        /// depend on that.
        /// </summary>
        private string mCellStyleFunc(DataMonthShowGetDto x, string pField, enumFieldStyle pFieldStyle, int? pWidth, string pCode)
        {
            string myStyle = "";

            if (!(pFieldStyle == enumFieldStyle.eDividerColumn))
            {
                myStyle = myStyle + " font-size: 12px;";
            }

            if (pFieldStyle == enumFieldStyle.eNumber || 
                pFieldStyle == enumFieldStyle.eNumber2 || 
                pFieldStyle == enumFieldStyle.eNumber4
                )
            {
                myStyle = myStyle + " text-align: right;";
            }


            //-- Ogólne
            myStyle = myStyle + " border-bottom: 0px;";

            //-- Jeżeli jest linia separatora 
            var myDivider = Convert.ToInt32(x.GetType().GetProperty("F_SEPARATOR").GetValue(x));
            // On a separator row, F_SEPARATOR sets the row height: a value of 3 gives font-size
            // 1px, line-height 3px and no padding.
            if (myDivider != 0)
            {

                myStyle = myStyle + " font-size:1px; line-height:" + myDivider + "px;";
                myStyle = myStyle + " padding: 0px 0px 0px 0px;";

            }


            // The default 1px top and bottom padding is added only when no padding shorthand was
            // set above, that is, on ordinary rows.
            if (!myStyle.Contains("padding:"))
            {
                //Niezdefiniowane paddingi - domyślne
                myStyle = myStyle + " padding-top: 1px;";
                myStyle = myStyle + " padding-bottom: 1px;";
            }


            // Divider columns shrink to a 5px line; their padding shorthand comes after the
            // default paddings and overrides them.
            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                myStyle = myStyle + " font-size:1px;";
                myStyle = myStyle + " padding: 0px 0px 0px 0px;";
                myStyle = myStyle + " width: 5px;";
                myStyle = myStyle + " min-width: 5px; max-width: 5px; ";
            }


            // Fixed widths by field: PM may grow between 70px and 140px, while PM4 and the icon
            // columns are fixed at 60px and 20px.
            if (pField == "PM")
            {
                myStyle = myStyle + " width: 100px;";
                myStyle = myStyle + " min-width: 70px; max-width: 140px; ";
            }

            if (pCode == "PM4_ICON" || pCode == "PM12NP_ICON")
            {
                myStyle = myStyle + " width: 20px;";
                myStyle = myStyle + " min-width: 20px; max-width: 20px; ";
            }

            if (pField == "PM4" || pField == "PM12NP")
            {
                myStyle = myStyle + " width: 60px;";
                myStyle = myStyle + " min-width: 60px; max-width: 60px; ";
            }

            if (pField == "PM12")
            {
                myStyle = myStyle + " width: 100px;";
                myStyle = myStyle + " min-width: 70px; max-width: 120px; ";
            }

            if (pField == "PM12N")
            {
                myStyle = myStyle + " width: 100px;";
                myStyle = myStyle + " min-width: 70px; max-width: 120px; ";
            }


            // IndexOf matches PD or PQ anywhere in the field name, so every day column from PD1 to
            // PD31 gets the same width range.
            if (pField.IndexOf("PD") > -1)
            {
                myStyle = myStyle + " width: 100px;";
                myStyle = myStyle + " min-width: 70px; max-width: 120px; ";
            }

            if (pField.IndexOf("PQ") > -1)
            {
                myStyle = myStyle + " width: 100px;";
                myStyle = myStyle + " min-width: 70px; max-width: 120px; ";
            }


            if (pField == "DATA_MONTH_TYPE_NAME")
            {
                myStyle = myStyle + " width: 217px; ";
                myStyle = myStyle + " min-width: 217px; max-width: 217px; ";
            }
            if (pField == "DATA_MONTH_TYPE_NAME_DONE")
            {
                myStyle = myStyle + " width: 70px; ";
                myStyle = myStyle + " min-width: 70px; max-width: 70px; ";
            }

            if (pField.IndexOf("DIVIDER_") > -1)
            {
                myStyle = myStyle + " width: 5px;";
                myStyle = myStyle + " min-width: 5px; max-width: 5px; ";
            }

            // The trailing empty column gets only a minimum width.
            if (pCode == "EMPTY")
            {
                myStyle = myStyle + " min-width: 1px; ";
            }

            return myStyle;
        }


        private string GetIcon(DataMonthShowGetDto x, string pCode, enumFieldStyle pFieldStyle)
        {
            string myResult = "";

            // Only the two icon codes produce an icon. For any other column the result stays
            // empty, and BuildCell then draws nothing.
            if (pCode == "PM4_ICON" || pCode == "PM12NP_ICON") 
            {

                // The PM4_ICON column rates PM4 on the rows that show it (every row but F_DONE 2),
                // the PM12NP_ICON column rates PM12NP on F_DONE 2 rows; a row without the value gets no icon.
                decimal? myValue = pCode == "PM4_ICON" ? x.PM4 : x.PM12NP;
                if ((pCode == "PM4_ICON" ? x.F_DONE != 2 : x.F_DONE == 2) && myValue != null) //wykonanie - wiersze wykonane
                {
                    switch (x.DATA_MONTH_TYPE)
                    {
                        case "P":
                        case "M":
                        case "W":
                            // The sign is read from the text of the value, so any negative value
                            // gives R for P, M and W. Otherwise the threshold is 1: 0.85 gives R
                            // and 1.02 gives G.
                            if (myValue.ToString().Substring(0, 1) == "-")
                            {
                                myResult = "R";
                            }
                            else
                            {
                                if (myValue >= 1)
                                {
                                    myResult = "G";
                                }
                                else
                                {
                                    myResult = "R";
                                }
                            }
                            break;
                        // For K the outcome is reversed: −0.1 or 0.85 gives G, and 1.02 gives R.
                        case "K": //odwrotnie do wyżej 
                            if (myValue.ToString().Substring(0, 1) == "-")
                            {
                                myResult = "G";
                            }
                            else
                            {
                                if (myValue >= 1)
                                {
                                    myResult = "R";
                                }
                                else
                                {
                                    myResult = "G";
                                }
                            }
                            break;
                        // KPI, DOD and every other type always get R when a value is present.
                        case "KPI":
                            myResult = "R";
                            break;
                        case "DOD":
                            myResult = "R";
                            break;
                        default:
                            myResult = "R";
                            break;
                    }

                }
            }

            return myResult;   
        }



        private string GetValue(DataMonthShowGetDto x, string pField, enumFieldStyle pFieldStyle)
        {
            string myResult = "";

            try
            {
                if (!(pFieldStyle == enumFieldStyle.eDividerColumn))  //Nie ma żadnych wartości
                {
                    // PM4 is shown as a percentage: 0.85234 is rounded to 0.8523 by N4 and then
                    // shown times 100 as 85.23%. It stays blank on F_DONE 2 and separator rows,
                    // except in layer RL3 on rows whose F_DONE is 1.
                    if (pField == "PM4")
                    {
                        if (x.F_DONE == 2 || x.F_SEPARATOR != 0)   
                        {
                            myResult = "";

                            if (mFilter_selectWarstwy == "RL3")  //widok RW3(Tylko wykonanie) 
                            {
                                if (x.F_DONE == 1)  //F_DONE 1 = do zrobienia
                                {
                                    myResult = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N4");
                                    myResult = Convert.ToDouble(Convert.ToDouble(myResult) * 100).ToString("N2") + "%";
                                }
                            }
                        }
                        else
                        {
                            myResult = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N4");
                            myResult = Convert.ToDouble(Convert.ToDouble(myResult) * 100).ToString("N2") + "%";
                        }
                    }
                    if (pFieldStyle == enumFieldStyle.eNumber)
                    {
                        if (x.GetType().GetProperty("DATA_MONTH_TYPE_NAME").GetValue(x).ToString() == "MARŻA ZE SPRZEDAŻY [%]")
                        {
                            myResult = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N2");
                        }
                        else
                        {
                            myResult = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N0");
                        }
                    }
                    // PMRP and PME are blanked after formatting on F_DONE 2 rows and separator
                    // rows.
                    if (pField == "PMRP") //Realizacja wyliczana w trakcie 
                    {
                        if (x.F_DONE == 2 || x.F_SEPARATOR != 0)
                        {
                            myResult = "";
                        }
                    }
                    if (pField == "PME") //Realizacja wyliczana w trakcie 
                    {
                        if (x.F_DONE == 2 || x.F_SEPARATOR != 0)   //F_DONE 2 = Zjechane
                        {
                            myResult = "";
                        }
                    }



                    // Day cells show whole numbers; blanking for header rows comes further down.
                    if (pFieldStyle == enumFieldStyle.eNumber2)
                    {
                        //Dni
                        myResult = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x)).ToString("N0");
                    }

                    // Text columns show the property as it is; a null value throws, and the cell
                    // shows Err.
                    if (pFieldStyle == enumFieldStyle.eText)
                    {
                        myResult = x.GetType().GetProperty(pField)!.GetValue(x)!.ToString()!;
                    }

                    // These checks run last and override the formatting above. PM and PM4 are
                    // blank on a header row (no position number) with DATA_MONTH_TYPE_F_SUM_HIDE
                    // set, and on an item row with DATA_MONTH_TYPE_POS_F_SUM_HIDE_POS set.
                    if (pField == "PM" || pField == "PM4")
                    {
                        if (x.DATA_MONTH_TYPE_POS_NR == null && x.DATA_MONTH_TYPE_F_SUM_HIDE == true)
                        {
                            myResult = "";
                        }

                        if (x.DATA_MONTH_TYPE_POS_NR != null && x.DATA_MONTH_TYPE_POS_F_SUM_HIDE_POS == true)
                        {
                            myResult = "";
                        }

                    }

                    // Header rows with DATA_MONTH_TYPE_F_SUM_HIDE_DAYS show no day values, while
                    // item rows always show them.
                    if (pField.StartsWith("PD"))
                    {

                        if(x.DATA_MONTH_TYPE_POS_NR == null && x.DATA_MONTH_TYPE_F_SUM_HIDE_DAYS == true)
                        {
                            myResult = "";
                        }

                    }
                    

                }
            }
            catch (Exception)
            {
                // Any exception, such as a missing property, puts Err into the cell instead of
                // breaking the whole grid.
                myResult = "Err";
            }


            return myResult;
            
        }






        private async Task<string> getKontenerName(long pDataSourceTypeId, string pDataSourceTypeName)
        {
            //--- ustalenie kontenera do wykresu (jeżeli w nagłówku grupy będzie więcej wymiarów 
            //   to będzie należało opracować inny algorytm)
            var myUrl = "api/report/GetDataMonthTypeName/" + pDataSourceTypeId;

            // A null answer becomes empty text. When the fetched name differs from the row name,
            // both are joined, so type A and row B give A - B, while equal names give just A.
            string myKontener = await GetStringFromJsonAsync(myUrl) ?? "";
            if (myKontener != pDataSourceTypeName )
            {
                myKontener = myKontener + " - " + pDataSourceTypeName;
            }
            return myKontener;
        }


        private DataMonthShowGetDto getRowChart(int pFDone, DataMonthShowGetDto pRow)
        {
            //---Ustalenie wierszy do wykresu 
            //pFDone 0 - wiersz z prognozą, 1 - wiersz z wykonaniem (1 zawsze występuje po 0) 
            DataMonthShowGetDto myValueRow = new DataMonthShowGetDto();
            DataMonthShowGetDto myResult = new DataMonthShowGetDto();

            // The lookup takes the first row with this IDENT_ID, so when rows share an id, the
            // first one's position is used.
            var myId = pRow.IDENT_ID; 
            var myIndex = DataGridItems.IndexOf(DataGridItems
                .Where(item => item.IDENT_ID == myId)
                .ToList()
                .First());

            // The execution row is F_DONE 1 (the one the Wykonanie layer keeps) and its plan row
            // follows it directly, so any other clicked row is stepped back one place to reach the
            // execution row. If the first list row is hit this way the index becomes -1 and the
            // lookup throws.
            if (pRow.F_DONE != 1) //wiersz grupujący z grida to wiersz z wykonaniem
            {
                myIndex--;  //stąd poprawka
            }

            // pFDone 0 returns the row at the index, which is the execution row, and pFDone 1
            // returns the row right after it.
            if (pFDone == 0)  //prognoza
            {
                myValueRow = DataGridItems[myIndex];
                return myValueRow;
            }
            else //wykonanie 
            {
                // The plan row is taken as the row right after the execution row, so the list
                // order sent by the server must keep each plan row directly after its execution
                // row; the chart shows them as Wykonanie and Prognoza.
                myResult = DataGridItems[myIndex + 1];
                return myResult;
            }

            
        }





        private async Task<List<ChartMounthValue>> getChartData(DataMonthShowGetDto pRow)
        {
            //---Ustalenie wierszy do wykresu 
            //pFDone 0 - wiersz z prognozą, 1 - wiersz z wykonaniem (1 zawsze występuje po 0) 
            DataMonthShowGetDto myRow1 = getRowChart(0, pRow);
            DataMonthShowGetDto myRow2 = getRowChart(1, pRow);


            //Miara wartości 
            //Default 
            mCharFormat = "N0";

            // Only item rows of type M get two decimals; header rows and all other types use whole
            // numbers. GetYAxisLabel reads this format.
            if (pRow.DATA_MONTH_TYPE == "M")  //Przychody (zazwyczaj średnia)
            {
                if (pRow.DATA_MONTH_TYPE_POS_NR != null)
                {
                    mCharFormat = "N2";
                }

            }


            List<ChartMounthValue> myValue = new List<ChartMounthValue>();
            // Only days that exist in the month are charted, e.g. 30 points for a 30-day month, so
            // PD31 is not read then.
            var mDaysInMonth = DateTime.DaysInMonth(mHeader.DateYear, Convert.ToInt32(mMonth));


            List<MarkersDiscrete> myDiscrete = new List<MarkersDiscrete>();

            //34 pola z PD1 - PD31 + miesiące Re i Wyk (wartości liczbowe decimal) 
            for (int i = 1; i <= mDaysInMonth; i++) //dni pokazanego miesiąca
            {

                string myCode = $"PD{i}";

                // Convert.ToDecimal maps a null day value to 0.
                decimal myV1 = Convert.ToDecimal(myRow1.GetType().GetProperty(myCode)!.GetValue(myRow1));
                decimal myV2 = Convert.ToDecimal(myRow2.GetType().GetProperty(myCode)!.GetValue(myRow2));


                myValue.Add(new ChartMounthValue
                {
                    Value1 = myV1,
                    Value2 = myV2,

                    Month = i.ToString()
                });

                //Do wyróżnienia na wykresie, że prognoza jest wyższa/niższa od wykonania
                if (myV1 != 0)
                {
                    // A marker goes only on days whose execution value is nonzero, on the first
                    // series at index day − 1. Example: day 3 with execution 120 and plan 100 gets
                    // a green marker at index 2; 80 against 100 gets red.
                    MarkersDiscrete myMarkersDiscrete = new MarkersDiscrete();
                    myMarkersDiscrete.SeriesIndex = 0;
                    myMarkersDiscrete.DataPointIndex = i - 1; //indeksowanie od 0
                    myMarkersDiscrete.Size = 5;
                    if (myV1 >= myV2)
                    {
                        myMarkersDiscrete.FillColor = "#3dcb6c"; // "Green"; 
                    }
                    else
                    {
                        myMarkersDiscrete.FillColor = "#ff3f5f"; // "Red"; 
                    }
                    myDiscrete.Add(myMarkersDiscrete);
                }

            }




            // This replaces the whole Markers object, so after a chart load only these discrete
            // markers are set, without the shape, size and opacity from SetChartOptions.
            mChartOptions.Markers = new ApexCharts.Markers
            {
                Discrete = myDiscrete
            };


            // The title uses the type of the execution row; a missing type id is sent as 0.
            mCharTitle = await getKontenerName(myRow1.DATA_MONTH_TYPE_ID.GetValueOrDefault(), myRow1.DATA_MONTH_TYPE_NAME);

            return myValue;
        }



        /// <summary>
        /// Sprawdzenie czy wykres poddaje się animacji
        /// </summary>
        void HandleAnimationEnd()
        {
            // Called by the chart's OnAnimationEnd; it ends the guard set in myChart so that the
            // next row click can load new data.
            mIsChartInAnimation = false;
        }

        void OnRendered()
        {
        }





        /// <summary>
        /// Odczytywanie indentyfikatora klikniętej kolumny
        /// </summary>
        private void RowClicked(string pColumn)
        {
            // Called by the click handlers on the cell div and on the col element; the stored
            // field decides whether a double click opens the dialog.
            mDataGridColumn = pColumn;
        }
        /// <summary>
        /// Obłsuga zdarzenia Click na wierszu tabeli
        /// </summary>
        private async Task myRowClick(DataGridRowClickEventArgs<DataMonthShowGetDto> pRow)
        {
            // Detail is the browser's click count. A single click loads the chart for the row. The
            // second click of a double click opens the dialog, and the first click of the pair has
            // already loaded the chart.
            if (pRow.MouseEventArgs.Detail == 1)
            {
                await myChart(pRow.Item);
            }
            if (pRow.MouseEventArgs.Detail == 2)
            {
                await myDataCoreAcountPlan(mDataGridColumn, pRow.Item);
            }
        }

        private async Task myDataCoreAcountPlan(string pColumn, DataMonthShowGetDto pRow) //pRow: Wybrany wiersz tabeli 
        {
            //Formatka dodawania pozycji. Wykorzystał bym to do zestawienia grupy kapitałowej

            try
            {
                // Only a double click on the name column opens the dialog; the type and position
                // ids are sent as 0 when the row has none.
                if (pColumn == "DATA_MONTH_TYPE_NAME")   //warunki niezbędne do otwarcia dialogu
                {
                    var parameters = new DialogParameters<DialogDataType>
                    {
                        { x => x.Code, "DATA_MONTH_TYPE"},
                        { x => x.TypeId, pRow.DATA_MONTH_TYPE_ID ?? 0 },
                        { x => x.TypePosId, pRow.DATA_MONTH_TYPE_POS_ID ?? 0 }
                    };

                    var options = new DialogOptions { CloseButton = false, MaxWidth = MaxWidth.Medium };
                    // Show returns at once, and nothing here reads the dialog's result.
                    DialogService.Show<DialogDataType>("", parameters, options);

    
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("myDataCoreAcountPlan: " + ex.Message);
            }


        }


        /// <summary>
        /// Wykres
        /// </summary>
        private async Task myChart(DataMonthShowGetDto pRow)
        {
            try
            {
                //Sprawdzenie czy wykres jest włączony
                if (mShowChart)
                {

                    //typ wiersza brak / plan  wiersz ma się przeliczyć
                    if (pRow.F_SEPARATOR == 0 && !mIsChartInAnimation)
                    {
                        // The guard is set before any await, so a click made during loading or
                        // animation is ignored; HandleAnimationEnd or the catch below clears it.
                        mIsChartInAnimation = true;
                        mIsChart = false;
                        //-------------
                        mChartMounthValues.Clear(); 
                        // getChartData also replaces the markers and the chart title.
                        mChartMounthValues = await getChartData(pRow);


                        // mChart is the instance captured in BuildChart, which exists only while
                        // the chart is rendered: in views rw1 and rw2, with the chart shown.
                        await mChart.ResetSeriesAsync();//Update wykresu, aby załadowone dane pojawiły się na wykresie 
                        //--------------
                        mIsChart = true;


                        StateHasChanged();
                    }
                } 
            }
            catch (Exception ex)
            {
                // Any failure while loading the chart clears the animation flag; otherwise every
                // later click would be ignored. The chart, hidden for the load, is shown again.
                Console.WriteLine("myChart: " + ex.Message);
                mIsChartInAnimation = false;
                mIsChart = true;
            }


        }
        private string GetYAxisLabel(decimal value)
        {
            // Uses the format chosen in getChartData: 1234.5 becomes 1,235 with N0 or 1,234.50
            // with N2 under an English culture; the separators follow the current culture.
            return value.ToString(mCharFormat);  // Formatowanie np. do 2 miejsc po przecinku
        }


        private void SetChartOptions()
        {

            //Kolory
            string mBorderColor = "#dadbe8";
            // Light-mode colors; all four are replaced when dark mode is on.
            string mColor0 = "#8756fd";
            string mColor1 = "#9c9a9c";
            string mColor2 = "#010001";

            var mMode = Mode.Light;
            if (mIsDarkMode)
            {
                mMode = Mode.Dark;
                mBorderColor = "#373740";
                mColor0 = "#7F6FFF";
                mColor1 = "#525252";
                mColor2 = "#DBF4A7";
            }


            // A new options object is built on each call, so markers set earlier by getChartData
            // are gone until the next row click.
            mChartOptions = new ApexCharts.ApexChartOptions<ChartMounthValue>
            {
                Chart = new ApexCharts.Chart
                {
                    Toolbar = new ApexCharts.Toolbar
                    {
                        Show = false // Ukrycie paska narzędzi na około
                    } 
                },

                Grid = new ApexCharts.Grid
                {
                    BorderColor = mBorderColor,
                    Row = new GridRow
                    {
                        Colors = new List<string> { mBorderColor, "transparent" },
                        Opacity = .1
                    },
                },

                Colors = new List<string> { mColor0, mColor1, mColor2 },

                Markers = new ApexCharts.Markers
                {
                    Shape = ApexCharts.ShapeEnum.Circle,
                    Size = 3.0,
                    FillOpacity = new Opacity(0.8),
                },

                Stroke = new ApexCharts.Stroke
                {
                    Width = 3,
                    Curve = ApexCharts.Curve.Smooth
                },

                Legend = new Legend
                {
                    Position = LegendPosition.Top,
                    HorizontalAlign = ApexCharts.Align.Right,
                    Floating = true,
                    OffsetX = 5,
                    OffsetY = 25,

                    Show = false

                },

                Theme = new ApexCharts.Theme
                {
                    Mode = mMode,
                    Palette = ApexCharts.PaletteType.Palette4
                }



            };
        }

        /// <summary>
        /// Przycisk pokaż/ukryj wykres 
        /// </summary>
        private async Task OnClickShowHideChart()
        {
            // The toggle is saved under the key that LoadSetings reads. Logic then resizes the
            // grid and shows or hides the chart panel without reloading any data.
            mShowChart = !mShowChart;
            string myKod = "Filter_onClickShowHideChart";
            await _gfBase.LSSet(myKod, mShowChart? "true" : "false");
            await Logic();
            StateHasChanged();
        }


        /// <summary>
        /// Dane do filtrów
        /// </summary>
        private async Task<List<DataMonthTypeDto>> GetOptionsAsync(string pApiUrl)
        {
            try
            {
                // Any failure yields an empty list, which leaves only Wszystkie kontenery in the
                // Kontener select.
                var response = await _httpClient.GetFromJsonAsync<List<DataMonthTypeDto>>(pApiUrl);
                return response ?? new List<DataMonthTypeDto>();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Błąd podczas pobierania danych z API: {ex.Message}");
                return new List<DataMonthTypeDto>();
            }
        }






        /// <summary>
        /// Zmiana wartosci filtra typu slect
        /// </summary>
        private async Task OnSelectedValuesChanged(IEnumerable<string> newValues, string pKod)
        {
            // Joining the selected values gives the chosen value, e.g. G2, stored under the key
            // that LoadSetings reads. The bound field is updated separately by the select's
            // ValueChanged callback.
            var myStr =  string.Join("", newValues);
            await _gfBase.LSSet(pKod, myStr);
            await LoadData(mGridDataUri);
            StateHasChanged();
        }

        public string GetFilterCode(string pCode)
        {
            // Example: user context 5 and code treeViewMenu give
            // Filter_UserContext_5_datacore_treeViewMenu.
            return $"Filter_UserContext_{_AppDataService.UserContextId}_{mAppCode}_{pCode}";
        }

        private async Task OnClickTreeView(TreeValue pSelectedValue)
        {
            // A company under the JPK_KR values opens its own level; the two roots keep the page as it is.
            var myCode = pSelectedValue.Code;
            // Example: mId 7 and a company with ID 3 and CODE AB turn x_3 into g_7_ab. First
            // throws if no company matches.
            if (myCode.StartsWith("x_"))
                myCode = "g_" + mId + "_" + mCompanyBranch.First(p => p.TYPE == "COMPANY" && "x_" + p.ID == myCode).CODE.ToLower();
            if (myCode.StartsWith("g_"))
                await ReLoadPage(myCode, mMonth, mView);
        }

        private async Task OnSelectedViewValuesChanged(IEnumerable<string> newValues, string pKod)
        {
            var myStr = string.Join("", newValues);
            // Saving the view choice is not awaited, and the page reloads straight away.
            _gfBase.LSSet(pKod, myStr);

            var myView = myStr;
            var myMonth = mMonth;

            // Choosing rw2 moves to the current month because the week view applies only to it;
            // rw1 keeps the displayed month.
            if (myView == "rw2")  //Wybrano bierzący tydzień = ustwiono bierzący miesiąc 
                myMonth = DateTime.Today.Month;

            await ReLoadPage(mCode, myMonth, myView);
        }

        private async Task OnSelectedMonthValuesChanged(IEnumerable<string> newValues, string pKod)
        {
            var myStr = string.Join("", newValues);
            // Strips the RM prefix, so RM11 gives month 11.
            var myMonth = long.Parse(myStr.Remove(0, 2));
            var myView = mView;
            // Picking another month while in rw2 switches to rw1, since current-week columns exist
            // only for the current month; picking the current month keeps rw2.
            if (mView == "rw2" && DateTime.Today.Month != myMonth)  //Zmiana z bierzącego tygodnia to zmiana widoku na cały miesiąc
            {
                myView = "rw1";
            }
            await ReLoadPage(mCode, myMonth, myView);
        }

        private async Task ReLoadPage(string pCode, long pMonth, string pView)
        {
            //Zapisać wybór w LocalStorage
            var myPrefixCode = "g_" + mId;
            // Saves the code without its g_{mId} prefix: with mId 7, g_7_ab is saved as _ab and
            // the root g_7 as empty text. A code shorter than the prefix throws.
            var myCode = pCode.Substring(myPrefixCode.Length);
            _gfBase.LSSet(GetFilterCode("treeViewMenu"), myCode);

            //Przeładować stronę; Zmiana parametrów. Ustalić nowy Uri
            var myUrl = $"/app/datacorejpkkr/id/{mId}/code/{pCode}";

            //przekazanie parametrów
            mCode = pCode;
            // These fields are set before the reload steps, since every step reads mCode, mView or
            // mMonth.
            mView = pView;
            mMonth = pMonth;

            // The steps repeat FrmInitialized. This first LoadData runs before LoadSetings and
            // sends the old month filter; the second load inside CpnInitialized uses the refreshed
            // one.
            await LoadData(mGridDataUri);
            await Menu();
            await LoadSetings();
            await LoadColumn();
            await CpnInitialized();




            StateHasChanged();

            // Navigation comes last, to this page's route with the new code, once the state
            // already matches it.
            _navigation.NavigateTo(myUrl);
        }
        #endregion






        //------------------------------------------------------------------------------------
        //  Widok formatki
        //------------------------------------------------------------------------------------
        #region Layout
        private const string IconMenu = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M3 18h18v-2H3v2zm0-5h18v-2H3v2zm0-7v2h18V6H3z\"/>";
        private const string IconThumbUp = "<path d=\"M0 0h24v24H0V0z\" fill=\"none\"/><path d=\"M1 21h4V9H1v12zm22-11c0-1.1-.9-2-2-2h-6.31l.95-4.57.03-.32c0-.41-.17-.79-.44-1.06L14.17 1 7.59 7.59C7.22 7.95 7 8.45 7 9v10c0 1.1.9 2 2 2h9c.83 0 1.54-.5 1.84-1.22l3.02-7.05c.09-.23.14-.47.14-.73v-2z\"/>";
        private const string IconThumbDown = "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M15 3H6c-.83 0-1.54.5-1.84 1.22l-3.02 7.05c-.09.23-.14.47-.14.73v2c0 1.1.9 2 2 2h6.31l-.95 4.57-.03.32c0 .41.17.79.44 1.06L9.83 23l6.59-6.59c.36-.36.58-.86.58-1.41V5c0-1.1-.9-2-2-2zm4 0v12h4V3h-4z\"/>";

        /// <summary>
        /// Renders the filters, grid and chart only while mIsVisible is true, so they disappear
        /// during LoadData; the progress spinner depends only on mIsProgress. Sequence numbers are
        /// fixed literals, so Blazor can diff the output between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
            if (mIsVisible)
            {
                //Pasek filtrów
                builder.OpenComponent<CpnPaper>(2);
                builder.AddComponentParameter(3, "Class", "d-flex flex-wrap flex-grow-1 gap-4 pa-2 align-center");
                builder.AddComponentParameter(4, "Elevation", 0);
                builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildFilters);
                builder.CloseComponent();

                //Tabela
                builder.OpenComponent<CpnPaper>(175);
                builder.AddComponentParameter(176, "ChildContent", (RenderFragment)BuildDataGrid);
                builder.CloseComponent();

                //Wykres
                if (mIsChart)
                {
                    builder.OpenComponent<CpnPaper>(218);
                    builder.AddComponentParameter(219, "ChildContent", (RenderFragment)BuildChart);
                    builder.CloseComponent();
                }
            }
            if (mIsProgress)
            {
                builder.OpenComponent<MudProgressCircular>(244);
                builder.AddComponentParameter(245, "Color", MudBlazor.Color.Default);
                builder.AddComponentParameter(246, "Indeterminate", mIsProgress);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        private void BuildFilters(RenderTreeBuilder builder)
        {
            //Poziom (drzewo spółek)
            builder.OpenComponent<MudMenu>(6);
            builder.AddComponentParameter(7, "Class", "flex-auto d-flex");
            builder.AddComponentParameter(8, "ActivationEvent", MudBlazor.MouseEvent.LeftClick);
            builder.AddComponentParameter(9, "Variant", MudBlazor.Variant.Outlined);
            builder.AddComponentParameter(10, "Color", MudBlazor.Color.Inherit);
            builder.AddComponentParameter(11, "FullWidth", false);
            builder.AddComponentParameter(12, "PositionAtCursor", false);
            builder.AddComponentParameter(13, "AnchorOrigin", MudBlazor.Origin.BottomCenter);
            builder.AddComponentParameter(14, "TransformOrigin", MudBlazor.Origin.TopCenter);
            // The activator is a read-only select that only displays mMenuLabel; clicking it opens
            // the menu that holds the tree.
            builder.AddComponentParameter(15, "ActivatorContent", (RenderFragment)(activator =>
            {
                activator.OpenComponent<CpnSelect<string>>(16);
                activator.AddComponentParameter(17, "AdornmentIcon", IconMenu);
                activator.AddComponentParameter(18, "Adornment", MudBlazor.Adornment.End);
                activator.AddComponentParameter(19, "ReadOnly", true);
                activator.AddComponentParameter(20, "Label", "Poziom");
                activator.AddComponentParameter(21, "ListClass", "custom-select-list-item");
                activator.AddComponentParameter(22, "Value", mMenuLabel);
                activator.AddComponentParameter(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mMenuLabel = value));
                activator.CloseComponent();
            }));
            builder.AddComponentParameter(24, "ChildContent", (RenderFragment)(menu =>
            {
                menu.OpenComponent<MudPaper>(25);
                menu.AddComponentParameter(26, "Class", "d-flex justify-space-around flex-grow-1 gap-4");
                menu.AddComponentParameter(27, "Elevation", 0);
                menu.AddComponentParameter(28, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<CpfTreeView>(29);
                    paper.AddComponentParameter(30, "Items", TreeItems);
                    paper.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<TreeValue>(this, OnClickTreeView));
                    paper.AddComponentParameter(32, "TreeViewDense", mTreeViewDense);
                    paper.AddComponentParameter(33, "TreeViewSelectCode", mTreeViewSelectCode);
                    paper.CloseComponent();
                }));
                menu.CloseComponent();
            }));
            builder.CloseComponent();

            //Widok
            builder.OpenComponent<CpnSelect<string>>(35);
            builder.AddComponentParameter(36, "Label", "Widok");
            // View and month changes go through ReLoadPage, while grouping, container and layer
            // changes only reload the rows.
            builder.AddComponentParameter(37, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, new Func<IEnumerable<string>, Task>(args => OnSelectedViewValuesChanged(args, "Filter_selectReportWidok"))));
            builder.AddComponentParameter(38, "ListClass", "custom-select-list-item");
            builder.AddComponentParameter(39, "Value", mView);
            builder.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mView = value));
            builder.AddComponentParameter(41, "ChildContent", (RenderFragment)(items =>
            {
                AddSelectItem(items, 42, "rw1", "Pełny");
                AddSelectItem(items, 47, "rw2", "Bieżący tydzień");
            }));
            builder.CloseComponent();

            //Grupowanie
            builder.OpenComponent<CpnSelect<string>>(52);
            builder.AddComponentParameter(53, "Label", "Grupowanie");
            builder.AddComponentParameter(54, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, new Func<IEnumerable<string>, Task>(args => OnSelectedValuesChanged(args, "Filter_selectGrupowanie"))));
            builder.AddComponentParameter(55, "ListClass", "custom-select-list-item");
            builder.AddComponentParameter(56, "Value", mFilter_selectGrupowanie);
            builder.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mFilter_selectGrupowanie = value));
            builder.AddComponentParameter(58, "ChildContent", (RenderFragment)(items =>
            {
                AddSelectItem(items, 59, "G1", "Kontenery");
                AddSelectItem(items, 64, "G2", "Kontenery + elementy");
            }));
            builder.CloseComponent();

            //Kontener
            builder.OpenComponent<CpnSelect<string>>(69);
            builder.AddComponentParameter(70, "Label", "Kontener");
            builder.AddComponentParameter(71, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, new Func<IEnumerable<string>, Task>(args => OnSelectedValuesChanged(args, "Filter_selectMiesiacKontener"))));
            builder.AddComponentParameter(72, "ListClass", "custom-select-list-item");
            builder.AddComponentParameter(73, "Value", mFilter_selectMiesiacKontener);
            builder.AddComponentParameter(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mFilter_selectMiesiacKontener = value));
            builder.AddComponentParameter(75, "ChildContent", (RenderFragment)(items =>
            {
                AddSelectItem(items, 76, "0", "Wszystkie kontenery");
                // Each container type becomes an item whose value is its Id as text, which
                // FlattenFilters then sends as Param3.
                foreach (var myValue in mSelectDataMonthTypes)
                {
                    AddSelectItem(items, 80, myValue.Id.ToString(), myValue.Name);
                }
            }));
            builder.CloseComponent();

            //Miesiąc
            builder.OpenComponent<CpnSelect<string>>(85);
            builder.AddComponentParameter(86, "Label", "Miesiąc");
            builder.AddComponentParameter(87, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, new Func<IEnumerable<string>, Task>(args => OnSelectedMonthValuesChanged(args, "Filter_selectMiesiac"))));
            builder.AddComponentParameter(88, "ListClass", "custom-select-list-item");
            builder.AddComponentParameter(89, "Value", mFilter_selectMiesiac);
            builder.AddComponentParameter(90, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mFilter_selectMiesiac = value));
            builder.AddComponentParameter(91, "ChildContent", (RenderFragment)(items =>
            {
                // The values RM1 to RM12 match the text that LoadSetings builds from mMonth.
                AddSelectItem(items, 92, "RM1", "Styczeń");
                AddSelectItem(items, 97, "RM2", "Luty");
                AddSelectItem(items, 102, "RM3", "Marzec");
                AddSelectItem(items, 107, "RM4", "Kwiecień");
                AddSelectItem(items, 112, "RM5", "Maj");
                AddSelectItem(items, 117, "RM6", "Czerwiec");
                AddSelectItem(items, 122, "RM7", "Lipiec");
                AddSelectItem(items, 127, "RM8", "Sierpień");
                AddSelectItem(items, 132, "RM9", "Wrzesień");
                AddSelectItem(items, 137, "RM10", "Październik");
                AddSelectItem(items, 142, "RM11", "Listopad");
                AddSelectItem(items, 147, "RM12", "Grudzień");
            }));
            builder.CloseComponent();

            //Warstwy
            builder.OpenComponent<CpnSelect<string>>(152);
            builder.AddComponentParameter(153, "Label", "Warstwy");
            builder.AddComponentParameter(154, "SelectedValuesChanged", EventCallback.Factory.Create<IEnumerable<string>>(this, new Func<IEnumerable<string>, Task>(args => OnSelectedValuesChanged(args, "Filter_selectWarstwyDziennik"))));
            builder.AddComponentParameter(155, "ListClass", "custom-select-list-item");
            builder.AddComponentParameter(156, "Value", mFilter_selectWarstwy);
            builder.AddComponentParameter(157, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mFilter_selectWarstwy = value));
            builder.AddComponentParameter(158, "ChildContent", (RenderFragment)(items =>
            {
                AddSelectItem(items, 159, "RL2", "Wykonanie + Prognoza");
                AddSelectItem(items, 164, "RL3", "Wykonanie");
            }));
            builder.CloseComponent();

            //Pokaż/ukryj wykres
            builder.OpenComponent<MudSwitch<bool>>(169);
            builder.AddComponentParameter(170, "Size", MudBlazor.Size.Small);
            // The toggle is handled by the onclick attribute; Value only shows the current state.
            builder.AddComponentParameter(171, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickShowHideChart));
            builder.AddComponentParameter(172, "Value", mShowChart);
            builder.AddComponentParameter(173, "Label", "Wykres");
            builder.AddComponentParameter(174, "Color", MudBlazor.Color.Primary);
            builder.CloseComponent();
        }

        private static void AddSelectItem(RenderTreeBuilder builder, int pSeq, string pValue, string pText)
        {
            // Uses four sequence numbers, pSeq to pSeq+3, which is why callers space their items
            // five apart.
            builder.OpenComponent<MudSelectItem<string>>(pSeq);
            builder.AddComponentParameter(pSeq + 1, "Value", pValue);
            builder.AddComponentParameter(pSeq + 2, "ChildContent", (RenderFragment)(item => item.AddContent(pSeq + 3, pText)));
            builder.CloseComponent();
        }

        private void BuildDataGrid(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDataGrid<DataMonthShowGetDto>>(177);
            builder.AddComponentParameter(178, "Bordered", false);
            builder.AddComponentParameter(179, "HeaderClass", "custom-data-grid-header");
            builder.AddComponentParameter(180, "RowClassFunc", new Func<DataMonthShowGetDto, int, string>(mRowClass));
            builder.AddComponentParameter(181, "GroupClass", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
            builder.AddComponentParameter(182, "class", "custom-data-grid");
            builder.AddComponentParameter(183, "Items", DataGridItems);
            builder.AddComponentParameter(184, "RowClick", EventCallback.Factory.Create<DataGridRowClickEventArgs<DataMonthShowGetDto>>(this, myRowClick));
            builder.AddComponentParameter(185, "Filterable", false);
            builder.AddComponentParameter(186, "SortMode", MudBlazor.SortMode.None);
            builder.AddComponentParameter(187, "Groupable", false);
            builder.AddComponentParameter(188, "Height", mDatagGridHeight);
            builder.AddComponentParameter(189, "Virtualize", mIsGridVirtualize);
            builder.AddComponentParameter(190, "FixedHeader", true);
            builder.AddComponentParameter(191, "Hover", true);
            // The col elements record the clicked column through RowClicked, like the cell divs in
            // BuildCell.
            builder.AddComponentParameter(192, "ColGroup", (RenderFragment)(colGroup =>
            {
                foreach (var myColumn in mDataGridColumns)
                {
                    colGroup.OpenElement(193, "col");
                    colGroup.AddAttribute(194, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RowClicked(myColumn.Field)));
                    colGroup.CloseElement();
                }
            }));
            builder.AddComponentParameter(195, "Columns", (RenderFragment)(columns =>
            {
                foreach (var myColumn in mDataGridColumns)
                {
                    columns.OpenComponent<TemplateColumn<DataMonthShowGetDto>>(196);
                    columns.AddComponentParameter(197, "StickyLeft", mStickyLeft(myColumn.Field));
                    columns.AddComponentParameter(198, "Tag", myColumn.Field);
                    columns.AddComponentParameter(199, "Hidden", UkryjKolume(myColumn));
                    // Each lambda captures its own loop column, so the class, style and cell
                    // functions get that column's field, style, width and code.
                    columns.AddComponentParameter(200, "CellClassFunc", new Func<DataMonthShowGetDto, string>(x => mCellClassFunc(x, myColumn.Field, myColumn.Style, myColumn.Width, myColumn.Code)));
                    columns.AddComponentParameter(201, "HeaderClass", "custom-data-grid-template-header-col-" + myColumn.Field + " custom-data-grid-template-header");
                    columns.AddComponentParameter(202, "CellClass", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
                    columns.AddComponentParameter(203, "Title", myColumn.Title);
                    columns.AddComponentParameter(204, "CellStyleFunc", new Func<DataMonthShowGetDto, string>(x => mCellStyleFunc(x, myColumn.Field, myColumn.Style, myColumn.Width, myColumn.Code)));
                    columns.AddComponentParameter(205, "HeaderStyle", mHeaderStyle(myColumn.Field, myColumn.Style));
                    columns.AddComponentParameter(206, "CellTemplate", (RenderFragment<CellContext<DataMonthShowGetDto>>)(context => cell => BuildCell(cell, myColumn, context.Item)));
                    columns.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        private void BuildCell(RenderTreeBuilder builder, DataGridColumn pColumn, DataMonthShowGetDto pItem)
        {
            // Icon cells on separator rows fall through to the text branch, where GetValue returns
            // empty text for a column with no field.
            if (pColumn.Style == enumFieldStyle.eIcon && pItem.F_SEPARATOR == 0)
            {
                string myIcon = GetIcon(pItem, pColumn.Code, pColumn.Style);
                if (myIcon == "G")
                {
                    builder.OpenComponent<MudIcon>(207);
                    builder.AddComponentParameter(208, "Icon", IconThumbUp);
                    builder.AddComponentParameter(209, "Color", MudBlazor.Color.Success);
                    builder.AddComponentParameter(210, "Style", "font-size: 0.8rem;");
                    builder.CloseComponent();
                }
                if (myIcon == "R")
                {
                    builder.OpenComponent<MudIcon>(211);
                    builder.AddComponentParameter(212, "Icon", IconThumbDown);
                    builder.AddComponentParameter(213, "Color", MudBlazor.Color.Error);
                    builder.AddComponentParameter(214, "Style", "font-size: 0.8rem;");
                    builder.CloseComponent();
                }
            }
            else
            {
                builder.OpenElement(215, "div");
                // Stores the column field for myRowClick, which reads it on a double click.
                builder.AddAttribute(216, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RowClicked(pColumn.Field)));
                builder.AddContent(217, GetValue(pItem, pColumn.Field, pColumn.Style));
                builder.CloseElement();
            }
        }

        private void BuildChart(RenderTreeBuilder builder)
        {
            // The chart exists only in the day views; in any other view no ApexChart is rendered.
            if (mView == "rw1" || mView == "rw2")
            {
                builder.OpenComponent<ApexChart<ChartMounthValue>>(220);
                builder.AddComponentParameter(221, "Height", (object)200);
                builder.AddComponentParameter(222, "Title", mCharTitle);
                builder.AddComponentParameter(223, "Options", mChartOptions);
                builder.AddComponentParameter(224, "OnAnimationEnd", EventCallback.Factory.Create(this, HandleAnimationEnd));
                builder.AddComponentParameter(225, "OnRendered", EventCallback.Factory.Create(this, OnRendered));
                builder.AddComponentParameter(226, "FormatYAxisLabel", new Func<decimal, string>(GetYAxisLabel));
                builder.AddComponentParameter(227, "ChildContent", (RenderFragment)(series =>
                {
                    series.OpenComponent<ApexPointSeries<ChartMounthValue>>(228);
                    series.AddComponentParameter(229, "Items", mChartMounthValues);
                    series.AddComponentParameter(230, "Name", "Wykonanie");
                    series.AddComponentParameter(231, "SeriesType", SeriesType.Line);
                    series.AddComponentParameter(232, "XValue", new Func<ChartMounthValue, object>(item => item.Month!));
                    series.AddComponentParameter(233, "YValue", new Func<ChartMounthValue, decimal?>(item => item.Value1));
                    // YAggregate sums the points that share an X value; each day label is unique,
                    // so each sum covers a single day.
                    series.AddComponentParameter(234, "YAggregate", new Func<IEnumerable<ChartMounthValue>, decimal?>(items => items.Sum(item => item.Value1)));
                    series.CloseComponent();

                    series.OpenComponent<ApexPointSeries<ChartMounthValue>>(236);
                    series.AddComponentParameter(237, "Items", mChartMounthValues);
                    series.AddComponentParameter(238, "Name", "Prognoza");
                    series.AddComponentParameter(239, "SeriesType", SeriesType.Line);
                    series.AddComponentParameter(240, "XValue", new Func<ChartMounthValue, object>(item => item.Month!));
                    series.AddComponentParameter(241, "YValue", new Func<ChartMounthValue, decimal?>(item => item.Value2));
                    series.AddComponentParameter(242, "YAggregate", new Func<IEnumerable<ChartMounthValue>, decimal?>(items => items.Sum(item => item.Value2)));
                    series.CloseComponent();
                }));
                // myChart uses this captured reference to reset the series after loading new
                // points.
                builder.AddComponentReferenceCapture(243, value => mChart = (ApexChart<ChartMounthValue>)value);
                builder.CloseComponent();
            }
        }
        #endregion






        //------------------------------------------------------------------------------------
        //  Chart (Wspoldzielony z wybranym miesiącem 
        //------------------------------------------------------------------------------------
        #region Chart
        private ApexCharts.ApexChartOptions<ChartMounthValue> mChartOptions = null!;
        private ApexCharts.ApexChart<ChartMounthValue> mChart = null!;


        /// <summary>
        /// Dane wykresu Wykonanie + Estymacja 
        /// </summary>
        private class ChartMounthValue
        {
            /// <summary>
            /// Value1 holds the execution value of one day and Value2 its plan value; Month holds
            /// the day number as text.
            /// </summary>
            public decimal? Value1 { get; set; }
            public decimal? Value2 { get; set; }
            public decimal? Value3 { get; set; }


            public string? Month { get; set; }
        }


        /// <summary>
        /// Dane wykresu Cel roczny 
        /// </summary>
        private class ChartCelRocznyValue
        {
            public decimal? Value { get; set; }
            public string? Opis { get; set; }

            public int FDone { get; set; }  //0-prognoza, 1-wykonanie 
        }

        /// <summary>
        /// Dane wykresu Cel narastająco
        /// </summary>
        private class ChartCelNarastajacoValue
        {
            public decimal? Value { get; set; }
            public string? Opis { get; set; }

            public int FDone { get; set; }  //0-prognoza, 1-wykonanie 
        }




        #endregion





    }
}
