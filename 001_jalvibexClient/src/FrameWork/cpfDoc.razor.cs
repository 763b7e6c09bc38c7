/*
 * Base Blazor component for document pages: an optional tree of codes on the left and, to its
 * right, a full-width area that shows a data grid, a form and a custom component, each recorded at
 * runtime as a RenderFragment. Derived forms override the virtual Frm* hooks: FrmInitialized,
 * FrmTreeChange and FrmLoadData run at start-up with an empty tree code, and again, in order, with
 * a node's code when the user clicks it. Inside those hooks a form declares tree nodes, grid
 * columns, filters, settings and operations, then calls FrmLoadDataGrid or FrmLoadCpf. Those two
 * only store a fragment and set the flag that BuildRenderTree checks. The column, filter and
 * setting fields are shared by the grid and the custom component, and they are reset before a tree
 * click's hooks run. Grid events arrive through EventCallbacks, are unpacked by the On* handlers
 * and are forwarded with the grid's row type to the matching Frm* hooks.
 */
using jalvibex.Client.FrameWork.Component;
using jalvibex.Shared.RequestResponse;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using MudBlazor;

namespace jalvibex.Client.FrameWork
{
    /// <summary>
    /// Every hook here is an empty virtual method, so a derived form overrides only the ones it
    /// needs and the rest do nothing.
    /// </summary>
    public class FrmDoc: frmBase
    {
        public string _TreeSelectedValueCode; // zaznaczony Value dla TreeItem (jaki ostatni node był zaznaczony)
        /// <summary>
        /// Passed to CpfTreeView as TreeViewSelectCode on each render; set by TreeViewSelect and
        /// blanked on tree click and in DeleteTreeItems, so a stale code is not passed again.
        /// </summary>
        public string mTreeViewSelectCode = "";
        public CpfTreeView mTreeView;

        /// <summary>
        /// BuildRenderTree emits each of these fragments only while its matching mIs* flag is true.
        /// </summary>
        private RenderFragment DataGridInstance;
        private RenderFragment FormInstance;
        private RenderFragment CpfInstance;

        [Inject]
        public IAppDataService _AppDataService { get; set; }
        [Inject]
        IJSRuntime _js { get; set; }
        #region User Class
        public class BrowserDimension
        {
            public int Width { get; set; }
            public int Height { get; set; }
        }
        #endregion User Class

        #region FrmDoc

        /// <summary>
        /// Call On OnInitialized
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            _TreeSelectedValueCode = ""; //wartość zostanie ustawiona przy wybraniu TreeViewItem => domyślnie pierwsza wartość: ustawiona w FrmInitialized
            // Only a routed page clears the app bar; a dialog built on FrmDoc keeps its page's title.
            if (GetType().IsDefined(typeof(RouteAttribute), false))
                _AppDataService.SetAppBarText("");
            // The two calls below start as soon as FrmInitialized reaches its first await; only a
            // derived form with no awaits finishes its setup before they run. The page renders
            // again once all three have finished.
            await Task.WhenAll(FrmInitialized(), FrmTreeChange(_TreeSelectedValueCode), FrmLoadData(_TreeSelectedValueCode));
        }
        #endregion FrmDoc

        #region FrmDoc_Overriden methods
        /// <summary>
        /// Call on OnInitialized on Form.
        /// </summary>
        protected virtual async Task FrmInitialized()
        {
        }
        #endregion FrmDoc_Overriden methods

        #region FrmDoc Overriden methodt

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            base.OnAfterRenderAsync(firstRender);
        }
        #endregion FrmDoc Overriden methodt
        #region FrmDoc ClientAPI
        /// <typeparam name="T">dto.MyJson<List<MyJson<Model>>></typeparam>
        public async Task<T> PostAsync<T>(string pRequestUri)
        {
            // The request body is the JSON number 1; the response body is read only when the
            // status is a success.
            HttpResponseMessage response = await _httpClient.PostAsJsonAsync(pRequestUri, 1);
            if (response.IsSuccessStatusCode)
            {
                T myJson = await response.Content.ReadFromJsonAsync<T>();
                return myJson;
            }
            else
            {
                // A 401 sends the user to /login without a full reload; this and every other
                // failure status return default(T), so callers get null for reference types and
                // must check for it.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    _navigationManager.NavigateTo("/login", forceLoad: false);
                }
                return default;
            }

        }
        #endregion FrmDoc ClientAPI

        #region FrmDoc_Base_MainTreeView

        /// <summary>
        /// EN: Dictionary with TreeItems 
        /// PL: Słownik z TreeItems 
        /// </summary>
        private Dictionary<string, TreeItemData<TreeValue>> _TreeItemDataDic = new Dictionary<string, TreeItemData<TreeValue>>();
        //czy main TreeView jest zdefiniowany w FrmaInitialized
        public bool mIsTreeItem = false;
        /// <summary>
        /// Holds root nodes only; children hang off their parents' Children lists, so this list is
        /// the whole tree that CpfTreeView receives.
        /// </summary>
        public List<TreeItemData<TreeValue>> TreeItems { get; set; } = new();

        /// <summary>
        /// Dodanie TreeViewItem
        /// </summary>
        public void FrmAddTreeItem(string pParentCode, string pCode, string pName)
        {
            // Every overload ends in the six-argument version, with expansion on and an empty icon
            // and class.
            FrmAddTreeItem(pParentCode, pCode, pName, "", true, "");
        }
        public void FrmAddTreeItem(string pParentCode, string pCode, string pName, string pIcon)
        {
            FrmAddTreeItem(pParentCode, pCode, pName, pIcon, true, "");
        }

        public void FrmAddTreeItem(string pParentCode, string pCode, string pName, string pIcon, bool pIsExpand)
        {
            FrmAddTreeItem(pParentCode, pCode, pName, pIcon, pIsExpand, "");
        }

        /// <summary>
        /// Nodes must be added parent first, because the parent is looked up by code in
        /// _TreeItemDataDic. A child whose parent code is unknown is still stored there but
        /// attached nowhere, so it never renders. An empty pParentCode makes a root node.
        /// </summary>
        public void FrmAddTreeItem(string pParentCode, string pCode, string pName, string pIcon, bool pIsExpand, string cssClass = "")
        {
            var NewItem = new TreeItemData<TreeValue>
            {
                Value = new TreeValue(pName, pCode),
            };
            // A repeated pCode makes Dictionary.Add throw ArgumentException before the node is
            // attached anywhere.
            _TreeItemDataDic.Add(pCode, NewItem);
            if (pParentCode != "")
            {
                var myParent = _TreeItemDataDic.GetValueOrDefault(pParentCode);
                if (myParent != null)
                {
                    var ParentItem = myParent;

                    // pIsExpand only takes effect when a parent gets its first child: adding B
                    // under A with false collapses A, and a later C under A with true leaves A
                    // collapsed.
                    if (ParentItem.Children == null)
                    {
                        ParentItem.Children = new(); ;
                        ParentItem.Expanded = pIsExpand;
                    }
                    ParentItem.Children.Add(NewItem);
                }
            }
            else
            {
                TreeItems.Add(NewItem);
            }
            // Set even for an orphan node; this flag is what makes BuildRenderTree show the tree
            // panel.
            mIsTreeItem = true;
        }

        /// <summary>
        /// Ustawienie zaznaczonego Code
        /// </summary>
        public void TreeViewSelect(string pCode)
        {
            // The code reaches the tree on the next render through the TreeViewSelectCode
            // parameter.
            mTreeViewSelectCode = pCode;
        }

        //resetowanie Main TreeView
        public void DeleteTreeItems()
        {
            // Clearing the flag hides the tree panel and its divider on the next render.
            TreeItems.Clear();
            _TreeItemDataDic.Clear();
            mTreeViewSelectCode = "";
            mIsTreeItem = false;
        }

        /// <summary>
        /// Events
        /// </summary>
        protected virtual async Task OnClickTreeView(TreeValue pSelectedValue)
        {
            // Grid and custom-component state is reset first, so the hooks below start from empty
            // columns, filters and settings; the form flag is left as it is.
            DeleteDataGrid();
            DeleteCpf();
            mTreeViewSelectCode = "";
            _TreeSelectedValueCode = pSelectedValue.Code; //node dla, którego wyświetlane są dane
            // Unlike start-up, the two hooks run one after the other here, so FrmLoadData sees
            // whatever FrmTreeChange set up. The click arrives through an EventCallback, so Blazor
            // renders again once this method completes.
            await FrmTreeChange(_TreeSelectedValueCode);
            await FrmLoadData(_TreeSelectedValueCode);
        }

        /// <summary>
        /// EN: Called on TreeViewItem Selected
        /// PL: Wywoływane po wybraniu TreeViewItem
        /// </summary>
        protected virtual async Task FrmTreeChange(string pTreeCode)
        {
        }

        /// <summary>
        /// EN: Called on LoadData Event
        /// PL: Wywoływane po załadowaniu danych
        /// </summary>
        protected virtual async Task FrmLoadData(string pTreeCode)
        {
        }
        #endregion FrmDoc_Base_MainTreeView

        #region FrmDoc_Base_CPF

        /// <summary>
        /// Load CPF
        /// </summary>
        public async Task FrmLoadCpf<T_cpf>(string? pValue = null, object? pObject1 = null, object? pObject2 = null,
        object? pObject3 = null, object? pObject4 = null, object? pObject5 = null, long? pModelId = null, long? cModelId = null)
        {
            // The lambda reads the fields when the fragment renders, not now, so columns and
            // filters added after this call but before the render are still passed.
            CpfInstance = (builder =>
            {
                int b = 0;
                // T_cpf is opened by type. A null optional argument adds no attribute at all, so
                // the component keeps its own default for that parameter.
                builder.OpenComponent(++b, typeof(T_cpf));
                // parametry komponentu
                if (pModelId != null) //wartość opcjnalna!
                {
                    // pModelId is passed under the name mModelId, while cModelId keeps its own
                    // name.
                    builder.AddAttribute(++b, "mModelId", pModelId);
                }
                if (cModelId != null)  //wartość opcjnalna!
                {
                    builder.AddAttribute(++b, "cModelId", cModelId);
                }
                if (pValue != null) //wartość opcjnalna!
                {
                    builder.AddAttribute(++b, "mString", pValue);
                }
                if (pObject1 != null) //wartość opcjnalna!
                {
                    builder.AddAttribute(++b, "mObject1", pObject1);
                }
                if (pObject2 != null) //wartość opcjnalna!
                {
                    builder.AddAttribute(++b, "mObject2", pObject2);
                }
                if (pObject3 != null) //wartość opcjnalna!
                {
                    builder.AddAttribute(++b, "mObject3", pObject3);
                }
                if (pObject4 != null) //wartość opcjnalna!
                {
                    builder.AddAttribute(++b, "mObject4", pObject4);
                }
                if (pObject5 != null) //wartość opcjnalna!
                {
                    builder.AddAttribute(++b, "mObject5", pObject5);
                }
                // Empty column and filter lists are not passed.
                if (mDataGridColumns.Count != 0)
                {
                    builder.AddAttribute(++b, "mDataGridColumns", mDataGridColumns);
                }
                if (mDataGridFilters.Count != 0)
                {
                    builder.AddAttribute(++b, "mDataGridFilters", mDataGridFilters);
                }
                // Filter changes raised by the component come back to CpfFilterEvent; this form is
                // the callback receiver, so it renders again afterwards.
                builder.AddAttribute(++b, "onFilterEvent", EventCallback.Factory.Create<string>(this, e => CpfFilterEvent(e)));
                builder.AddAttribute(++b, "mIsEnd", true);

                builder.CloseComponent();
            });
            // Nothing shows until the next BuildRenderTree reads this flag. The method has no
            // awaits, so it finishes synchronously.
            mIsCpf = true;
        }
        /// <summary>
        /// Zmieniono wartość filtra (z CefCPF). Event musi zostać zaimplementowany we Frm.
        /// </summary>
        protected virtual async Task CpfFilterEvent(string pFilter)
        {
        }
        public void DeleteCpf()
        {
            // Clear empties the list objects already handed to rendered components, and fresh
            // lists then replace the fields for the next setup. DeleteDataGrid does the same
            // because both views share these fields.
            mDataGridColumns.Clear();
            mDataGridColumns = new List<DataGridColumn>();
            mDataGridFilters.Clear();
            mDataGridFilters = new List<dto.DataGridFilter>();
            mDataGridSetings = new DataGridSetings();
            mIsCpf = false;
        }
        #endregion FrmDoc_Base_CPF

        #region FrmDoc_Base_DataGrid

        /// <summary>
        /// Load DataGrid pType :  DataGridColumn - kolumny wczytane z modelu typu Type
        /// </summary>
        public async Task FrmLoadDataGrid(string pRequestUri, Type pTypeGrid)
        {
            // myUri and myDataGridColumns are locals captured by the lambda, so the values
            // assigned after it are the ones the fragment reads when it renders.
            mIsDataGrid = true;
            string myUri = "";
            List<DataGridColumn> myDataGridColumns = new List<DataGridColumn>();
            DataGridInstance = (builder =>
            {
                // The grid's row type is chosen at runtime by closing CpfDataGrid<> over
                // pTypeGrid. Each callback also forwards pTypeGrid, so handlers know the type of
                // the row objects.
                Type genericClass = typeof(CpfDataGrid<>).MakeGenericType(pTypeGrid);
                builder.OpenComponent(1, genericClass);
                builder.AddAttribute(2, "MyDataGridColumns", myDataGridColumns);
                // Unlike the columns, filters and settings are read from the fields at render
                // time.
                builder.AddAttribute(3, "MyDataGridFilters", mDataGridFilters);
                builder.AddAttribute(4, "onRowClick", EventCallback.Factory.Create<object>(this, e => FrmRowClick(pTypeGrid, e)));
                builder.AddAttribute(5, "OnRowOperation", EventCallback.Factory.Create<RowOperationEventArgs<object>>(this, e => OnRowOperation(pTypeGrid, e)));
                builder.AddAttribute(6, "OnRowExtOperation", EventCallback.Factory.Create<RowExtOperationEventArgs<object>>(this, e => OnRowExtOperation(pTypeGrid, e)));
                builder.AddAttribute(7, "OnDataGridOperation", EventCallback.Factory.Create<DataGridOperationEventArgs<object>>(this, e => OnDataGridOperation(pTypeGrid, e)));
                builder.AddAttribute(8, "MyDataGridSetings", mDataGridSetings);
                builder.AddAttribute(9, "RequestUri", myUri);
                builder.CloseComponent();
            });
            // The fragment keeps this list object: DeleteDataGrid's Clear empties it, but it does
            // not see later reassignments of mDataGridColumns.
            myDataGridColumns = mDataGridColumns;
            myUri = pRequestUri;
        }
        /// <summary>
        /// Metoda do obsługi zdarzenia click na wierszu
        /// </summary>
        protected virtual async Task FrmRowClick(Type pType, object pRow)
        {
        }

        /// <summary>
        /// Unpacks the grid's event arguments into the hook's separate parameters;
        /// OnRowExtOperation and OnDataGridOperation do the same for extra row operations and for
        /// whole-grid operations on the selected items.
        /// </summary>
        protected virtual async Task OnRowOperation(Type pType, RowOperationEventArgs<object> eventArgs)
        {
            await FrmRowOperation(pType, eventArgs.RowOperation, eventArgs.Row);
        }
        protected virtual async Task OnRowExtOperation(Type pType, RowExtOperationEventArgs<object> eventArgs)
        {
            await FrmRowExtOperation(pType, eventArgs.RowExtOperation, eventArgs.Row);
        }

        protected virtual async Task FrmRowOperation(Type pType, enumDataGridRowOperations pRowOperation, object pRow)
        {
        }
        protected virtual async Task FrmRowExtOperation(Type pType, enumDataGridRowExtOperations pRowOperation, object pRow)
        {

        }


        protected virtual async Task OnDataGridOperation(Type pType, DataGridOperationEventArgs<object> eventArgs)
        {
            await FrmDataGridOperation(pType, eventArgs.DataGridOperation, eventArgs.SelectedItems);
        }
        protected virtual async Task FrmDataGridOperation(Type pType, enumDataGridOperations pRowOperation, HashSet<object> pRows)
        {
        }

        public void FrmAddDataGridOperation(enumDataGridOperations pDataGridOperation)
        {
            // The settings object is recreated if the field has been set to null.
            if (mDataGridSetings == null)
            {
                mDataGridSetings = new DataGridSetings();
            }
            mDataGridSetings.DataGridOperations.Add(pDataGridOperation);
        }
        public void FrmAddGridSetings(bool pIsVisibleDataGridToolBar = false, bool pIsVirtualizeVisible = false, bool pIsVisibleBreadcrumbs = false, bool pIsBarHidden = false, string pDataGridCode = "")
        {
            if (mDataGridSetings == null)
            {
                mDataGridSetings = new DataGridSetings();
            }
            // Every call overwrites all five settings. The defaults are false and empty, so a call
            // without arguments turns them all off.
            mDataGridSetings.IsVisibleDataGridToolBar = pIsVisibleDataGridToolBar;
            mDataGridSetings.IsVirtualize = pIsVirtualizeVisible;
            mDataGridSetings.IsVisibleBreadcrumbs = pIsVisibleBreadcrumbs;
            mDataGridSetings.IsBarHide = pIsBarHidden;
            mDataGridSetings.DataGridCode = pDataGridCode;
        }
        public void FrmAddGridFilter(string pTitle, string pCode, dto.enumFilterType pType, bool pIsVisible, string pValue)
        {
            bool mValueBool = false;
            if (mDataGridFilters == null)
            {
                mDataGridFilters = new List<dto.DataGridFilter>();
            }
            // For Bool filters, ValueBool is true only for "1" or any casing of "true": "TRUE"
            // gives true, while "0" or "yes" gives false. Other types keep ValueBool false and use
            // Value. A null pValue here throws, because ToLower runs outside the try.
            if (dto.enumFilterType.Bool == pType)
            {
                if (pValue == "1" || pValue.ToLower() == "true")
                {
                    mValueBool = true;
                }
            }
            // Failures are logged through _gfBase.LogAdd instead of being thrown to the form.
            try
            {
                mDataGridFilters.Add(new dto.DataGridFilter()
                {
                    Title = pTitle,
                    Code = pCode,
                    Value = pValue,
                    ValueBool = mValueBool,
                    IsVisible = pIsVisible,
                    Type = pType
                });
            }
            catch (Exception e)
            {
                _gfBase.LogAdd(e, "AddGridFilter");
            }
        }

        public void FrmAddGridColumn(string pField, string pTitle, enumFieldStyle pStyle = enumFieldStyle.eText, bool pIsCellStyleFunc = false, string? pCode = null, bool pFilterable = false)
        {
            try
            {
                // Code falls back to pField, so FrmAddGridColumn("Name", "Title") gets Code
                // "Name"; Width is left null.
                mDataGridColumns.Add(new DataGridColumn()
                {
                    Field = pField,
                    Title = pTitle,
                    Style = pStyle,
                    IsCellStyleFunc = pIsCellStyleFunc,
                    Width = null,
                    Code = pCode == null ? pField : pCode,
                    Filterable = pFilterable
                }); ;
            }
            catch (Exception e)
            {
                _gfBase.LogAdd(e, "AddGridColumn");
            }
        }
        public void FrmAddGridColumnRowOperation(enumDataGridRowOperations pRowOperation)
        {
            string mName = "ToDo";
            if (pRowOperation == enumDataGridRowOperations.eCopy) mName = "Kopiuj";
            if (pRowOperation == enumDataGridRowOperations.eDelete) mName = "Usuń";

            FrmAddGridColumnRowOperation(pRowOperation, mName);
        }

        public void FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations pRowOperation)
        {
            string mName = "ToDo";
            if (pRowOperation == enumDataGridRowExtOperations.eCopy) mName = "Kopiuj";
            if (pRowOperation == enumDataGridRowExtOperations.eDelete) mName = "Usuń";
            if (pRowOperation == enumDataGridRowExtOperations.eEdit) mName = "Edytuj";
            if (pRowOperation == enumDataGridRowExtOperations.eHide) mName = "Schowaj";

            FrmAddGridColumnRowExtOperation(pRowOperation, mName);
        }


        public void FrmAddGridColumnRowOperation(enumDataGridRowOperations pRowOperation, string pTitle)
        {
            try
            {
                // Row operations collect in the last column when it already has the row-operations
                // style; otherwise a new column of that style is added, keyed by its position.
                // With columns Name and Date, the first call adds column "3". The next call reuses
                // it: it computes "4" but does not use it. A plain column added in between starts
                // a new one.
                string myCodeID = (mDataGridColumns.Count + 1).ToString();
                // On an empty list the new column is also the last, so the style check below does
                // not add a second one.
                if (mDataGridColumns.Count == 0)
                {
                    FrmAddGridColumn(myCodeID, pTitle, enumFieldStyle.eRowOperations);
                }
                var myDataGridColumn = mDataGridColumns.Last();

                if (myDataGridColumn.Style != enumFieldStyle.eRowOperations)
                {
                    FrmAddGridColumn(myCodeID, pTitle, enumFieldStyle.eRowOperations);
                    myDataGridColumn = mDataGridColumns.Last();
                }

                if (myDataGridColumn.Style == enumFieldStyle.eRowOperations)
                {
                    var myRowOperation = new DataGridRowOperation
                    {
                        Title = pTitle,
                        enumRowOperation = pRowOperation
                    };

                    myDataGridColumn.RowOperationsList.Add(myRowOperation);
                    // A non-empty title overwrites the column title, so the column carries the
                    // most recent operation's title.
                    if (pTitle != "") myDataGridColumn.Title = pTitle;

                }
            }
            catch (Exception e)
            {
                _gfBase.LogAdd(e, "AddGridColumnRowOperation");
            }
        }

        public void FrmAddGridColumnRowExtOperation(enumDataGridRowExtOperations pRowExtOperation, string pTitle)
        {
            try
            {
                // Uses the same column rule as row operations, but here the column only reserves
                // the slot. The operation itself goes into mDataGridSetings.RowExtOperations, and
                // later calls do not update the column title.
                string myCodeID = (mDataGridColumns.Count + 1).ToString();
                if (mDataGridColumns.Count == 0)
                {
                    FrmAddGridColumn(myCodeID, pTitle, enumFieldStyle.eRowOperations);
                }
                var myDataGridColumn = mDataGridColumns.Last();

                if (myDataGridColumn.Style != enumFieldStyle.eRowOperations)
                {
                    FrmAddGridColumn(myCodeID, pTitle, enumFieldStyle.eRowOperations);
                    myDataGridColumn = mDataGridColumns.Last();
                }

                var myRowExtOperation = new RowExtOperation
                {
                    Title = pTitle,
                    enumRowExtOperation = pRowExtOperation
                };

                if (mDataGridSetings == null)
                {
                    mDataGridSetings = new DataGridSetings();
                }
                // These live in the settings object, so DeleteDataGrid and DeleteCpf drop them
                // together with the other settings.
                mDataGridSetings.RowExtOperations.Add(myRowExtOperation);
            }
            catch (Exception e)
            {
                _gfBase.LogAdd(e, "AddGridColumnRowExtOperation");
            }
        }

        /// <summary>
        /// Delete DataGrid
        /// </summary>
        private void DeleteDataGrid()
        {
            // Runs on each tree click; it is the same reset as DeleteCpf but clears the grid flag
            // instead.
            mDataGridColumns.Clear();
            mDataGridColumns = new List<DataGridColumn>();
            mDataGridFilters.Clear();
            mDataGridFilters = new List<dto.DataGridFilter>();
            mDataGridSetings = new DataGridSetings();
            mIsDataGrid = false;
        }
        #endregion FrmDoc_Base_DataGrid

        #region FrmDoc_UserClient

        public async Task<string> GetStringFromJsonAsync(string pApiUrl)
        {
            try
            {
                // GetFromJsonAsync throws on a non-success status. That, network errors and a JSON
                // null body (which leaves myRes null) all end in the catch.
                var myRes = await _httpClient.GetFromJsonAsync<SimpleResponse>(pApiUrl);
                return myRes.ValueString;
            }
            catch (Exception ex)
            {
                // Errors go only to the console; callers receive null and cannot tell a failure
                // from a null ValueString.
                Console.WriteLine($@"Błąd podczas pobierania danych z API: {ex.Message}");
                return null;
            }
        }
        #endregion FrmDoc_UserClient


        #region FrmDoc_Definitions

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // The outer flex row holds the optional tree panel and then the grid area. Sequence
            // numbers are fixed literals, so Blazor matches each element across renders whichever
            // branches run.
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "d-flex flex-grow-1 gap-2");
            // The tree and divider appear only after at least one FrmAddTreeItem call and
            // disappear after DeleteTreeItems.
            if (mIsTreeItem)
            {
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "class", "flex-none");
                {
                    __builder.OpenComponent<CpfTreeView>(4);
                    // The tree receives the TreeItems list object itself, OnClickTreeView as its
                    // click handler, the density flag and the code to select.
                    __builder.AddComponentParameter(5, "Items", (object)(List<TreeItemData<TreeValue>>)TreeItems);
                    __builder.AddComponentParameter(6, "OnClick", (object)EventCallback.Factory.Create<TreeValue>((object)this, new Func<TreeValue, Task>(this.OnClickTreeView)));
                    __builder.AddComponentParameter(7, "TreeViewDense", (object)(bool)mTreeViewDense);
                    __builder.AddComponentParameter(8, "TreeViewSelectCode", (object)(string)this.mTreeViewSelectCode);
                    __builder.CloseComponent();
                }
                __builder.CloseElement();
                __builder.AddMarkupContent(9, "\n        ");
                __builder.OpenComponent<MudDivider>(10);
                __builder.AddComponentParameter(11, "Vertical", (object)(bool)true);
                __builder.AddComponentParameter(12, "FlexItem", (object)(bool)true);
                __builder.CloseComponent();
            }
            // A single full-width MudItem (xs=12) holds the content. The data grid, form and
            // custom component render in that order, and more than one can appear at once when
            // several flags are set.
            __builder.OpenComponent<MudGrid>(13);
            __builder.AddAttribute(14, "ChildContent", (RenderFragment)((__builder2) =>
            {
                __builder2.OpenComponent<MudItem>(15);
                __builder2.AddComponentParameter(16, "xs", (object)(int)12);
                __builder2.AddAttribute(17, "ChildContent", (RenderFragment)((__builder3) =>
                {
                    if (mIsDataGrid)
                    {
                        __builder3.AddContent(18, DataGridInstance);
                    }
                    if (mIsForm)
                    {
                        __builder3.AddContent(19, FormInstance);
                    }
                    if (mIsCpf)
                    {
                        __builder3.AddContent(20, CpfInstance);
                    }
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
            __builder.CloseElement();
        }
        #endregion FrmDoc_Definitions
        #region FrmDoc Injections

        [Inject]
        private HttpClient Http { get; set; } = default!;
        #endregion FrmDoc Injections

        /// <summary>
        /// Shared by the grid and the custom component: filled by the FrmAddGridColumn* methods and
        /// reset by DeleteDataGrid and DeleteCpf.
        /// </summary>
        public List<DataGridColumn> mDataGridColumns = new List<DataGridColumn>();
        private bool mIsDataGrid = false;
        private bool mIsForm = false;
        private bool mIsCpf = false;
        /// <summary>
        /// Passed to the tree as TreeViewDense.
        /// </summary>
        public bool mTreeViewDense = true;
        public long? menuId_1 = null;
        /// <summary>
        /// The FrmAdd* methods recreate this object on demand if it becomes null.
        /// </summary>
        public DataGridSetings mDataGridSetings = new DataGridSetings();
        public List<dto.DataGridFilter> mDataGridFilters = new List<dto.DataGridFilter>();
        private List<FormContent> mFormContent = new List<FormContent>();
        public List<RowExtOperation> mRowExtOperations = new List<RowExtOperation>();

        public int mHeaderHeight = 180;
    }
}
