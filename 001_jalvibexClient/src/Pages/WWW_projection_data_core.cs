/*
 * Renders a yearly projection page for one group (mId) and one node of its branch tree (mCode): a
 * filter toolbar, a grid of ProjectionDataCoreGetDto rows, and charts for a clicked row.
 * FrmInitialized first runs Menu, which builds the tree and picks the label of the node matching
 * mCode. It then runs LoadColumn to declare the grid columns, and CpnInitialized to restore saved
 * filter values, load the header and select options, post the filters through LoadData and prepare
 * chart options. The mFilter_ fields are shared state: the toolbar writes them, FlattenFilters
 * sends some to the server, and UkryjKolume, GetValue, GetIcon, MathRound and getRowChart read
 * them during rendering. A single row click fills the charts from the clicked row and the sibling
 * layer rows that getRowChart finds by MAIN_ID. A double click opens a dialog chosen by the column
 * last recorded by RowClicked.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.Pages;
using jalvibex.Extensions;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Data;
using System.Net.Http.Json;
using System.Text.Json;

namespace jalvibex.Client.Pages
{
    /// <summary>
    /// The route takes the group id as a long and the node code as text; the literal "roczne"
    /// segment matches the mAppCode value FrmInitialized assigns, and LoadTreeView builds its
    /// navigation URL from the same pattern.
    /// </summary>
    [Route("/app/roczne/id/{mId:long}/code/{mCode}")]
    public class WWW_projection_data_core: jalvibex.Client.FrameWork.FrmDoc
    {
        /// <summary>
        /// The tree is written by hand against RenderTreeBuilder: each sequence number identifies
        /// one source position for the diff and must be the same on every render, so loops reuse
        /// one number per position for every iteration.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            { /// div
                // The outer div takes its background class from mIsDarkMode, which FrmInitialized
                // and CpnInitialized copy from _gfBase.
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
                // Everything except the spinner is rendered only while mIsVisible is true;
                // LoadData clears it before each request and sets it again after any response that
                // did not throw, so a request that throws leaves the page body hidden.
                if (mIsVisible)
                {
                    // mAppCode is not part of the route; FrmInitialized assigns "roczne", so the
                    // toolbar appears once initialisation has run.
                    if (mAppCode=="roczne")
                    {
                        { /// jalvibex.Client.FrameWork.Component.CpnPaper
                            __builder.OpenComponent<jalvibex.Client.FrameWork.Component.CpnPaper>(2);
                            __builder.AddComponentParameter(3, "Class", "d-flex flex-wrap flex-grow-1 gap-4 pa-2 align-center");
                            __builder.AddComponentParameter(4, "Elevation", 0);
                            // The paper's ChildContent holds the whole toolbar: the tree menu,
                            // five selects and the chart switch, laid out with flex wrap.
                            __builder.AddAttribute(5, "ChildContent", (RenderFragment) ((__builder2) =>
                            {
                                { /// MudMenu
                                    __builder2.OpenComponent<MudBlazor.MudMenu>(6);
                                    __builder2.AddComponentParameter(7, "Class", "flex-auto d-flex");
                                    __builder2.AddComponentParameter(8, "ActivationEvent", MudBlazor.MouseEvent.LeftClick);
                                    __builder2.AddComponentParameter(9, "Variant", (Variant)Variant.Outlined);
                                    __builder2.AddComponentParameter(10, "Color", (Color)Color.Inherit);
                                    __builder2.AddComponentParameter(11, "FullWidth", false);
                                    __builder2.AddComponentParameter(12, "PositionAtCursor", false);
                                    __builder2.AddComponentParameter(13, "AnchorOrigin", (Origin)Origin.BottomCenter);
                                    __builder2.AddComponentParameter(14, "TransformOrigin", (Origin)Origin.TopCenter);
                                    // The activator is a read-only select that only displays
                                    // mMenuLabel, the name Menu found for the current node;
                                    // clicking it opens the menu that holds the tree.
                                    __builder2.AddAttribute(15, "ActivatorContent", (RenderFragment) ((__builder3) =>
                                    {
                                        { /// jalvibex.Client.FrameWork.Component.CpnSelect
                                            __builder3.OpenComponent<jalvibex.Client.FrameWork.Component.CpnSelect<string>>(16);
                                            __builder3.AddComponentParameter(17, "AdornmentIcon", (string)Icons.Material.Filled.Menu);
                                            __builder3.AddComponentParameter(18, "Adornment", (Adornment)Adornment.End);
                                            __builder3.AddComponentParameter(19, "ReadOnly", true);
                                            __builder3.AddComponentParameter(20, "Label", "Poziom");
                                            __builder3.AddComponentParameter(21, "ListClass", "custom-select-list-item");
                                            __builder3.AddComponentParameter(22, "Value", mMenuLabel);
                                            // ValueChanged writes back into mMenuLabel; since the
                                            // select is read-only, the label otherwise comes from
                                            // Menu.
                                            __builder3.AddComponentParameter(23, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => mMenuLabel = __value, mMenuLabel));
                                            __builder3.CloseComponent();
                                        }
                                    }));
                                    __builder2.AddAttribute(24, "ChildContent", (RenderFragment) ((__builder3) =>
                                    {
                                        { /// MudPaper
                                            __builder3.OpenComponent<MudBlazor.MudPaper>(25);
                                            __builder3.AddComponentParameter(26, "Class", "d-flex justify-space-around flex-grow-1 gap-4");
                                            __builder3.AddComponentParameter(27, "Elevation", 0);
                                            __builder3.AddAttribute(28, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                { /// jalvibex.Client.FrameWork.Component.CpfTreeView
                                                    __builder4.OpenComponent<jalvibex.Client.FrameWork.Component.CpfTreeView>(29);
                                                    // TreeItems is filled by Menu through
                                                    // DeleteTreeItems and FrmAddTreeItem; a node click
                                                    // reaches OnClickTreeView with that node's code.
                                                    __builder4.AddComponentParameter(30, "Items", TreeItems);
                                                    __builder4.AddComponentParameter(31, "OnClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<jalvibex.Client.FrameWork.Component.TreeValue>(this, OnClickTreeView));
                                                    __builder4.AddComponentParameter(32, "TreeViewDense", mTreeViewDense);
                                                    __builder4.AddComponentParameter(33, "TreeViewSelectCode", mTreeViewSelectCode);
                                                    __builder4.CloseComponent();
                                                }
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                    }));
                                    __builder2.CloseComponent();
                                }
                                __builder2.AddMarkupContent(34, "\n\n                ");
                                { /// jalvibex.Client.FrameWork.Component.CpnSelect
                                    __builder2.OpenComponent<jalvibex.Client.FrameWork.Component.CpnSelect<string>>(35);
                                    __builder2.AddComponentParameter(36, "Label", "Widok");
                                    // Each filter select pairs two callbacks: ValueChanged updates
                                    // the bound field, while SelectedValuesChanged stores the
                                    // selection under the given key and reloads the grid through
                                    // OnSelectedValuesChanged. The key string must equal the one
                                    // CpnInitialized reads with LSGet, or the choice is not
                                    // restored on the next load.
                                    __builder2.AddComponentParameter(37, "SelectedValuesChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IEnumerable<string>>(this, args => OnSelectedValuesChanged(args, "Filter_selectWidok")));
                                    __builder2.AddComponentParameter(38, "ListClass", "custom-select-list-item");
                                    __builder2.AddComponentParameter(39, "Value", mFilter_selectWidok);
                                    __builder2.AddComponentParameter(40, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => mFilter_selectWidok = __value, mFilter_selectWidok));
                                    __builder2.AddAttribute(41, "ChildContent", (RenderFragment) ((__builder3) =>
                                    {
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(42);
                                            // The W codes are compared as literal strings in
                                            // UkryjKolume, in the chart branch of this render and
                                            // in myChart: W1 and W5 show every column the quarter
                                            // filter allows plus the monthly bar chart, while W2
                                            // to W4 show the name and PY columns plus the two area
                                            // charts. FlattenFilters also sends the code as
                                            // Param4.
                                            __builder3.AddComponentParameter(43, "Value", "W1");
                                            __builder3.AddComponentParameter(44, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddMarkupContent(45, "Pełny");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(46, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(47);
                                            __builder3.AddComponentParameter(48, "Value", "W2");
                                            __builder3.AddComponentParameter(49, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddContent(50, "Cel - Wszystkie kontenery");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(51, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(52);
                                            __builder3.AddComponentParameter(53, "Value", "W3");
                                            __builder3.AddComponentParameter(54, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddMarkupContent(55, "Cel - Marża III stopnia");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(56, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(57);
                                            __builder3.AddComponentParameter(58, "Value", "W4");
                                            __builder3.AddComponentParameter(59, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddContent(60, "Cel - Wynik");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(61, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(62);
                                            __builder3.AddComponentParameter(63, "Value", "W5");
                                            __builder3.AddComponentParameter(64, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddMarkupContent(65, "Marże");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                    }));
                                    __builder2.CloseComponent();
                                }
                                __builder2.AddMarkupContent(66, "\n\n                ");
                                { /// jalvibex.Client.FrameWork.Component.CpnSelect
                                    __builder2.OpenComponent<jalvibex.Client.FrameWork.Component.CpnSelect<string>>(67);
                                    __builder2.AddComponentParameter(68, "Label", "Grupowanie");
                                    __builder2.AddComponentParameter(69, "SelectedValuesChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IEnumerable<string>>(this, args => OnSelectedValuesChanged(args, "Filter_selectGrupowanie")));

                                    __builder2.AddComponentParameter(70, "ListClass", "custom-select-list-item");
                                    __builder2.AddComponentParameter(71, "Value", mFilter_selectGrupowanie);
                                    __builder2.AddComponentParameter(72, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => mFilter_selectGrupowanie = __value, mFilter_selectGrupowanie));
                                    __builder2.AddAttribute(73, "ChildContent", (RenderFragment) ((__builder3) =>
                                    {
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(74);
                                            // FlattenFilters reduces this choice to boolean text:
                                            // G1 becomes "True" and G2 "False" in Param2.
                                            __builder3.AddComponentParameter(75, "Value", "G1");
                                            __builder3.AddComponentParameter(76, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddContent(77, "Kontenery");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(78, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(79);
                                            __builder3.AddComponentParameter(80, "Value", "G2");
                                            __builder3.AddComponentParameter(81, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddContent(82, "Kontenery + elementy");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                    }));
                                    __builder2.CloseComponent();
                                }
                                __builder2.AddMarkupContent(83, "\n\n                ");
                                { /// jalvibex.Client.FrameWork.Component.CpnSelect
                                    __builder2.OpenComponent<jalvibex.Client.FrameWork.Component.CpnSelect<string>>(84);
                                    __builder2.AddComponentParameter(85, "Label", "Kontener");
                                    __builder2.AddComponentParameter(86, "SelectedValuesChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IEnumerable<string>>(this, args => OnSelectedValuesChanged(args, "Filter_selectKontener")));
                                    __builder2.AddComponentParameter(87, "ListClass", "custom-select-list-item");
                                    __builder2.AddComponentParameter(88, "Value", mFilter_selectKontener);
                                    __builder2.AddComponentParameter(89, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => mFilter_selectKontener = __value, mFilter_selectKontener));
                                    __builder2.AddAttribute(90, "ChildContent", (RenderFragment) ((__builder3) =>
                                    {
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(91);
                                            // The value "0" is the entry shown as "Wszystkie
                                            // kontenery" and is also the default CpnInitialized
                                            // restores; the other entries use each
                                            // DataSourceTypeDto id as text, and the chosen value
                                            // is sent as Param3.
                                            __builder3.AddComponentParameter(92, "Value", "0");
                                            __builder3.AddComponentParameter(93, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddContent(94, "Wszystkie kontenery");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        // One item per entry of mSelectDataSourceTypes, all
                                        // reusing sequence numbers 95 to 98; an empty list leaves
                                        // only the "0" item.
                                        foreach (DataSourceTypeDto myValue in mSelectDataSourceTypes) { 
                                            { /// MudBlazor.MudSelectItem
                                                __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(95);
                                                __builder3.AddComponentParameter(96, "Value", myValue.Id.ToString());
                                                __builder3.AddComponentParameter(97, "ChildContent", (RenderFragment) ((__builder4) =>
                                                {
                                                    __builder4.AddContent(98, myValue.Name);
                                                }));
                                                __builder3.CloseComponent();
                                            }
                                        }
                                    }));
                                    __builder2.CloseComponent();
                                }
                                __builder2.AddMarkupContent(99, "\n\n                ");
                                { /// jalvibex.Client.FrameWork.Component.CpnSelect
                                    __builder2.OpenComponent<jalvibex.Client.FrameWork.Component.CpnSelect<string>>(100);
                                    __builder2.AddComponentParameter(101, "Label", "Okres");
                                    __builder2.AddComponentParameter(102, "SelectedValuesChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IEnumerable<string>>(this, args => OnSelectedValuesChanged(args, "Filter_selectKwartaly")));
                                    __builder2.AddComponentParameter(103, "ListClass", "custom-select-list-item");
                                    __builder2.AddComponentParameter(104, "Value", mFilter_selectKwartaly);
                                    __builder2.AddComponentParameter(105, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => mFilter_selectKwartaly = __value, mFilter_selectKwartaly));
                                    __builder2.AddAttribute(106, "ChildContent", (RenderFragment) ((__builder3) =>
                                    {
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(107);
                                            // The Q codes only drive UkryjKolume, which hides the
                                            // month columns outside the chosen quarter;
                                            // FlattenFilters does not send them, although a change
                                            // still triggers a server reload through
                                            // OnSelectedValuesChanged.
                                            __builder3.AddComponentParameter(108, "Value", "Q0");
                                            __builder3.AddComponentParameter(109, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddMarkupContent(110, "Wszystkie miesiące");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(111, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(112);
                                            __builder3.AddComponentParameter(113, "Value", "Q1");
                                            __builder3.AddComponentParameter(114, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddMarkupContent(115, "Kwartał 1");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(116, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(117);
                                            __builder3.AddComponentParameter(118, "Value", "Q2");
                                            __builder3.AddComponentParameter(119, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddMarkupContent(120, "Kwartał 2");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(121, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(122);
                                            __builder3.AddComponentParameter(123, "Value", "Q3");
                                            __builder3.AddComponentParameter(124, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddMarkupContent(125, "Kwartał 3");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(126, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(127);
                                            __builder3.AddComponentParameter(128, "Value", "Q4");
                                            __builder3.AddComponentParameter(129, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddMarkupContent(130, "Kwartał 4");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                    }));
                                    __builder2.CloseComponent();
                                }
                                __builder2.AddMarkupContent(131, "\n\n                ");
                                { /// jalvibex.Client.FrameWork.Component.CpnSelect
                                    __builder2.OpenComponent<jalvibex.Client.FrameWork.Component.CpnSelect<string>>(132);
                                    __builder2.AddComponentParameter(133, "Label", "Warstwy");
                                    __builder2.AddComponentParameter(134, "SelectedValuesChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<IEnumerable<string>>(this, args => OnSelectedValuesChanged(args, "Filter_selectWarstwy")));
                                    
                                    __builder2.AddComponentParameter(135, "ListClass", "custom-select-list-item");
                                    __builder2.AddComponentParameter(136, "Value", mFilter_selectWarstwy);
                                    __builder2.AddComponentParameter(137, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateInferred(this, __value => mFilter_selectWarstwy = __value, mFilter_selectWarstwy));
                                    __builder2.AddAttribute(138, "ChildContent", (RenderFragment) ((__builder3) =>
                                    {
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(139);
                                            // The L code is sent as Param5 and also decides which
                                            // layer rows getRowChart looks up, which values
                                            // MathRound keeps for the charts, and whether GetIcon
                                            // and GetValue show icons and percentages for rows
                                            // with F_DONE 1.
                                            __builder3.AddComponentParameter(140, "Value", "L1");
                                            __builder3.AddComponentParameter(141, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddContent(142, "Poprzednio + Wykonanie + Prognoza");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(143, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(144);
                                            __builder3.AddComponentParameter(145, "Value", "L2");
                                            __builder3.AddComponentParameter(146, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddContent(147, "Wykonanie + Prognoza");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(148, "\n                    ");
                                        { /// MudBlazor.MudSelectItem
                                            __builder3.OpenComponent<MudBlazor.MudSelectItem<string>>(149);
                                            __builder3.AddComponentParameter(150, "Value", "L3");
                                            __builder3.AddComponentParameter(151, "ChildContent", (RenderFragment) ((__builder4) =>
                                            {
                                                __builder4.AddContent(152, "Wykonanie");
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                    }));
                                    __builder2.CloseComponent();
                                }
                                __builder2.AddMarkupContent(153, "\n\n                ");
                                { /// MudBlazor.MudSwitch
                                    // The switch displays mShowChart without binding it back; its
                                    // click handler OnClickShowHideChart flips the field, persists
                                    // it and lets Logic resize the grid.
                                    __builder2.OpenComponent<MudBlazor.MudSwitch<bool>>(154);
                                    __builder2.AddComponentParameter(155, "Size", MudBlazor.Size.Small);
                                    __builder2.AddComponentParameter(156, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnClickShowHideChart));
                                    __builder2.AddComponentParameter(157, "Value", mShowChart);
                                    __builder2.AddComponentParameter(158, "Label", "Wykres");
                                    __builder2.AddComponentParameter(159, "Color", (Color)Color.Primary);
                                    __builder2.CloseComponent();
                                }
                            }));
                            __builder.CloseComponent();
                        }
                    }
                    { /// jalvibex.Client.FrameWork.Component.CpnPaper
                        __builder.OpenComponent<jalvibex.Client.FrameWork.Component.CpnPaper>(160);
                        __builder.AddAttribute(161, "ChildContent", ( RenderFragment) ((__builder2) =>
                        {
                            { /// MudDataGrid
                                // Grid over DataGridItems with filtering, sorting and grouping
                                // switched off; its columns come from mDataGridColumns as declared
                                // in LoadColumn.
                                __builder2.OpenComponent<MudBlazor.MudDataGrid<ProjectionDataCoreGetDto>>(162);
                                __builder2.AddComponentParameter(163, "Bordered", false);
                                __builder2.AddComponentParameter(164, "HeaderClass", "custom-data-grid-header");
                                // mRowClass returns an empty string for every row, so rows get no
                                // extra class.
                                __builder2.AddComponentParameter(165, "RowClassFunc", (Func<ProjectionDataCoreGetDto, int, string>)mRowClass);
                                __builder2.AddComponentParameter(166, "GroupClass", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
                                __builder2.AddComponentParameter(167, "class", "custom-data-grid");
                                __builder2.AddComponentParameter(168, "Items", DataGridItems);
                                __builder2.AddComponentParameter(169, "RowClick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<DataGridRowClickEventArgs<ProjectionDataCoreGetDto>>(this, myRowClick));
                                __builder2.AddComponentParameter(170, "Filterable", false);
                                __builder2.AddComponentParameter(171, "SortMode", SortMode.None);
                                __builder2.AddComponentParameter(172, "Groupable", false);
                                // The height is the text in mDatagGridHeight, which Logic derives
                                // from the window height and the chart toggle.
                                __builder2.AddComponentParameter(173, "Height", mDatagGridHeight);
                                // mIsGridVirtualize is false and nothing here changes it, so every
                                // row is rendered.
                                __builder2.AddComponentParameter(174, "Virtualize", mIsGridVirtualize);
                                __builder2.AddComponentParameter(175, "FixedHeader", true);
                                __builder2.AddComponentParameter(176, "Hover", true);
                                // ColGroup emits one col element per column, each with a click
                                // handler that records the column through RowClicked, as the div
                                // inside each text cell also does.
                                __builder2.AddAttribute(177, "ColGroup", (RenderFragment) ((__builder3) =>
                                {
                                    foreach (var c in mDataGridColumns)
                                    {
                                        __builder3.OpenElement(178, "col");
                                        __builder3.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(179, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RowClicked(c.Field)));
                                        __builder3.CloseElement();
                                    } }));
                                __builder2.AddAttribute(180, "Columns", (RenderFragment) ((__builder3) =>
                                {
                                    // Each iteration's lambdas capture that iteration's c, so
                                    // every column's class, style and template functions see their
                                    // own field, style, width and code.
                                    foreach (var c in mDataGridColumns)
                                    {
                                        { /// MudBlazor.TemplateColumn
                                            __builder3.OpenComponent<MudBlazor.TemplateColumn<ProjectionDataCoreGetDto>>(181);
                                            __builder3.AddComponentParameter(182, "StickyLeft", mStickyLeft(c.Field));
                                            __builder3.AddComponentParameter(183, "Identifier", c.Field);
                                            // Visibility is recomputed on every render from the
                                            // current Widok and Okres filters, so a filter change
                                            // hides or shows columns without rebuilding
                                            // mDataGridColumns.
                                            __builder3.AddComponentParameter(184, "Hidden", UkryjKolume(c));
                                            // The class and style functions are called per row, so
                                            // a cell's look can depend on the row's type and
                                            // separator height.
                                            __builder3.AddComponentParameter(185, "CellClassFunc", new Func<ProjectionDataCoreGetDto, string>(x => mCellClassFunc(x, c.Field, c.Style, c.Width, c.Code)));
                                            __builder3.AddComponentParameter(186, "HeaderClass", "custom-data-grid-template-header-col-" + c.Field + " custom-data-grid-template-header");
                                            __builder3.AddComponentParameter(187, "HeaderClassname", mIsDarkMode ? "myBackgroundD" : "myBackgroundL");
                                            __builder3.AddComponentParameter(188, "Title", c.Title);
                                            __builder3.AddComponentParameter(189, "CellStyleFunc", new Func<ProjectionDataCoreGetDto, string>(x => mCellStyleFunc(x, c.Field, c.Style, c.Width, c.Code)));
                                            __builder3.AddComponentParameter(190, "HeaderStyle", mHeaderStyle(c.Field, c.Style));
                                            __builder3.AddComponentParameter(191, "CellTemplate", (RenderFragment<MudBlazor.CellContext<ProjectionDataCoreGetDto>>)((context) => (__builder4) =>
                                            {
                                                // Icon columns draw a thumb icon only for
                                                // non-separator rows; separator rows and every other
                                                // column style fall through to the text div, where
                                                // GetValue yields an empty string for a column
                                                // without a field.
                                                if (c.Style == enumFieldStyle.eIcon && context.Item.F_SEPARATOR == 0)
                                                {
                                                    string myIcon = GetIcon(context.Item, c.Code, c.Style);
                                                    // GetIcon returns "G", "R" or an empty string, and
                                                    // an empty result draws nothing in the cell.
                                                    if (myIcon == "G")
                                                    {
                                                        { /// MudBlazor.MudIcon
                                                            __builder4.OpenComponent<MudBlazor.MudIcon>(192);
                                                            __builder4.AddComponentParameter(193, "Icon", Icons.Material.Filled.ThumbUp);
                                                            __builder4.AddComponentParameter(194, "Color", Color.Success);
                                                            __builder4.AddComponentParameter(195, "Style", "font-size: 0.8rem;");
                                                            __builder4.CloseComponent();
                                                        }
                                                    }
                                                    if (myIcon == "R")
                                                    {
                                                        { /// MudBlazor.MudIcon
                                                            __builder4.OpenComponent<MudBlazor.MudIcon>(196);
                                                            __builder4.AddComponentParameter(197, "Icon", Icons.Material.Filled.ThumbDown);
                                                            __builder4.AddComponentParameter(198, "Color", Color.Error);
                                                            __builder4.AddComponentParameter(199, "Style", "font-size: 0.8rem;");
                                                            __builder4.CloseComponent();
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    { /// div
                                                        __builder4.OpenElement(200, "div");
                                                        // Clicking the cell text records the column in
                                                        // mDataGridColumn, which myRowClick passes to
                                                        // myDataCoreAcountPlan on a double click.
                                                        __builder4.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(201, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => RowClicked(c.Field)));
                                                        // The cell text comes from GetValue, which already
                                                        // applies the layer, percent and blanking rules.
                                                        __builder4.AddContent(202, GetValue(context.Item, c.Field, c.Style));
                                                        __builder4.CloseElement();
                                                    }
                                                }
                                            } ));
                                            __builder3.CloseComponent();
                                        } }
                                }));
                                __builder2.CloseComponent();
                            }
                        }));
                        __builder.CloseComponent();
                    }
                    // Logic sets mIsChart from mShowChart; myChart sets it false while it rebuilds
                    // the series and true again afterwards.
                    if (mIsChart)
                    { /// jalvibex.Client.FrameWork.Component.CpnPaper
                        __builder.OpenComponent<jalvibex.Client.FrameWork.Component.CpnPaper>(203);
                        __builder.AddAttribute(204, "ChildContent", (RenderFragment)((__builder2) =>
                        {
                            // W1 and W5 use one bar chart of monthly values; every other view uses
                            // two area charts built from the PY and PY12 values.
                            if (mFilter_selectWidok == "W1" || mFilter_selectWidok == "W5")
                            {
                                { /// ApexCharts.ApexChart
                                    __builder2.OpenComponent<ApexCharts.ApexChart<ChartMounthValue>>(205);
                                    __builder2.AddComponentParameter(206, "Height", 200);
                                    __builder2.AddComponentParameter(207, "Title", mCharTitle);
                                    __builder2.AddComponentParameter(208, "Options", mChartOptions);
                                    // HandleAnimationEnd clears mIsChartInAnimation, which lets
                                    // myChart accept the next row click.
                                    __builder2.AddComponentParameter(209, "OnAnimationEnd", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, HandleAnimationEnd));
                                    // OnRendered clears the same flag, but only when the layer
                                    // filter is L3.
                                    __builder2.AddComponentParameter(210, "OnRendered", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnRendered));
                                    // Y-axis labels use mCharFormat, which the chart builders set
                                    // to N0 or N2.
                                    __builder2.AddComponentParameter(211, "FormatYAxisLabel", new Func<decimal, string>(GetYAxisLabel));
                                    __builder2.AddAttribute(212, "ChildContent", (RenderFragment)((__builder3) =>
                                    {
                                        { /// ApexCharts.ApexPointSeries
                                            __builder3.OpenComponent<ApexCharts.ApexPointSeries<ChartMounthValue>>(213);
                                            // All three series read the same mChartMounthValues
                                            // list and differ only in the value they pick, Value1,
                                            // Value2 or Value3, drawn with the first, second and
                                            // third colour of mChartOptions.
                                            __builder3.AddComponentParameter(214, "Items", (IEnumerable<ChartMounthValue>)mChartMounthValues);
                                            __builder3.AddComponentParameter(215, "Name", "Wykonanie, poprzedni rok");
                                            __builder3.AddComponentParameter(216, "SeriesType", ApexCharts.SeriesType.Bar);
                                            // Months are the x-axis categories, in the list's
                                            // January-to-December order.
                                            __builder3.AddComponentParameter(217, "XValue", new Func<ChartMounthValue, object>(e => e.Month));
                                            __builder3.AddComponentParameter(218, "YValue", new Func<ChartMounthValue, decimal?>(e => e.Value1));
                                            __builder3.AddComponentParameter(219, "YAggregate", new Func<IEnumerable<ChartMounthValue>, decimal?>(e => e.Sum(c => c.Value1)));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(220, "\n\n                        ");
                                        { /// ApexCharts.ApexPointSeries
                                            __builder3.OpenComponent<ApexCharts.ApexPointSeries<ChartMounthValue>>(221);
                                            __builder3.AddComponentParameter(222, "Items", (IEnumerable<ChartMounthValue>)mChartMounthValues);
                                            __builder3.AddComponentParameter(223, "Name", "Wykonanie");
                                            __builder3.AddComponentParameter(224, "SeriesType", ApexCharts.SeriesType.Bar);
                                            __builder3.AddComponentParameter(225, "XValue", new Func<ChartMounthValue, object>(e => e.Month));
                                            __builder3.AddComponentParameter(226, "YValue", new Func<ChartMounthValue, decimal?>(e => e.Value2));
                                            __builder3.AddComponentParameter(227, "YAggregate", new Func<IEnumerable<ChartMounthValue>, decimal?>(e => e.Sum(c => c.Value2)));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(228, "\n\n                        ");
                                        { /// ApexCharts.ApexPointSeries
                                            __builder3.OpenComponent<ApexCharts.ApexPointSeries<ChartMounthValue>>(229);
                                            __builder3.AddComponentParameter(230, "Items", (IEnumerable<ChartMounthValue>)mChartMounthValues);
                                            __builder3.AddComponentParameter(231, "Name", "Prognoza");
                                            __builder3.AddComponentParameter(232, "SeriesType", ApexCharts.SeriesType.Bar);
                                            __builder3.AddComponentParameter(233, "XValue", new Func<ChartMounthValue, object>(e => e.Month));
                                            __builder3.AddComponentParameter(234, "YValue", new Func<ChartMounthValue, decimal?>(e => e.Value3));
                                            __builder3.AddComponentParameter(235, "YAggregate", new Func<IEnumerable<ChartMounthValue>, decimal?>(e => e.Sum(c => c.Value3)));
                                            __builder3.CloseComponent();
                                        }
                                    }));
                                    // The captured instance is the one myChart calls
                                    // ResetSeriesAsync on; it is assigned only while this branch
                                    // renders, that is while the view is W1 or W5.
                                    __builder2.AddComponentReferenceCapture(236, __value => {
                                        mChart = (ApexCharts.ApexChart<ChartMounthValue>)__value;
                                    });
                                    __builder2.CloseComponent();
                                }
                            }
                            else
                            {
                                { /// MudBlazor.MudGrid
                                    // Two items with xs 12 and sm 6 stack the area charts on
                                    // extra-small screens and place them side by side from the
                                    // small breakpoint up.
                                    __builder2.OpenComponent<MudBlazor.MudGrid>(237);
                                    __builder2.AddAttribute(238, "ChildContent", (RenderFragment)((__builder3) =>
                                    {
                                        { /// MudBlazor.MudItem
                                            __builder3.OpenComponent<MudBlazor.MudItem>(239);
                                            __builder3.AddComponentParameter(240, "xs", 12);
                                            __builder3.AddComponentParameter(241, "sm", 6);
                                            __builder3.AddAttribute(242, "ChildContent", (RenderFragment)((__builder4) =>
                                            {
                                                { /// ApexCharts.ApexChart
                                                    __builder4.OpenComponent<ApexCharts.ApexChart<ChartCelRocznyValue>>(243);
                                                    __builder4.AddComponentParameter(244, "Height", 200);
                                                    __builder4.AddComponentParameter(245, "Title", mCharCelRocznyTitle);
                                                    __builder4.AddComponentParameter(246, "Options", mChartOptionsCelRoczny);
                                                    __builder4.AddComponentParameter(247, "OnAnimationEnd", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, HandleAnimationEnd));
                                                    __builder4.AddComponentParameter(248, "FormatYAxisLabel", new Func<decimal, string>(GetYAxisLabel));
                                                    __builder4.AddAttribute(249, "ChildContent", (RenderFragment)((__builder5) =>
                                                    {
                                                        { /// ApexCharts.ApexPointSeries
                                                            __builder5.OpenComponent<ApexCharts.ApexPointSeries<ChartCelRocznyValue>>(250);
                                                            __builder5.AddComponentParameter(251, "Items", (IEnumerable<ChartCelRocznyValue>)mChartCelRocznyValues);
                                                            __builder5.AddComponentParameter(252, "Name", "Cel roczny");
                                                            __builder5.AddComponentParameter(253, "SeriesType", ApexCharts.SeriesType.Area);
                                                            __builder5.AddComponentParameter(254, "XValue", new Func<ChartCelRocznyValue, object>(e => e.Opis));
                                                            __builder5.AddComponentParameter(255, "YValue", new Func<ChartCelRocznyValue, decimal?>(e => e.Value));
                                                            __builder5.AddComponentParameter(256, "YAggregate", new Func<IEnumerable<ChartCelRocznyValue>, decimal?>(e => e.Sum(c => c.Value)));
                                                            // Each point's colour comes from GetColorChartCel
                                                            // with the point's FDone, so the three layers keep
                                                            // the colours used in the monthly chart.
                                                            __builder5.AddComponentParameter(257, "PointColor", new Func<ChartCelRocznyValue, string>(e => GetColorChartCel(e.FDone)));
                                                            __builder5.CloseComponent();
                                                        }
                                                    }));
                                                    // Captured for myChart, which refreshes this chart
                                                    // in every view other than W1 and W5.
                                                    __builder4.AddComponentReferenceCapture(258, __value => {
                                                        mChartCelRoczny = (ApexCharts.ApexChart<ChartCelRocznyValue>)__value;
                                                    });
                                                    __builder4.CloseComponent();
                                                }
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                        __builder3.AddMarkupContent(259, "\n                        ");
                                        { /// MudBlazor.MudItem
                                            __builder3.OpenComponent<MudBlazor.MudItem>(260);
                                            __builder3.AddComponentParameter(261, "xs", 12);
                                            __builder3.AddComponentParameter(262, "sm", 6);
                                            __builder3.AddAttribute(263, "ChildContent", (RenderFragment)((__builder4) =>
                                            {
                                                { /// ApexCharts.ApexChart
                                                    __builder4.OpenComponent<ApexCharts.ApexChart<ChartCelNarastajacoValue>>(264);
                                                    __builder4.AddComponentParameter(265, "Height", 200);
                                                    __builder4.AddComponentParameter(266, "Title", mCharCelNarastajacoTitle);
                                                    __builder4.AddComponentParameter(267, "Options", mChartOptionsCelNarastajaco);
                                                    __builder4.AddComponentParameter(268, "OnAnimationEnd", Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, HandleAnimationEnd));
                                                    __builder4.AddComponentParameter(269, "FormatYAxisLabel", new Func<decimal, string>(GetYAxisLabel));
                                                    __builder4.AddAttribute(270, "ChildContent", (RenderFragment)((__builder5) =>
                                                    {
                                                        { /// ApexCharts.ApexPointSeries
                                                            __builder5.OpenComponent<ApexCharts.ApexPointSeries<ChartCelNarastajacoValue>>(271);
                                                            __builder5.AddComponentParameter(272, "Items", (IEnumerable<ChartCelNarastajacoValue>)mChartCellNarastajacoValues);
                                                            __builder5.AddComponentParameter(273, "Name", "Cel narastająco");
                                                            __builder5.AddComponentParameter(274, "SeriesType", ApexCharts.SeriesType.Area);
                                                            __builder5.AddComponentParameter(275, "XValue", new Func<ChartCelNarastajacoValue, object>(e => e.Opis));
                                                            __builder5.AddComponentParameter(276, "YValue", new Func<ChartCelNarastajacoValue, decimal?>(e => e.Value));
                                                            __builder5.AddComponentParameter(277, "YAggregate", new Func<IEnumerable<ChartCelNarastajacoValue>, decimal?>(e => e.Sum(c => c.Value)));
                                                            __builder5.AddComponentParameter(278, "PointColor", new Func<ChartCelNarastajacoValue, string>(e => GetColorChartCel(e.FDone)));
                                                            __builder5.CloseComponent();
                                                        }
                                                    }));
                                                    __builder4.AddComponentReferenceCapture(279, __value => {
                                                        mChartCelNarastajaco = (ApexCharts.ApexChart<ChartCelNarastajacoValue>)__value;
                                                    });
                                                    __builder4.CloseComponent();
                                                }
                                            }));
                                            __builder3.CloseComponent();
                                        }
                                    }));
                                    __builder2.CloseComponent();
                                }
                            }
                        }));
                        __builder.CloseComponent();
                    }
                }
                // The spinner is drawn outside the mIsVisible block, so it shows while LoadData
                // has hidden the body.
                if (mIsProgress)
                { /// MudBlazor.MudProgressCircular
                    __builder.OpenComponent<MudBlazor.MudProgressCircular>(280);
                    __builder.AddComponentParameter(281, "Color", Color.Default);
                    __builder.AddComponentParameter(282, "Indeterminate", mIsProgress);
                    __builder.CloseComponent();
                }
                __builder.CloseElement(); /// div
            }
        }

        /// <summary>
        /// Group id from the route; it prefixes every tree code as "g_" plus the id and selects the
        /// projection header in CpnInitialized.
        /// </summary>
        [Parameter] public long mId { get; set; }

        /// <summary>
        /// Node code from the route, such as a root code "g_5" or a branch code "g_5_a_7"; it is
        /// sent as Param1, parsed for a branch id in CpnInitialized and replaced by LoadTreeView.
        /// </summary>
        [Parameter] public string mCode { get; set; }

        /// <summary>
        /// Declared as a parameter but absent from the route template; FrmInitialized sets it, and
        /// GetFilterCode and LoadTreeView embed it in storage keys and URLs.
        /// </summary>
        [Parameter] public string mAppCode { get; set; }

        [Inject] public jalvibex.Client.FrameWork.gfBase _gfBase { get; set; } = default!;
        [Inject] public HttpClient _httpClient { get; set; }
        [Inject] NavigationManager _navigation { get; set; } = default!;
        [Inject] jalvibex.Extensions.JavaScriptInterop jsInterop { get; set; }

        /// <summary>
        /// Endpoint LoadData posts to; CpnInitialized enables the charts only when it equals the
        /// grid endpoint set in FrmInitialized.
        /// </summary>
        string mGridDataUri;
        bool mIsGridVirtualize = false;

        private bool visible;
        private void OpenDialog() => visible = true;

        private void Submit() => visible = false;

        /// <summary>
        /// Name of the node matching mCode, set by Menu; it is shown in the menu activator and,
        /// upper-cased after the header name, in the app bar.
        /// </summary>
        string mMenuLabel = "";
        /// <summary>
        /// Header loaded in CpnInitialized; NameF goes into the app bar text and DateYear into the
        /// month dialog.
        /// </summary>
        private ProjectionHeaderDto mProjectionHeader = new ProjectionHeaderDto();

        private bool mIsKontener = false;
        /// <summary>
        /// True from the moment myChart starts rebuilding until an animation end, an L3 render or
        /// an exception clears it; while it is set, further row clicks leave the charts unchanged.
        /// </summary>
        private bool mIsChartInAnimation = false;

        private DialogOptions dialogOptions = new() { FullWidth = true };
        private MudDataGrid<ProjectionDataCoreGetDto> dataGrid;

        private string GroupClassFunc(GroupDefinition<ProjectionDataCoreGetDto> item) {
            if (item.Grouping.Key?.ToString() == "MARŻA")
            {
                return "mud-theme-warning";
            }
            else if (item.Grouping.Key?.ToString() == "KOSZTY")
            {
                return "mud-theme-warning";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Initial value only; Logic overwrites it with the window height minus 370 or 140 pixels.
        /// </summary>
        string mDatagGridHeight = "700px";
        /// <summary>
        /// Options for the Kontener select, loaded by GetOptionsAsync in CpnInitialized.
        /// </summary>
        List<DataSourceTypeDto> mSelectDataSourceTypes = new List<DataSourceTypeDto>();

        /// <summary>
        /// Whether the chart area is rendered; Logic copies mShowChart into it and myChart toggles
        /// it around a refresh.
        /// </summary>
        bool mIsChart = true;
        /// <summary>
        /// Twelve month points built by getChartData for the bar chart.
        /// </summary>
        List<ChartMounthValue> mChartMounthValues = new List<ChartMounthValue>();
        string mCharTitle = "";
        /// <summary>
        /// Number format for Y-axis labels; the three chart builders set N2 for rows of type M that
        /// have a position number, otherwise N0.
        /// </summary>
        string mCharFormat = "N0";

        /// <summary>
        /// Three points, one per layer, built by getChartCelRocznyData from PY.
        /// </summary>
        List<ChartCelRocznyValue> mChartCelRocznyValues = new List<ChartCelRocznyValue>();
        string mCharCelRocznyTitle = "";

        /// <summary>
        /// Three points, one per layer, built by getChartCelNarastajacoData from PY12.
        /// </summary>
        List<ChartCelNarastajacoValue> mChartCellNarastajacoValues = new List<ChartCelNarastajacoValue>();
        string mCharCelNarastajacoTitle = "";

        /// <summary>
        /// Current grid rows; they are replaced only on an OK response and searched by MAIN_ID in
        /// getRowChart.
        /// </summary>
        private IEnumerable<ProjectionDataCoreGetDto> DataGridItems = new List<ProjectionDataCoreGetDto>();

        /// <summary>
        /// Rebuilt from scratch by FlattenFilters before each request.
        /// </summary>
        FilterDto mFilters = new FilterDto();
        bool mIsProgress = false;
        bool mIsVisible = false;
        bool mIsDarkMode = false;
        [Microsoft.AspNetCore.Components.Inject] IDialogService DialogService { get; set; } = default!;
        string mFilter_kontener = "";

        /// <summary>
        /// Runs start-up in a fixed order. Dark mode is read before Menu because Menu picks the
        /// selected-node class from it, and Menu runs before CpnInitialized because the app bar
        /// text uses the mMenuLabel it sets. LoadColumn must fill mDataGridColumns before the grid
        /// renders its columns. When mCode matches no node, Menu's fallback runs LoadTreeView,
        /// which calls CpnInitialized itself, so CpnInitialized then runs twice.
        /// </summary>
        protected override async Task FrmInitialized()
        {
            // This exact string is also what CpnInitialized compares against to turn the charts
            // on.
            mGridDataUri = "api/budget/projectiondatacorelist";
            mAppCode = "roczne";

            mIsDarkMode = _gfBase.isDarkMode;
            await Menu();
            await LoadColumn();
            await CpnInitialized();
            StateHasChanged();
        }

        /// <summary>
        /// Rebuilds the tree from the branch list. DeleteTreeItems clears it, a root node with code
        /// "g_" plus mId is added first, then one node per branch. Branch codes are "g_{mId}_" plus
        /// the lower-cased CODE; a branch with a non-empty PARENT goes under "g_{mId}_" plus the
        /// lower-cased PARENT, any other under the root. For mId 5, CODE "A_7" and PARENT "A" the
        /// node gets code "g_5_a_7" under "g_5_a".
        /// </summary>
        private async Task Menu()
        {
            bool myIsKey = false;
            // Branch list for the tree; the CODE, PARENT and NAME_F of each entry build one node.
            List<CompanyBranchGetDto> myMenu = await PostAsync<List<CompanyBranchGetDto>>("api/budget/companybranch");

            string myClass = "";
            string mySelectedClass = mIsDarkMode ? "custom-tree-view-selected-dark" : "custom-tree-view-selected-light";
            // Eight non-breaking spaces (char 160), appended to each branch label.
            string myS = "".PadLeft(8, (char)160);
            DeleteTreeItems();

            string myCode = "g_" + mId.ToString();
            // The comparison is exact and case-sensitive, so a route code must be lower case to
            // match a branch node.
            if (mCode == myCode)
            {
                myClass = mySelectedClass;
                mMenuLabel = "Grupa kapitałowa";
                myIsKey = true;
            }
            // The root label is fixed text; it becomes mMenuLabel when the route points at the
            // root.
            FrmAddTreeItem("", myCode, "Grupa kapitałowa", "", true, myClass);

            string myParentCode;
            foreach (var myPos in myMenu)
            {
                myClass = "";
                myParentCode = "g_" + mId.ToString();
                if (myPos.PARENT.ToLower() != "") { myParentCode += "_" + myPos.PARENT.ToLower(); }
                myCode = "g_" + mId.ToString() + "_" + myPos.CODE.ToLower();
                // A matching branch gets the selected class and supplies mMenuLabel; if several
                // entries match, the last one sets the label.
                if (mCode == myCode)
                {
                    myClass = mySelectedClass;
                    mMenuLabel = myPos.NAME_F;
                    myIsKey = true;
                }
                FrmAddTreeItem(myParentCode, myCode, myPos.NAME_F + myS, "", true, myClass);
            }
            // If the route code matches no tree node, the page falls back to the group root. That
            // reloads the data and navigates to the root route before Menu returns.
            if (!myIsKey) { await LoadTreeView("g_" + mId.ToString()); }
        }

        #region Column
        /// <summary>
        /// Declares the grid columns in display order. The first argument is the DTO property name
        /// that GetValue and mCellClassFunc read by reflection. Columns without a field (dividers,
        /// icons and the trailing empty column) are told apart by the fifth argument, which
        /// UkryjKolume, mCellStyleFunc and GetIcon compare against. Renaming a field or code here
        /// needs the same change in those methods.
        /// </summary>
        private async Task LoadColumn()
        {
            FrmAddGridColumn("DATA_SOURCE_TYPE_NAME", "Kontener / element budżetowy", enumFieldStyle.eText);
            FrmAddGridColumn("DATA_SOURCE_TYPE_NAME_DONE", "Warstwa", enumFieldStyle.eText);

            // Divider columns separate the name block, the PY block, the quarter block and the
            // month block; mCellClassFunc colours them by row type.
            FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn, false, "DIVIDER_1");

            FrmAddGridColumn("PY", "Cel roczny", enumFieldStyle.eNumber);
            // Icon column placed before its ratio column; GetIcon uses the code PY4_ICON to decide
            // whether a thumb is drawn.
            FrmAddGridColumn("", "", enumFieldStyle.eIcon, false, "PY4_ICON");
            // The title is eight non-breaking spaces, giving a header with no visible text.
            FrmAddGridColumn("PY4", "\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0", enumFieldStyle.eNumber4);
            FrmAddGridColumn("PY12", "Cel narastająco", enumFieldStyle.eNumber);
            FrmAddGridColumn("", "", enumFieldStyle.eIcon, false, "PY12NP_ICON");
            // PY4 and PY12NP use eNumber4, so GetValue formats them as percentages and skips its
            // eNumber branch for them.
            FrmAddGridColumn("PY12NP", "", enumFieldStyle.eNumber4);
            FrmAddGridColumn("PY12N", "Narastająco średnia", enumFieldStyle.eNumber);

            FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn, false, "DIVIDER_2");

            FrmAddGridColumn("PQ1", "Kwartał 1", enumFieldStyle.eNumber);
            FrmAddGridColumn("PQ2", "Kwartał 2", enumFieldStyle.eNumber);
            FrmAddGridColumn("PQ3", "Kwartał 3", enumFieldStyle.eNumber);
            FrmAddGridColumn("PQ4", "Kwartał 4", enumFieldStyle.eNumber);

            FrmAddGridColumn("", "", enumFieldStyle.eDividerColumn, false, "DIVIDER_3");

            FrmAddGridColumn("PM1", "Sty", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM2", "Lut", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM3", "Mar", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM4", "Kwi", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM5", "Maj", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM6", "Cze", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM7", "Lip", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM8", "Sie", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM9", "Wrz", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM10", "Paź", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM11", "Lis", enumFieldStyle.eNumber);
            FrmAddGridColumn("PM12", "Gru", enumFieldStyle.eNumber);
            // Trailing column without a field, kept visible in every view; mCellStyleFunc only
            // gives it a 1px minimum width.
            FrmAddGridColumn("", "", enumFieldStyle.eEmptyColumn, false, "EMPTY");
        }

        #endregion

        /// <summary>
        /// Prepares everything that depends on the route code, in this order: window height, branch
        /// id, header and app bar text, saved filters, Kontener options, grid data and chart
        /// options. Filters must be restored before LoadData because FlattenFilters reads them. It
        /// is called from FrmInitialized and again from LoadTreeView after each node change.
        /// </summary>
        private async Task CpnInitialized()
        {
            try
            {
                // The window height feeds Logic; if the call throws, mHeight keeps its previous
                // value, which is 0 on the first load.
                mHeight = await jsInterop.GetWindowHeight();
            }
            catch (Exception ex)
            {
            }

            // The branch id is cleared on every call. It is set only when the code has more than
            // five underscore-separated parts and the fifth is "b". For "g_5_w_1_b_42" the parts
            // are g, 5, w, 1, b, 42, giving branch 42; a non-numeric sixth part makes
            // Convert.ToInt32 throw. Without a branch id, double clicks on month cells open no
            // dialog.
            mBranchId = null;
            string[] myCode = (mCode.ToString() ?? "").Split('_');
            if (myCode.Length > 1)
            {   //g_19312_w_858_606

                if (myCode.Length > 5)
                {   //g_19312_w_858_a_07_606
                    if (myCode[4] == "b")
                    { mBranchId = Convert.ToInt32(myCode[5]); }
                }
            }


            string myUrl = "api/projection/getprojectionheader/" + mId.ToString();
            // Header request by group id; a null response or a failure yields an empty header.
            mProjectionHeader = await GetProjectionHeader(myUrl);

            // Uses mMenuLabel, so Menu must have run first; a header without NameF gives " - "
            // followed by the label.
            string myStr = mProjectionHeader.NameF + " - " + mMenuLabel;
            _AppDataService.SetAppBarText(myStr.ToUpper());

            // Each filter falls back to a default when nothing is stored: L1, Q0, W1, G1, "0", and
            // the chart shown. The keys are the same strings the toolbar passes to
            // OnSelectedValuesChanged.
            mFilter_selectWarstwy = await _gfBase.LSGet("Filter_selectWarstwy", "L1");
            mFilter_selectKwartaly = await _gfBase.LSGet("Filter_selectKwartaly", "Q0");
            mFilter_selectWidok = await _gfBase.LSGet("Filter_selectWidok", "W1");
            mFilter_selectGrupowanie = await _gfBase.LSGet("Filter_selectGrupowanie", "G1");
            mFilter_selectKontener = await _gfBase.LSGet("Filter_selectKontener", "0");
            // Only the exact text "true" turns the chart on; OnClickShowHideChart stores "true" or
            // "false".
            mShowChart = (await _gfBase.LSGet("Filter_onClickShowHideChart", "true") == "true")? true:false;

            mSelectDataSourceTypes = await GetOptionsAsync("api/budget/getdatasourcetype");
            // LoadData runs after the filters are restored, so the request carries them.
            await LoadData(mGridDataUri);

            // Charts are enabled only for the grid endpoint. SetChartOptions then builds options
            // with the dark mode read just above, so a theme change reaches the charts only on the
            // next CpnInitialized.
            mIsChart = false;

            mIsDarkMode = _gfBase.isDarkMode;
            if (mGridDataUri == "api/budget/projectiondatacorelist")
            {
                mIsChart = true;
                SetChartOptions();
            }

            // Logic contains no await, so it finishes before StateHasChanged even though its task
            // is not awaited; it replaces mIsChart with mShowChart.
            Logic();
            StateHasChanged();
        }

        /// <summary>
        /// Leaves 370 pixels below the grid for the chart area when charts are shown and 140 when
        /// not. With a window height of 900, the grid gets "530px" with the chart and "760px"
        /// without it.
        /// </summary>
        private async Task Logic()
        {
            int myH = 370;

            mIsChart = mShowChart;
            if (mIsChart) { myH = 370; }
            else { myH = 140; }

            mDatagGridHeight = (mHeight - myH).ToString() + "px";
        }

        /// <summary>
        /// Returns an empty ProjectionHeaderDto when the response is null or the request throws,
        /// logging the message to the console, so callers always receive an object.
        /// </summary>
        private async Task<ProjectionHeaderDto> GetProjectionHeader(string pApiUrl)
        {
            try
            {
                ProjectionHeaderDto myRes = await _httpClient.GetFromJsonAsync<ProjectionHeaderDto>(pApiUrl);
                return myRes ?? new ProjectionHeaderDto();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Błąd podczas pobierania danych z API: " + ex.Message);
                return new ProjectionHeaderDto();
            }
        }
  
        /// <summary>
        /// Hides the page body, then, for a non-empty URI, shows the spinner, rebuilds mFilters and
        /// posts them. An OK response replaces DataGridItems, Unauthorized navigates to "/login",
        /// and any other status keeps the old rows. The body is shown again after every response
        /// that did not throw; an exception is logged through _gfBase.LogAdd and leaves the body
        /// hidden. An empty URI returns without a request and with the body hidden.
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
                    // The body is the whole FilterDto as JSON, so the server receives Param1 to
                    // Param5 as FlattenFilters set them.
                    HttpResponseMessage response = await _httpClient.PostAsJsonAsync(pRequestUri, mFilters);
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        // The new list replaces the previous rows as a whole; the grid shows it on
                        // the next render.
                        DataGridItems = await response.Content.ReadFromJsonAsync<List<ProjectionDataCoreGetDto>>();
                    }
                    else if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        // After the redirect, mIsVisible is still set true below, since no
                        // exception was thrown.
                        _navigation.NavigateTo("/login");
                    }

                    mIsVisible = true;
                }
                catch (System.Exception myX)
                {
                    _gfBase.LogAdd(myX, "LoadData: " + pRequestUri);
                }
                // The spinner is turned off on every path, including after a caught exception.
                mIsProgress = false;
            }
        }

        /// <summary>
        /// Builds a fresh FilterDto and sets Param1 to Param5 by property name through reflection.
        /// The counter is incremented before each step, so the order of the steps fixes the
        /// mapping: route code, grouping as "True" or "False", Kontener id, view code, layer code.
        /// The quarter filter and the chart toggle are not sent. A missing ParamN property makes
        /// GetProperty return null and SetValue throw, which LoadData catches.
        /// </summary>
        private void FlattenFilters()
        {
            mFilters = new FilterDto();
            string x;

            int inext = 0;
            inext++;
            x = "Param" + inext.ToString();
            mFilters.GetType().GetProperty(x).SetValue(mFilters, mCode);

            inext++;
            x = "Param" + inext.ToString();
            // bool.ToString yields "True" or "False" with a capital first letter.
            mFilters.GetType().GetProperty(x).SetValue(mFilters, (mFilter_selectGrupowanie == "G1").ToString());

            inext++;
            x = "Param" + inext.ToString();
            mFilters.GetType().GetProperty(x).SetValue(mFilters, mFilter_selectKontener);

            inext++;
            x = "Param" + inext.ToString();
            mFilters.GetType().GetProperty(x).SetValue(mFilters, mFilter_selectWidok);

            inext++;
            x = "Param" + inext.ToString();
            mFilters.GetType().GetProperty(x).SetValue(mFilters, mFilter_selectWarstwy);
        }

        /// <summary>
        /// Returns true to hide a column. It starts from hidden, W1 and W5 show every column, then
        /// the quarter filter hides the nine months outside the chosen quarter. For W2 to W4 only
        /// the name, layer, PY, icon, first two divider and empty columns are switched back on.
        /// With W3 the PQ columns stay hidden; with W1 and Q2 every column shows except PM1 to PM3
        /// and PM7 to PM12.
        /// </summary>
        private bool UkryjKolume(jalvibex.Client.FrameWork.Component.DataGridColumn pColumn)
        {
            bool myBool = true;
            if (mFilter_selectWidok == "W1" || mFilter_selectWidok == "W5")
            {
                myBool = false;
            }
            // Q1 keeps PM1 to PM3, Q2 PM4 to PM6, Q3 PM7 to PM9 and Q4 PM10 to PM12; Q0 matches no
            // branch and hides no month, and the PQ columns are never touched by the quarter
            // rules.
            if (mFilter_selectKwartaly == "Q1")
            {
                if (pColumn.Field == "PM4" || pColumn.Field == "PM5" || pColumn.Field == "PM6" ||
                    pColumn.Field == "PM7" || pColumn.Field == "PM8" || pColumn.Field == "PM9" ||
                    pColumn.Field == "PM10" || pColumn.Field == "PM11" || pColumn.Field == "PM12")
                {
                    myBool = true;
                }
            }
            if (mFilter_selectKwartaly == "Q2")
            {
                if (pColumn.Field == "PM1" || pColumn.Field == "PM2" || pColumn.Field == "PM3" ||
                    pColumn.Field == "PM7" || pColumn.Field == "PM8" || pColumn.Field == "PM9" ||
                    pColumn.Field == "PM10" || pColumn.Field == "PM11" || pColumn.Field == "PM12")
                {
                    myBool = true;
                }
            }
            if (mFilter_selectKwartaly == "Q3")
            {
                if (pColumn.Field == "PM1" || pColumn.Field == "PM2" || pColumn.Field == "PM3" ||
                    pColumn.Field == "PM4" || pColumn.Field == "PM5" || pColumn.Field == "PM6" ||
                    pColumn.Field == "PM10" || pColumn.Field == "PM11" || pColumn.Field == "PM12")
                {
                    myBool = true;
                }
            }
            if (mFilter_selectKwartaly == "Q4")
            {
                if (pColumn.Field == "PM1" || pColumn.Field == "PM2" || pColumn.Field == "PM3" ||
                    pColumn.Field == "PM4" || pColumn.Field == "PM5" || pColumn.Field == "PM6" ||
                    pColumn.Field == "PM7" || pColumn.Field == "PM8" || pColumn.Field == "PM9")
                {
                    myBool = true;
                }
            }
            // For W2 to W4 the visible set does not depend on the quarter: DIVIDER_3, the PQ
            // columns and the month columns stay hidden, because this block only switches columns
            // on.
            if (mFilter_selectWidok == "W2" || mFilter_selectWidok == "W3" || mFilter_selectWidok == "W4")
            {
                if (
                    pColumn.Code == "PY4_ICON" || pColumn.Code == "PY12NP_ICON"
                    || pColumn.Field == "DATA_SOURCE_TYPE_NAME" ||
                     pColumn.Field == "DATA_SOURCE_TYPE_NAME_DONE" ||
                    pColumn.Field == "PY" || pColumn.Field == "PY4" || pColumn.Field == "PY12" || pColumn.Field == "PY12NP" || pColumn.Field == "PY12N")
                {
                    myBool = false;
                }
                if (pColumn.Field == "K")
                { myBool = false; }
                if (pColumn.Code == "DIVIDER_1") { myBool = false; }
                if (pColumn.Code == "DIVIDER_2") { myBool = false; }
                if (pColumn.Code == "EMPTY") { myBool = false; }
            }
            return myBool;
        }

        ///<summary>
        /// StickyLeft
        /// </summary>
        private bool mStickyLeft(string pField)
        {
            // Pins the name and layer columns to the left while the grid scrolls sideways;
            // mCellStyleFunc gives them fixed widths of 217 and 70 pixels.
            bool myBool = false;
            
            if (pField == "DATA_SOURCE_TYPE_NAME") { myBool = true; }
            if (pField == "DATA_SOURCE_TYPE_NAME_DONE") { myBool = true; }
            return myBool;
        }

        /// <summary>
        /// Divider headers get zero padding so the 5px divider stays narrow; every other header is
        /// centred at 12px.
        /// </summary>
        private string mHeaderStyle(string pField, jalvibex.Client.FrameWork.enumFieldStyle pFieldStyle)
        {
            string myCellStyle = "";
            if (pFieldStyle == jalvibex.Client.FrameWork.enumFieldStyle.eDividerColumn)
            { myCellStyle += " padding: 0px 0px 0px 0px; padding-inline-start: 0px; padding-inline-end: 0px;"; }
            else
            { myCellStyle += "text-align: center !important; font-size: 12px;"; }

            return myCellStyle;
        }

        private string mRowClass(ProjectionDataCoreGetDto x, int pRow)
        {
            string myCellClass = "";
            return myCellClass;
        }
 
        /// <summary>
        /// Builds a space-separated class list whose names end in "-dark" or "-light" by
        /// mIsDarkMode. Name cells of rows without DATA_SOURCE_TYPE_POS_NR get a begin class for
        /// the row's DATA_SOURCE_TYPE, separator rows get the separator class, and divider cells
        /// get a class per row type. Every cell ends with a class for its column style. For a
        /// dark-mode divider cell of a KPI row the result is "
        /// custom-dataGrid-cell-type-divider-KPI-dark
        /// custom-dataGrid-cell-field-style-eDividerColumn-dark".
        /// </summary>
        private string mCellClassFunc(ProjectionDataCoreGetDto x, string pField, jalvibex.Client.FrameWork.enumFieldStyle pFieldStyle, int? pWidth, string pCode)
        {
            string myCellClass = "";
            string mySpan = "";
            if (mIsDarkMode) { mySpan = "-dark"; } else { mySpan = "-light"; }

            if (pFieldStyle == enumFieldStyle.eText)
            {
                if (pField == "DATA_SOURCE_TYPE_NAME" || pField == "DATA_SOURCE_TYPE_NAME_DONE")
                {
                    if (x.GetType().GetProperty("DATA_SOURCE_TYPE_POS_NR").GetValue(x, null) == null)
                    {
                        string mY = x.GetType().GetProperty("DATA_SOURCE_TYPE").GetValue(x, null).ToString();
                        myCellClass += " custom-dataGrid-cell-type-begin-" + mY + mySpan;
                    }

                }
            }

            // F_SEPARATOR is read by reflection and converted; any non-zero value marks the row as
            // a separator.
            int myF_SEPARATOR = Convert.ToInt32(x.GetType().GetProperty("F_SEPARATOR").GetValue(x, null));

            if (myF_SEPARATOR != 0)
            {
                myCellClass += " custom-dataGrid-cell-type-divider-separator" + mySpan;
            }


            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                string myType = x.GetType().GetProperty("DATA_SOURCE_TYPE").GetValue(x, null).ToString();
                // The seven listed types each get their own divider class; any other type,
                // including an empty one, gets the separator class.
                switch (myType)
                {
                    case "P":
                    case "K":
                    case "KP":
                    case "M":
                    case "W":
                    case "KPI":
                    case "DOD":
                        myCellClass += " custom-dataGrid-cell-type-divider-" + myType + mySpan;
                        break;
                    default:
                        myCellClass += " custom-dataGrid-cell-type-divider-separator" + mySpan;
                        break;
                }
            }
            myCellClass += " custom-dataGrid-cell-field-style-" + pFieldStyle.ToString() + mySpan;
            return myCellClass;
        }

        /// <summary>
        /// Builds an inline style string per cell; later declarations override earlier ones in CSS,
        /// so the width rules at the end win over the general ones. A separator row uses
        /// F_SEPARATOR as its line height, with 1px text and no padding. With F_SEPARATOR 3 the
        /// cell gets "font-size:1px; line-height:3px;" and zero padding, drawing a 3px band.
        /// </summary>
        private string mCellStyleFunc(ProjectionDataCoreGetDto x, string pField, jalvibex.Client.FrameWork.enumFieldStyle pFieldStyle, int? pWidth, string pCode)
        {
            string myCellStyle = "";
            string mySpan = "";
            if (pFieldStyle != enumFieldStyle.eDividerColumn)
            { myCellStyle += " font-size: 12px;"; }

            // Numeric styles, including the percentage style eNumber4, are right-aligned.
            if (pFieldStyle == enumFieldStyle.eNumber || pFieldStyle == enumFieldStyle.eNumber2 || pFieldStyle == enumFieldStyle.eNumber4)
            { myCellStyle += " text-align: right;"; }
            myCellStyle += " border-bottom: 0px;";

            ///F_SEPARATOR borderBottom


            int myF_SEPARATOR = Convert.ToInt32(x.GetType().GetProperty("F_SEPARATOR").GetValue(x, null));

            if (myF_SEPARATOR != 0)
            {
                myCellStyle += " font-size:1px; line-height:" + myF_SEPARATOR.ToString() + "px;";
                myCellStyle += " padding: 0px 0px 0px 0px;";
            }


            // The check looks for "padding:" with a colon, so only the zero padding added for
            // separator rows suppresses the 1px top and bottom padding.
            if (myCellStyle.Contains("padding:") == false)
            {
                myCellStyle += " padding-top: 1px;";
                myCellStyle += " padding-bottom: 1px;";
            }

            // Divider cells are forced to 5px with 1px text; the zero padding added here comes
            // after, and so overrides, the 1px top and bottom padding added just above.
            if (pFieldStyle == enumFieldStyle.eDividerColumn)
            {
                myCellStyle += " font-size:1px;";
                myCellStyle += " padding: 0px 0px 0px 0px;";
                myCellStyle += " width: 5px;";
                myCellStyle += " min-width: 5px; max-width: 5px; ";
            }
            
            // PY, PY12, PY12N, month and quarter cells share a 100px width clamped between 70 and
            // 120 pixels, while the icon and ratio columns below get fixed 20 and 60 pixels.
            if (pField == "PY")
            {
                myCellStyle += " width: 100px;";
                myCellStyle += " min-width: 70px; max-width: 120px; ";
            }
            if (pCode == "PY4_ICON" || pCode == "PY12NP_ICON")
            {
                myCellStyle += " width: 20px;";
                myCellStyle += " min-width: 20px; max-width: 20px; ";
            }
            if (pField == "PY4" || pField == "PY12NP")
            {
                myCellStyle += " width: 60px;";
                myCellStyle += " min-width: 60px; max-width: 60px; ";
            }
            if (pField == "PY12")
            {
                myCellStyle += " width: 100px;";
                myCellStyle += " min-width: 70px; max-width: 120px; ";
            }
            if (pField == "PY12N")
            {
                myCellStyle += " width: 100px;";
                myCellStyle += " min-width: 70px; max-width: 120px; ";
            }

            // IndexOf matches "PM" anywhere in the field name, so any field containing those
            // letters receives this width.
            if (pField.IndexOf("PM") > -1)
            {
                myCellStyle += " width: 100px;";
                myCellStyle += " min-width: 70px; max-width: 120px; ";
            }
            if (pField.IndexOf("PQ") > -1)
            {
                myCellStyle += " width: 100px;";
                myCellStyle += " min-width: 70px; max-width: 120px; ";
            }
            
            if (pField == "DATA_SOURCE_TYPE_NAME")
            {
                myCellStyle += " width: 217px; ";
                myCellStyle += " min-width: 217px; max-width: 217px; ";
            }
            if (pField == "DATA_SOURCE_TYPE_NAME_DONE")
            {
                myCellStyle += " width: 70px; ";
                myCellStyle += " min-width: 70px; max-width: 70px; ";
            }
            if (pField.IndexOf("DIVIDER_") > -1)
            {
                myCellStyle += " width: 5px;";
                myCellStyle += " min-width: 5px; max-width: 5px; ";
            }
            // The trailing empty column gets only a minimum width.
            if (pCode == "EMPTY")
            {
                myCellStyle += " min-width: 1px; ";
            }
            return myCellStyle;
        }
        /// <summary>
        /// For the two icon columns, returns "G" for a thumb up, "R" for a thumb down, or an empty
        /// string for no icon. Icons appear for rows with F_DONE 2 and, under layer L3, for rows
        /// with F_DONE 1 that have the ratio value. The verdict depends on the row type, with K
        /// rows and KPI rows whose F_KORP is false judged in reverse. A final rule removes icons
        /// from some KPI and DOD rows.
        /// </summary>
        private string GetIcon(ProjectionDataCoreGetDto x, string pCode, jalvibex.Client.FrameWork.enumFieldStyle pFieldStyle)
        {
            string myBool = "";
            if (pCode == "PY4_ICON")
            {
                // A PY4 below 1, or null, gives no icon at all; only values of 1 or more reach the
                // type switch.
                if (x.F_DONE == 2 || (mFilter_selectWarstwy == "L3" && x.F_DONE == 1 && x.PY4 != null))
                {
                    // Once PY4 is at least 1, P, M and W rows and KPI rows with F_KORP null or
                    // true get a thumb up, while K, DOD and any other type get a thumb down. A K
                    // row with PY4 1.1 gives "R".
                    if (x.PY4 >= 1)
                    {
                        switch (x.DATA_SOURCE_TYPE)
                        {
                            case "P": myBool = "G"; break;
                            case "K": myBool = "R"; break;
                            case "M": myBool = "G"; break;
                            case "W": myBool = "G"; break;
                            case "KPI":
                                if (x.DATA_SOURCE_TYPE_POS_F_KORP == null) { myBool = "G"; }
                                else if (x.DATA_SOURCE_TYPE_POS_F_KORP == false) { myBool = "R"; }
                                else if (x.DATA_SOURCE_TYPE_POS_F_KORP == true) { myBool = "G"; }
                                break;
                            case "DOD": myBool = "R"; break;
                            default: myBool = "R"; break;
                        }
                    }
                }
            }

            if (pCode == "PY12NP_ICON")
            {
                // Unlike the PY4 rule, every row that passes this check gets a verdict, whatever
                // the value.
                if ((x.F_DONE == 2 && x.PY12NP != null) || (mFilter_selectWarstwy == "L3" && x.F_DONE == 1 && x.PY12NP != null))
                {
                    switch (x.DATA_SOURCE_TYPE)
                    {
                        case "P":
                            // A leading minus sign in the text form marks a negative ratio. For P
                            // rows, a negative value or one below 1 gives "R" and 1 or more gives
                            // "G": PY12NP 1.05 gives "G", while 0.95 and -0.2 give "R".
                            if (x.PY12NP.ToString().Substring(0, 1) == "-") { myBool = "R"; }
                            else
                            {
                                if (x.PY12NP >= 1) { myBool = "G"; }
                                else { myBool = "R"; }
                            }
                            break;
                        case "K":
                            // K rows invert the rule: negative or below 1 gives "G" and 1 or more
                            // gives "R", so 0.95 gives "G".
                            if (x.PY12NP.ToString().Substring(0, 1) == "-") { myBool = "G"; }
                            else
                            {
                                if (x.PY12NP >= 1) { myBool = "R"; }
                                else { myBool = "G"; }
                            }
                            break;
                        case "M":
                        case "W":
                            if (x.PY12NP.ToString().Substring(0, 1) == "-") { myBool = "R"; }
                            else
                            {
                                if (x.PY12NP >= 1) { myBool = "G"; }
                                else { myBool = "R"; }
                            }
                            break;
                        // KPI rows follow the P rule when F_KORP is null or true and the K rule
                        // when it is false.
                        case "KPI":
                            if (x.DATA_SOURCE_TYPE_POS_F_KORP == null)
                            {
                                if (x.PY12NP.ToString().Substring(0, 1) == "-") { myBool = "R"; }
                                else
                                {
                                    if (x.PY12NP >= 1) { myBool = "G"; }
                                    else { myBool = "R"; }
                                }
                            }
                            else if (x.DATA_SOURCE_TYPE_POS_F_KORP == false)
                            {
                                if (x.PY12NP.ToString().Substring(0, 1) == "-") { myBool = "G"; }
                                else
                                {
                                    if (x.PY12NP >= 1) { myBool = "R"; }
                                    else { myBool = "G"; }
                                }
                            }
                            else if (x.DATA_SOURCE_TYPE_POS_F_KORP == true)
                            {
                                if (x.PY12NP.ToString().Substring(0, 1) == "-") { myBool = "R"; }
                                else
                                {
                                    if (x.PY12NP >= 1) { myBool = "G"; }
                                    else { myBool = "R"; }
                                }
                            }
                            break;
                        // DOD and unknown types get "R" here, though the rule below can still
                        // clear DOD rows.
                        case "DOD": myBool = "R"; break;
                        default: myBool = "R"; break;
                    }
                }
            }

            // Applied last, so it overrides both branches above: KPI rows whose F_KPI_SUM is not
            // true (null included) and all DOD rows lose their icon when DATA_SOURCE_TYPE_POS_NR
            // is null.
            if ((pCode == "PY4_ICON" || pCode == "PY12NP_ICON") && ((x.DATA_SOURCE_TYPE == "KPI" && x.DATA_SOURCE_TYPE_F_KPI_SUM != true) || x.DATA_SOURCE_TYPE == "DOD"))
            {
                if (x.DATA_SOURCE_TYPE_POS_NR == null) { myBool = ""; }
            }
            return myBool;
        }

        private string GetValue(ProjectionDataCoreGetDto x, string pField, jalvibex.Client.FrameWork.enumFieldStyle pFieldStyle)
        {
            string myBool = "";
            try
            {
                if (pFieldStyle != enumFieldStyle.eDividerColumn)
                {
                    if (pField == "PY4")
                    {
                        // PY4 is blank for rows with F_DONE 1 and for separator rows; under L3,
                        // rows with F_DONE 1 show it after all.
                        if ((x.F_DONE == 1) || (x.F_SEPARATOR != 0))
                        {
                            myBool = "";
                            if (mFilter_selectWarstwy == "L3" && x.F_DONE == 1)
                            {
                                // The ratio is rounded to four decimals, parsed back and
                                // multiplied by 100 with two decimals: 1.234567 becomes "1.2346",
                                // then 123.46, shown as "123.46%".
                                myBool = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x, null)).ToString("N4");
                                myBool = (Convert.ToDouble(Convert.ToDouble(myBool) * 100)).ToString("N2") + "%";
                            }
                        }
                        else
                        {
                            myBool = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x, null)).ToString("N4");
                            myBool = (Convert.ToDouble(Convert.ToDouble(myBool) * 100)).ToString("N2") + "%";
                        }
                    }
                    if (pField == "PY12NP")
                    {
                        // PY12NP is blank for rows with F_DONE 1 and for a null ratio; under L3, a
                        // row with F_DONE 1 and a value shows it.
                        if (x.F_DONE == 1 || x.PY12NP == null)
                        {
                            myBool = "";
                            if (mFilter_selectWarstwy == "L3" && x.F_DONE == 1 && x.PY12NP != null)
                            {
                                myBool = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x, null)).ToString("N4");
                                myBool = (Convert.ToDouble(Convert.ToDouble(myBool) * 100)).ToString("N2") + "%";
                            }
                        }
                        else
                        {
                            myBool = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x, null)).ToString("N4");
                            myBool = (Convert.ToDouble(Convert.ToDouble(myBool) * 100)).ToString("N2") + "%";
                        }
                    }

                    // Plain numbers are whole numbers with group separators, except in the row
                    // named exactly "MARŻA ZE SPRZEDAŻY [%]", which gets two decimals; the
                    // eNumber4 ratio columns are not touched here.
                    if (pFieldStyle == enumFieldStyle.eNumber)
                    {
                        if (x.GetType().GetProperty("DATA_SOURCE_TYPE_NAME").GetValue(x, null).ToString() == "MARŻA ZE SPRZEDAŻY [%]")
                        {
                            myBool = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x, null)).ToString("N2");
                        }
                        else
                        {
                            myBool = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x, null)).ToString("N0");
                        }
                    }
                    if (pFieldStyle == enumFieldStyle.eNumber2)
                    { myBool = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x, null)).ToString("N2"); }
                    // Text columns use ToString of the property value, so a null value ends in the
                    // "Errr" text.
                    if (pFieldStyle == enumFieldStyle.eText)
                    { myBool = x.GetType().GetProperty(pField).GetValue(x, null).ToString(); }
                    if (pField.IndexOf("PQ") > -1 || pField.IndexOf("PM") > -1
                    || pField == "PY" || pField == "PY12" || pField == "PY12N" || pField =="PY12NP" || pField == "PY4")
                    {
                        // Rows flagged with F_PROCENT that have a position number show two
                        // decimals and a percent sign in the PY, quarter and month columns; the
                        // two ratio columns keep their own format.
                        if (x.DATA_SOURCE_TYPE_POS_F_PROCENT == true 
                        && pField != "PY12NP"  && pField != "PY4")
                        {
                            if (x.DATA_SOURCE_TYPE_POS_NR != null)
                            {
                                myBool = Convert.ToDouble(x.GetType().GetProperty(pField).GetValue(x, null)).ToString("N2") + "%";
                            }
                        }
                        // KPI rows not marked for summing, and DOD rows, show blank numeric cells
                        // when they have no position number, the same condition GetIcon uses to
                        // drop icons.
                        if ((x.DATA_SOURCE_TYPE == "KPI" && x.DATA_SOURCE_TYPE_F_KPI_SUM != true) || x.DATA_SOURCE_TYPE == "DOD")
                        {
                            if (x.DATA_SOURCE_TYPE_POS_NR == null) { myBool = ""; }
                        }
                    }
                }
            }
            catch (Exception)
            {
                myBool = "Errr";
            }
            return myBool;
        }

        /// <summary>
        /// Fetches the name for a type id; when it differs from the row's own name, the result is
        /// "fetched name - row name", otherwise just the name. A null response counts as an empty
        /// name, giving " - " followed by the row name.
        /// </summary>
        private async Task<string> getKontenerName(long pDataSourceTypeId,string pDataSourceTypeName)
        {
            string myUrl = "api/budget/GetDataSourceTypeName/" + pDataSourceTypeId.ToString();
            string myKontener = await GetStringFromJsonAsync(myUrl)??"";            
            if (myKontener != pDataSourceTypeName)
            { myKontener = myKontener + " - " + pDataSourceTypeName; }
            return myKontener;
        }

        /// <summary>
        /// Rounds a chart value, or returns null to leave it out, depending on the layer filter: L1
        /// keeps every layer, L2 keeps FDone 1 and 2, and L3 keeps only FDone 1. Under L2 the
        /// layer-0 value is null, so its bar stays empty, while a layer-1 value is rounded to
        /// pDecimals places.
        /// </summary>
        private decimal? MathRound(int pFdone, decimal pValue, int pDecimals)
        {
            if (mFilter_selectWarstwy == "L1") { return Math.Round(pValue, pDecimals); }
            else if (mFilter_selectWarstwy == "L2")
            {
                if (pFdone == 1 || pFdone == 2) { return Math.Round(pValue, pDecimals); }
            }
            else if (mFilter_selectWarstwy == "L3")
            {
                if (pFdone == 1) { return Math.Round(pValue, pDecimals); }
            }
            return null;
        }

        /// <summary>
        /// Finds the row of layer pFDone that belongs to the clicked row, expecting the layer rows
        /// of one position to have MAIN_IDs 2 apart: layer 0 at the base id, layer 1 at base + 2
        /// and layer 2 at base + 4. Under L1, a clicked F_DONE 2 row with MAIN_ID 108 gives base
        /// 104 and rows 104, 106 and 108. Layers the filter excludes stay as new empty DTOs. First
        /// throws when no row has the expected id, and myChart catches that.
        /// </summary>
        private ProjectionDataCoreGetDto getRowChart(int pFDone, ProjectionDataCoreGetDto pRow)
        {
            ProjectionDataCoreGetDto row0 = new ProjectionDataCoreGetDto();
            ProjectionDataCoreGetDto row1 = new ProjectionDataCoreGetDto();
            ProjectionDataCoreGetDto row2 = new ProjectionDataCoreGetDto();

            long myId = pRow.MAIN_ID;

            if (mFilter_selectWarstwy == "L1")
            {
                if (pRow.F_DONE != 0)
                {
                    if (pRow.F_DONE == 1) { myId = myId - 2; }
                    if (pRow.F_DONE == 2) { myId = myId - 4; }
                }
                row0 = DataGridItems.ToList().Where(item => item.MAIN_ID == myId).First();
                row1 = DataGridItems.ToList().Where(item => item.MAIN_ID == myId + 2).First();
                row2 = DataGridItems.ToList().Where(item => item.MAIN_ID == myId + 4).First();
            }
            else if (mFilter_selectWarstwy == "L2")
            {
                // Under L2 there is no layer-0 row: an F_DONE 2 row steps back 2 to reach its
                // layer-1 row, and row0 stays empty, which MathRound turns into null anyway.
                if (pRow.F_DONE == 2) { myId = myId - 2; }

                row1 = DataGridItems.ToList().Where(item => item.MAIN_ID == myId).First();
                row2 = DataGridItems.ToList().Where(item => item.MAIN_ID == myId + 2).First();
            }
            else if (mFilter_selectWarstwy == "L3")
            {
                // Under L3 only the clicked row is used, as layer 1; row0 and row2 stay empty and
                // MathRound drops their values.
                row1 = DataGridItems.ToList().Where(item => item.MAIN_ID == myId).First();
            }
            if(pFDone == 0) { return row0; }
            else if (pFDone == 1) { return row1; }
            else return row2;
        }
        #region chart
        /// <summary>
        /// Builds the twelve month points, Value1 to Value3 for layers 0 to 2, each from the row
        /// getRowChart returns and filtered by MathRound. The title comes from the layer-1 row
        /// through getKontenerName. Rows of type M with a position number use two decimals and
        /// format N2; everything else is rounded to whole numbers.
        /// </summary>
        private async Task<List<ChartMounthValue>> getChartData(ProjectionDataCoreGetDto pRow)
        {

            ProjectionDataCoreGetDto myRow0 = getRowChart(0, pRow);
            ProjectionDataCoreGetDto myRow1 = getRowChart(1, pRow);
            ProjectionDataCoreGetDto myRow2 = getRowChart(2, pRow);

            mCharTitle = await getKontenerName(myRow1.DATA_SOURCE_TYPE_ID, myRow1.DATA_SOURCE_TYPE_NAME);
            int myDec = 0;
            mCharFormat = "N0";
            if (pRow.DATA_SOURCE_TYPE == "M")
            {
                if (pRow.DATA_SOURCE_TYPE_POS_NR != null)
                {
                    mCharFormat = "N2";
                    myDec = 2;
                }
            }
            List<ChartMounthValue> myValue = new();
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM1, myDec), Value2 = MathRound(1, myRow1.PM1, myDec), Value3 = MathRound(2, myRow2.PM1, myDec), Month = "Styczeń" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM2, myDec), Value2 = MathRound(1, myRow1.PM2, myDec), Value3 = MathRound(2, myRow2.PM2, myDec), Month = "Luty" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM3, myDec), Value2 = MathRound(1, myRow1.PM3, myDec), Value3 = MathRound(2, myRow2.PM3, myDec), Month = "Marzec" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM4, myDec), Value2 = MathRound(1, myRow1.PM4, myDec), Value3 = MathRound(2, myRow2.PM4, myDec), Month = "Kwiecień" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM5, myDec), Value2 = MathRound(1, myRow1.PM5, myDec), Value3 = MathRound(2, myRow2.PM5, myDec), Month = "Maj" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM6, myDec), Value2 = MathRound(1, myRow1.PM6, myDec), Value3 = MathRound(2, myRow2.PM6, myDec), Month = "Czerwiec" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM7, myDec), Value2 = MathRound(1, myRow1.PM7, myDec), Value3 = MathRound(2, myRow2.PM7, myDec), Month = "Lipiec" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM8, myDec), Value2 = MathRound(1, myRow1.PM8, myDec), Value3 = MathRound(2, myRow2.PM8, myDec), Month = "Sierpień" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM9, myDec), Value2 = MathRound(1, myRow1.PM9, myDec), Value3 = MathRound(2, myRow2.PM9, myDec), Month = "Wrzesień" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM10, myDec), Value2 = MathRound(1, myRow1.PM10, myDec), Value3 = MathRound(2, myRow2.PM10, myDec), Month = "Październik" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM11, myDec), Value2 = MathRound(1, myRow1.PM11, myDec), Value3 = MathRound(2, myRow2.PM11, myDec), Month = "Listopad" });
            myValue.Add(new ChartMounthValue { Value1 = MathRound(0, myRow0.PM12, myDec), Value2 = MathRound(1, myRow1.PM12, myDec), Value3 = MathRound(2, myRow2.PM12, myDec), Month = "Grudzień" });
            // Trailing months whose Value2 is exactly 0 are set to null, walking back from
            // December and stopping at the first non-zero value; January (index 0) is never
            // cleared, and a null also stops the walk since null == 0 is false. If October to
            // December are 0 and September is 5, only October to December become null.
            int i = 11;
            while (i > 0)
            {
                if (myValue[i].Value2 == 0)
                {
                    myValue[i].Value2 = null;
                    i--;
                }
                else { i = -1; }
            }
            return myValue;
        }

        /// <summary>
        /// Builds three points from the PY value of each layer row, labelled for the x axis and
        /// tagged with FDone 0, 1 or 2 so GetColorChartCel can colour them; decimals and format
        /// follow the same M rule as getChartData.
        /// </summary>
        private async Task<List<ChartCelRocznyValue>> getChartCelRocznyData(ProjectionDataCoreGetDto pRow)
        {

            ProjectionDataCoreGetDto myRow0 = getRowChart(0, pRow);
            ProjectionDataCoreGetDto myRow1 = getRowChart(1, pRow);
            ProjectionDataCoreGetDto myRow2 = getRowChart(2, pRow);

            mCharCelRocznyTitle = "Cel roczny - " + await getKontenerName(myRow1.DATA_SOURCE_TYPE_ID, myRow1.DATA_SOURCE_TYPE_NAME);
            int myDec = 0;
            mCharFormat = "N0";
            if (pRow.DATA_SOURCE_TYPE == "M")
            {
                if (pRow.DATA_SOURCE_TYPE_POS_NR != null)
                {
                    mCharFormat = "N2";
                    myDec = 2;
                }
            }
            List<ChartCelRocznyValue> myValue = new();
            myValue.Add(new ChartCelRocznyValue { Value = MathRound(0, myRow0.PY, myDec), Opis = "poprzednio", FDone = 0 });
            myValue.Add(new ChartCelRocznyValue { Value = MathRound(1, myRow1.PY, myDec), Opis = "wykonanie", FDone = 1 });
            myValue.Add(new ChartCelRocznyValue { Value = MathRound(2, myRow2.PY, myDec), Opis = "prognoza", FDone = 2 });
            return myValue;
        }

        /// <summary>
        /// Maps a layer to the same colours SetChartOptions gives the three monthly series, with
        /// separate values for dark mode; any layer outside 0 to 2 gets an empty string.
        /// </summary>
        private string GetColorChartCel(int pType)
        {
            string myStr = "";

            string myKosz = "#9c9a9c";
            string myMarza = "#8756fd";
            string myWynik = "#010001";
            if (mIsDarkMode)
            {
                myKosz = "#525252";
                myMarza = "#7F6FFF";
                myWynik = "#DBF4A7";
            }

            if (pType == 0) { myStr = myKosz; }
            if (pType == 1) { myStr = myMarza; }
            if (pType == 2) { myStr = myWynik; }
            return myStr;
        }

        /// <summary>
        /// Same as getChartCelRocznyData, but reads PY12 and sets the title of the second area
        /// chart.
        /// </summary>
        private async Task<List<ChartCelNarastajacoValue>> getChartCelNarastajacoData(ProjectionDataCoreGetDto pRow)
        {

            ProjectionDataCoreGetDto myRow0 = getRowChart(0, pRow);
            ProjectionDataCoreGetDto myRow1 = getRowChart(1, pRow);
            ProjectionDataCoreGetDto myRow2 = getRowChart(2, pRow);
            mCharCelNarastajacoTitle = "Cel narastająco - " + await getKontenerName(myRow1.DATA_SOURCE_TYPE_ID, myRow1.DATA_SOURCE_TYPE_NAME);
            int myDec = 0;
            mCharFormat = "N0";
            if (pRow.DATA_SOURCE_TYPE == "M")
            {
                if (pRow.DATA_SOURCE_TYPE_POS_NR != null)
                {
                    mCharFormat = "N2";
                    myDec = 2;
                }
            }
            List<ChartCelNarastajacoValue> myValue = new();
            myValue.Add(new ChartCelNarastajacoValue { Value = MathRound(0, myRow0.PY12, myDec), Opis = "poprzednio", FDone = 0 });
            myValue.Add(new ChartCelNarastajacoValue { Value = MathRound(1, myRow1.PY12, myDec), Opis = "wykonanie", FDone = 1 });
            myValue.Add(new ChartCelNarastajacoValue { Value = MathRound(2, myRow2.PY12, myDec), Opis = "prognoza", FDone = 2 });
            return myValue;
        }


        /// <summary>
        /// Shared by all three charts: the end of any chart animation re-enables row clicks in
        /// myChart.
        /// </summary>
        private void HandleAnimationEnd()
        {
            mIsChartInAnimation = false;
        }


        /// <summary>
        /// Wired only to the monthly chart; under L3 the flag is cleared on render rather than at
        /// the end of an animation.
        /// </summary>
        private void OnRendered()
        {
            if (mFilter_selectWarstwy == "L3")
            {
                mIsChartInAnimation = false;
            }
        }

        #endregion chart
        private string mDataGridColumn = "";
        /// <summary>
        /// Remembers the field of the last clicked column; cell text and col elements call it, and
        /// myDataCoreAcountPlan reads it on a double click. Columns without a field record an empty
        /// string.
        /// </summary>
        private void RowClicked(string pColumn)
        {
            mDataGridColumn = pColumn;
        }

        /// <summary>
        /// Filter values bound to the toolbar selects; they stay empty until CpnInitialized
        /// restores them.
        /// </summary>
        string mFilter_selectGrupowanie = "";
        string mFilter_selectKontener = "";
        string mFilter_selectWidok = "";
        string mFilter_selectKwartaly = "";
        string mFilter_selectWarstwy = "";
        bool mShowChart = false;
        /// <summary>
        /// Window height read in CpnInitialized and used by Logic.
        /// </summary>
        int mHeight = 0;
        /// <summary>
        /// Branch id parsed from mCode in CpnInitialized, or null; month dialogs require it.
        /// </summary>
        long? mBranchId;

        /// <summary>
        /// The mouse event's Detail is the click count, so a count of 1 refreshes the charts and a
        /// count of 2 opens a dialog. A double click first delivers a click with count 1, so the
        /// charts are refreshed before the dialog opens.
        /// </summary>
        private async Task myRowClick(DataGridRowClickEventArgs<ProjectionDataCoreGetDto> pRow)
        {
            if (pRow.MouseEventArgs.Detail == 1)
            {
                await myChart( pRow.Item);
            }
            if (pRow.MouseEventArgs.Detail == 2)
            {
                await myDataCoreAcountPlan(mDataGridColumn, pRow.Item);
            }
        }

        /// <summary>
        /// Opens a dialog chosen by the column. The name column opens DialogDataType for the row's
        /// type and position. A month column opens DialogDataCoreAcountPlan for that month, the
        /// header year and the branch from the route, but only when a branch id exists. Any other
        /// column, or a month without a branch, opens nothing; exceptions are written to the
        /// console.
        /// </summary>
        private async Task myDataCoreAcountPlan(string pColumn, ProjectionDataCoreGetDto pRow)
        {
            try
            {
                if (pColumn == "DATA_SOURCE_TYPE_NAME")
                {
                    DialogParameters<DialogDataType> parameters = new DialogParameters<DialogDataType>();
                    parameters.Add(x => x.Code, "DATA_SOURCE_TYPE");
                    parameters.Add(x => x.TypeId, pRow.DATA_SOURCE_TYPE_ID);
                    // A null position id is passed as 0.
                    parameters.Add(x => x.TypePosId, pRow.DATA_SOURCE_TYPE_POS_ID == null ? 0 : (long)pRow.DATA_SOURCE_TYPE_POS_ID);

                    DialogOptions options = new DialogOptions
                    {
                        CloseButton = false,
                        MaxWidth = MaxWidth.Small
                    };
                    DialogService.Show<DialogDataType>("", parameters, options);
                }
                if(pColumn.StartsWith("PM") && mBranchId != null)
                {
                    // The month number is the text after "PM", so "PM10" gives 10.
                    int myMonth = int.Parse(pColumn.Substring(2));
                    DialogParameters<DialogDataCoreAcountPlan> parameters = new DialogParameters<DialogDataCoreAcountPlan>();
                    parameters.Add(x => x.Year, mProjectionHeader.DateYear);
                    parameters.Add(x => x.Month, myMonth);
                    parameters.Add(x => x.BranchId, mBranchId??0);
                    parameters.Add(x => x.DataSourceTypeId, pRow.DATA_SOURCE_TYPE_ID);
                    parameters.Add(x => x.DataSourceTypePosId, pRow.DATA_SOURCE_TYPE_POS_ID == null ? 0 : (long)pRow.DATA_SOURCE_TYPE_POS_ID);

                    DialogOptions options = new DialogOptions
                    {
                        CloseButton = true,
                        MaxWidth = MaxWidth.Small
                    };
                    DialogService.Show<DialogDataCoreAcountPlan>("", parameters, options);

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("myDataCoreAcountPlan: " + ex.Message);
            }
        }
        

        /// <summary>
        /// Refreshes the charts for a clicked row when charts are shown, the row is not a separator
        /// and no refresh is in progress. It sets mIsChartInAnimation, hides the chart area while
        /// the data is rebuilt, then refills either the monthly series for W1 and W5 or the two
        /// area charts otherwise. Afterwards it shows the area again. On an exception the flag is
        /// cleared, and mIsChart stays false until Logic sets it again.
        /// </summary>
        private async Task myChart(ProjectionDataCoreGetDto pRow)
        {
            try
            {
                if (mShowChart)
                {
                    if (pRow.F_SEPARATOR == 0 && !mIsChartInAnimation)
                    {
                        mIsChartInAnimation = true;
                        mIsChart = false;
                        if (mFilter_selectWidok == "W1" || mFilter_selectWidok == "W5")
                        {
                            mChartMounthValues.Clear();
                            mChartMounthValues = await getChartData(pRow);
                            // The chart instance is the one captured in BuildRenderTree; the
                            // monthly chart renders only in W1 and W5, which is also the only case
                            // that reaches this call.
                            await mChart.ResetSeriesAsync(true, false);
                        }
                        else
                        {
                            mChartCelRocznyValues.Clear();
                            mChartCelRocznyValues = await getChartCelRocznyData(pRow);
                            await mChartCelRoczny.ResetSeriesAsync(true, false);

                            mChartCellNarastajacoValues.Clear();
                            mChartCellNarastajacoValues = await getChartCelNarastajacoData(pRow);
                            await mChartCelNarastajaco.ResetSeriesAsync(true, false);

                        }
     
                        // Showing the area and calling StateHasChanged renders the charts with the
                        // new lists; mIsChartInAnimation stays set until a chart reports an
                        // animation end.
                        mIsChart = true;
                        StateHasChanged();
                    }
                }
            }
            catch (Exception)
            {
                mIsChartInAnimation = false;
            }
        }

        private ApexCharts.ApexChartOptions<ChartMounthValue> mChartOptions;
        private ApexCharts.ApexChart<ChartMounthValue> mChart;

        private ApexCharts.ApexChartOptions<ChartCelRocznyValue> mChartOptionsCelRoczny;
        private ApexCharts.ApexChart<ChartCelRocznyValue> mChartCelRoczny;

        private ApexCharts.ApexChartOptions<ChartCelNarastajacoValue> mChartOptionsCelNarastajaco;
        private ApexCharts.ApexChart<ChartCelNarastajacoValue> mChartCelNarastajaco;

        /// <summary>
        /// Formats axis values with mCharFormat; the chart builders all set it, so every chart uses
        /// the format chosen by the last builder that ran.
        /// </summary>
        private string GetYAxisLabel(decimal value)
        {
            return value.ToString(mCharFormat);
        }

        /// <summary>
        /// Builds the option objects for the three charts with colours for the current theme. Only
        /// the monthly chart sets series colours, markers, stroke and a hidden legend, and its
        /// three colours follow the series order for layers 0, 1 and 2. The area charts take their
        /// point colours from GetColorChartCel instead.
        /// </summary>
        private void SetChartOptions()
        {
            string myGridColor = "#dadbe8";
            string myKosz = "#9c9a9c";
            string myMarza = "#8756fd";
            string myWynik = "#010001";
            var myMode = ApexCharts.Mode.Light;

            if (mIsDarkMode)
            {
                myMode = ApexCharts.Mode.Dark;
                myGridColor = "#373740";
                myKosz = "#525252";
                myMarza = "#7F6FFF";
                myWynik = "#DBF4A7";
            }
            
            mChartOptions = new ApexCharts.ApexChartOptions<ChartMounthValue>
            {
                Chart = new ApexCharts.Chart() { Toolbar = new ApexCharts.Toolbar() { Show = false } },
                Grid = new ApexCharts.Grid()
                {
                    BorderColor = myGridColor,
                    Row = new ApexCharts.GridRow()
                    {
                        Colors = new List<string> { myGridColor, "transparent" },
                        Opacity = 0.10
                    }
                },
                Colors = new List<string>() { myKosz, myMarza, myWynik },
                Markers = new ApexCharts.Markers()
                {
                    Shape = ApexCharts.ShapeEnum.circle,
                    Size = 3,
                    FillOpacity = new ApexCharts.Opacity(0.8)

                },
                Stroke = new ApexCharts.Stroke() { Width = 3, Curve = ApexCharts.Curve.Smooth },
                Legend = new ApexCharts.Legend()
                {
                    Position = ApexCharts.LegendPosition.Bottom,
                    HorizontalAlign = ApexCharts.Align.Right,
                    Floating = true,
                    OffsetX = 5,
                    OffsetY = 25,
                    Show = false
                },
                Theme = new ApexCharts.Theme()
                {
                    Mode = myMode,
                    Palette = ApexCharts.PaletteType.Palette4
                },


            };

            mChartOptionsCelNarastajaco = new ApexCharts.ApexChartOptions<ChartCelNarastajacoValue>
            {
                Chart = new ApexCharts.Chart() { Toolbar = new ApexCharts.Toolbar() { Show = false } },
                Grid = new ApexCharts.Grid()
                {
                    BorderColor = myGridColor,
                    Row = new ApexCharts.GridRow()
                    {
                        Colors = new List<string> { myGridColor, "transparent" },
                        Opacity = 0.10
                    }
                },
                Theme = new ApexCharts.Theme()
                {
                    Mode = myMode,
                    Palette = ApexCharts.PaletteType.Palette4
                },


            };


            mChartOptionsCelRoczny = new ApexCharts.ApexChartOptions<ChartCelRocznyValue>
            {
                Chart = new ApexCharts.Chart() { Toolbar = new ApexCharts.Toolbar() { Show = false } },
                Grid = new ApexCharts.Grid()
                {
                    BorderColor = myGridColor,
                    Row = new ApexCharts.GridRow()
                    {
                        Colors = new List<string> { myGridColor, "transparent" },
                        Opacity = 0.10
                    }
                },
                Theme = new ApexCharts.Theme()
                {
                    Mode = myMode,
                    Palette = ApexCharts.PaletteType.Palette4
                },
            };

        }

        #region Events
        /// <summary>
        /// Flips the chart toggle, stores it as "true" or "false" under the key CpnInitialized
        /// reads, and lets Logic reset mIsChart and the grid height.
        /// </summary>
        private async Task OnClickShowHideChart()
        {
            mShowChart = !mShowChart;
            string myKod = "Filter_onClickShowHideChart";
            await _gfBase.LSSet(myKod, mShowChart ? "true" : "false");
            await Logic();
            StateHasChanged();
        }


        /// <summary>
        /// Returns an empty list on a null response or any exception, so the Kontener select then
        /// offers only the "0" entry.
        /// </summary>
        private async Task<List<DataSourceTypeDto>> GetOptionsAsync(string pApiUrl)
        {
            try
            { return await _httpClient.GetFromJsonAsync<List<DataSourceTypeDto>>(pApiUrl) ?? new List<DataSourceTypeDto>(); }
            catch (Exception ex)
            {
                Console.WriteLine("Błąd podczas pobierania danych z API: " + ex.Message);
                return new List<DataSourceTypeDto>();
            }
        }

        /// <summary>
        /// Joins the selected values without a separator, which for a single selection is that one
        /// value, stores the result under pKod and reloads the grid with the current filters. Every
        /// select change reloads from the server, including the quarter filter that the request
        /// does not carry.
        /// </summary>
        private async Task OnSelectedValuesChanged(IEnumerable<string> newValues, string pKod)
        {
            string myStr = string.Join("", newValues);
            await _gfBase.LSSet(pKod, myStr);
            await LoadData(mGridDataUri);
            StateHasChanged();
        }

        /// <summary>
        /// Builds a storage key per user context and page: for user context 3 and code
        /// "treeViewMenu" it gives "Filter_UserContext_3_roczne_treeViewMenu".
        /// </summary>
        public string GetFilterCode(string pCode)
        {
            return $"Filter_UserContext_{_AppDataService.UserContextId.ToString()}_{mAppCode}_{pCode}";
        }

        private async Task OnClickTreeView(jalvibex.Client.FrameWork.Component.TreeValue pSelectedValue)
        {
            await LoadTreeView(pSelectedValue.Code);
        }

        /// <summary>
        /// Switches to another node. It stores the part of the code after the "g_" plus mId prefix:
        /// for mId 5, "g_5_a_7" stores "_a_7" and the root stores an empty string. It then updates
        /// mCode, reloads data, rebuilds the menu and reruns CpnInitialized before navigating to
        /// the node's URL. pCode must start with that prefix, as every code Menu builds does. When
        /// Menu's fallback calls this with the root code, the nested Menu finds the root matching,
        /// so the fallback does not repeat.
        /// </summary>
        private async Task LoadTreeView(string pCode)
        {
            string myPrefixCode = "g_" + mId.ToString();
            string myCode = pCode.Substring(myPrefixCode.Length);
            _gfBase.LSSet(GetFilterCode("treeViewMenu"), myCode);

            string myUrl = $"/app/{mAppCode}/id/{mId}/code/{pCode}";
            mCode = pCode;

            await LoadData(mGridDataUri);
            await Menu();
            await CpnInitialized();
            StateHasChanged();
            _navigation.NavigateTo(myUrl);
        }
        #endregion




        #region object
        /// <summary>
        /// One month of the bar chart: Value1, Value2 and Value3 feed the series for layers 0, 1
        /// and 2, and a null leaves that bar out.
        /// </summary>
        private class ChartMounthValue
        {
            public decimal? Value1 { get; set; }
            public decimal? Value2 { get; set; }
            public decimal? Value3 { get; set; }
            public string Month { get; set; }
        }
        /// <summary>
        /// One point of the PY area chart: Opis is the x-axis label and FDone picks the point
        /// colour.
        /// </summary>
        private class ChartCelRocznyValue
        {
            public decimal? Value { get; set; }
            public string Opis { get; set; }
            public int FDone { get; set; }

        }

        /// <summary>
        /// Same shape as ChartCelRocznyValue, but a separate type for the PY12 area chart, whose
        /// ApexChart is typed by it.
        /// </summary>
        private class ChartCelNarastajacoValue
        {
            public decimal? Value { get; set; }
            public string Opis { get; set; }
            public int FDone { get; set; }

        }

        #endregion
    }
}
