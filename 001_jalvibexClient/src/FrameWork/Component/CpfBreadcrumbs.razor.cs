/*
 * Renders a breadcrumb trail for the current page from the path of the browser URL. When the
 * component initializes, BuildBreadcrumbs splits the path into segments and loads lookup lists.
 * For some keyword segments it also fetches a record by an id read from a fixed position in the
 * path, and it turns keywords into readable labels. The finished list is stored in
 * mBreadcrumbItems, which BuildRenderTree passes to a MudBreadcrumbs inside a paper and grid
 * wrapper. GetSegment, GetNavMenu and ShouldOmitSegment all read the shared mSegments array, so
 * they work only after BuildBreadcrumbs has filled it.
 */
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using MudBlazor;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection.Metadata.Ecma335;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component
{
    public class CpfBreadcrumbs : CpnBase
    {
        /// <summary>
        /// Record supplied by the parent page; only the accountplan segment reads it, casting it to
        /// AccountPlanDto for its NameS label.
        /// </summary>
        [Parameter]
        public object? mModel { get; set; }

        [Inject]
        public NavigationManager _navigationManager { get; set; }

        /// <summary>
        /// Set at the end of BuildBreadcrumbs; rendering passes it as the Items of the
        /// MudBreadcrumbs.
        /// </summary>
        private List<BreadcrumbItem> mBreadcrumbItems { get; set; }

        /// <summary>
        /// Key/value lookup lists filled from GetDictionary; company is loaded before the loop,
        /// companyGroup only when a companygroup segment appears.
        /// </summary>
        List<DictionaryDto> companyGroup = new List<DictionaryDto>();  
        List<DictionaryDto> company = new List<DictionaryDto>();
        List<DictionaryDto> branch = new List<DictionaryDto>();
        List<DictionaryDto> datasourcetype = new List<DictionaryDto>();
        List<DictionaryDto> datamonthtype = new List<DictionaryDto>();

        /// <summary>
        /// Holds the latest dictionary match; a null result after a lookup makes the loop skip that
        /// crumb.
        /// </summary>
        DictionaryDto mValue = new DictionaryDto();

        /// <summary>
        /// Builds the markup by hand as paper, then a full-width grid item, then the breadcrumbs;
        /// the sequence numbers are fixed per call site so Blazor's diff can match frames between
        /// renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CpnPaper>(0);
            builder.AddComponentParameter(1, "Class", "d-flex flex-wrap gap-3 pa-1 flex-grow-1 mt-2 justify-start align-center");
            builder.AddComponentParameter(2, "Elevation", 0);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(paperContent =>
            {
                paperContent.OpenComponent<MudGrid>(4);
                paperContent.AddComponentParameter(5, "Class", "xz d-flex flex-row ");
                paperContent.AddAttribute(6, "ChildContent", (RenderFragment)(gridContent =>
                {
                    gridContent.OpenComponent<MudItem>(7);
                    gridContent.AddComponentParameter(8, "xs", 12);
                    gridContent.AddComponentParameter(9, "sm", 12);
                    gridContent.AddComponentParameter(10, "Class", "custom-item-breadcrumbs");
                    gridContent.AddAttribute(11, "ChildContent", (RenderFragment)(itemContent =>
                    {
                        itemContent.OpenComponent<MudBreadcrumbs>(12);
                        // Caps the trail MudBreadcrumbs shows at 10 items.
                        itemContent.AddComponentParameter(13, "MaxItems", (byte?)10);
                        itemContent.AddComponentParameter(14, "Class", "custom-breadcrumbs");
                        itemContent.AddComponentParameter(15, "Items", (IReadOnlyList<BreadcrumbItem>)mBreadcrumbItems);
                        itemContent.CloseComponent();
                    }));
                    gridContent.CloseComponent();
                }));
                paperContent.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs once when the component first initializes, so the trail reflects the URL at that
        /// moment; the framework renders again after the awaited task completes, picking up
        /// mBreadcrumbItems.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await BuildBreadcrumbs();
        }

        /// <summary>
        /// URL path segments with empty entries removed, so index 0 is the first segment after the
        /// leading slash.
        /// </summary>
        private string[] mSegments;

        private async Task BuildBreadcrumbs()
        {

            var myRes = (await _httpClient.GetAsync($"api/core/donothing"));

            // AbsolutePath of the resulting Uri excludes the query string and fragment, so only
            // path segments are split.
            var uri = _navigationManager.ToAbsoluteUri(_navigationManager.Uri);
            mSegments = uri.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);

            // pobieramy dane
            company = await GetDictionary("Companies");
            datasourcetype = await GetDictionary("DataSourceTypePos");
            datamonthtype = await GetDictionary("DataMonthType");

            var myStr = "";
            var myNavMenu = "";
            var myId = "";

            StateHasChanged();
 
            // Every trail starts with a root crumb; segment crumbs follow in path order.
            var breadcrumbItems = new List<BreadcrumbItem>
            {
               new BreadcrumbItem("Start", href: "/")
            };

            for (int i = 0; i < mSegments.Length; i++)
            {

                var segment = mSegments[i];
                var href = string.Join("/", mSegments.Take(i + 1));
                // Joins the first i+2 segments, so a keyword crumb links to the keyword plus the
                // segment after it: for segments config,2,menu,1,company,7 at i=4 this gives
                // config/2/menu/1/company/7, with no leading slash.
                var href2 = string.Join("/", mSegments.Take(i + 2));

                // Numeric ids and menu segments get no crumb of their own; the keyword cases read
                // them by position instead.
                if (ShouldOmitSegment(segment))
                {
                    continue;
                }

                // Keyword cases read ids and tab numbers from fixed indexes in mSegments, not
                // relative to i, so each labels correctly only when the path follows that layout.
                // Inside this switch, continue moves to the next segment without adding a crumb.
                switch (segment)
                {
                    case "config":
                         myStr = "Konfiguracja";
                        // Segment 1 picks the configuration area: 1 or a missing segment means the
                        // capital group, 2 the companies, and any other value leaves the plain
                        // label.
                        if (GetSegment(1) == "1" || GetSegment(1)=="")
                        {
                            myStr += " - Grupa kapitałowa";
                        }
                        else if (GetSegment(1)=="2")
                        {
                            myStr += " - Spółki";
                        }
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));

                        break;

                    case "companygroup":

                        // Fetched only here, so pages without this segment make no request for it.
                        companyGroup = await GetDictionary("CompanyGroup");
                        // Keys are compared as strings against segment 3; no match skips the
                        // crumb.
                        mValue = companyGroup.FirstOrDefault(c => c.Key.ToString() == GetSegment(3));
                        if (mValue == null)
                        {
                            continue;
                        }
                        myStr = mValue.Value + " - Nagłówek";
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));

                        break;
                    case "company":

                        mValue = company.FirstOrDefault(c => c.Key.ToString() == GetSegment(5));
                        if (mValue == null)
                        {
                            continue;
                        }
                        // Segment 3 is the 1-based tab number and segment 5 the company key: for
                        // config/2/menu/1/company/7, segment 3 is 1, giving Nagłówek, and the key
                        // looked up is 7.
                        myNavMenu = GetNavMenu(GetSegment(3), new string[] { "Nagłówek", "Jednostki budżetowe", "Plan kont" });

                        myStr = mValue.Value + " - " + myNavMenu;
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));

                        break;
                    case "branch":

                         // The branch id sits at index 9; a shorter path yields an empty string
                         // and no crumb.
                         myId = GetSegment(9);
                        if (myId == "")
                        {
                            continue;
                        }
                        myNavMenu = GetNavMenu(GetSegment(7), new string[] { "Nagłówek", "Elementy budżetowe", "Elementy dziennika" });

                        // The branch name comes from the server, using the company id at index 5
                        // and the branch id at index 9.
                        var mModel = await GetFromJsonAsync<BranchDto>("api/config/2/menu/1/company/" + GetSegment(5) + "/branch/" + myId);
                        if (mModel == null)
                        {
                            continue;
                        }
                        myStr = mModel.Name + " - " + myNavMenu;
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));


                        break;
                    case "datasourcetypepos":

                        myId = GetSegment(13);
                        if (myId == "")
                        {
                            continue;
                        }
                        myNavMenu = GetNavMenu(GetSegment(11), new string[] { "Nagłówek", "Tagi" });

                        // Request path uses the company and branch ids at indexes 5 and 9 plus
                        // this record's id at index 13.
                        var mModel2 = await GetFromJsonAsync<DataSourceTypePosDto>($"api/config/{GetSegment(5)}/{GetSegment(9)}/datasourcetypepos/{myId}");
                        if (mModel2 == null)
                        {
                            continue;
                        }
                        myStr = mModel2.NameF + " - " + myNavMenu;
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));

                        break;
                    case "accountplan":

                        myNavMenu = GetNavMenu(GetSegment(7), new string[] { "Nagłówek" });

                        // Unlike the other cases, the label comes from the parent-supplied mModel
                        // rather than a request.
                        var myModel = (AccountPlanDto?)this.mModel;
                        if (myModel.NameS == null)
                        {
                            continue;
                        }
                        myStr = myModel.NameS + " - " + myNavMenu;
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));

                        break;
                    case "datasourcetypepostags":

                        myId = GetSegment(15);
                        if (myId == "")
                        {
                            continue;
                        }
                        // The tags level has a single tab, so the label suffix is fixed rather
                        // than looked up.
                        myNavMenu = "Nagłówek";

                        var mModel3 = await GetFromJsonAsync<DataSourceTypePosTagsDto>("api/config/datasourcetypepostags/" + myId);
                        if (mModel3.NameF == null)
                        {
                            continue;
                        }
                        myStr = mModel3.NameF + " - " + myNavMenu;
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));

                        break;

                    case "datamonthtypepos":

                        myId = GetSegment(13);
                        if (myId == "")
                        {
                            continue;
                        }
                        myNavMenu = GetNavMenu(GetSegment(11), new string[] { "Nagłówek", "Tagi" });

                        // Only the record id goes into this request; the company and branch ids
                        // are not sent.
                        var mModel4 = await GetFromJsonAsync<DataMonthTypePosDto>("api/config/datamonthtypepos/" + myId);
                        if (mModel4.NameF == null)
                        {
                            continue;
                        }
                        myStr = mModel4.NameF + " - " + myNavMenu;
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));

                        break;
                    case "datamonthtypepostags":

                        myId = GetSegment(15);
                        if (myId == "")
                        {
                            continue;
                        }
                        myNavMenu = "Nagłówek";

                        var mModel5 = await GetFromJsonAsync<DataMonthTypePosTagDto>("api/config/datamonthtypepostags/" + myId);
                        if (mModel5.NameF == null)
                        {
                            continue;
                        }
                        myStr = mModel5.NameF + " - " + myNavMenu;
                        breadcrumbItems.Add(new BreadcrumbItem(myStr, href: href2));

                        break;

                    // Any other segment that was not omitted is shown verbatim as its label.
                    default:
                        if (long.TryParse(segment, out long results))
                        {
                            breadcrumbItems.Add(new BreadcrumbItem("ID " + segment, href: href2));
                        }
                        else
                        {
                            breadcrumbItems.Add(new BreadcrumbItem(segment, href: href2));
                        }
                        break;
                }
            }


            // The list is built locally and assigned only after every segment is processed, so a
            // render never sees a partly built list.
            mBreadcrumbItems = breadcrumbItems;
        }

        /// <summary>
        /// Any value that parses as a long, negatives included, is omitted; the omit-list check
        /// lowercases the segment, so Menu and MENU are skipped as well.
        /// </summary>
        private bool ShouldOmitSegment(string segment)
        {
            // Check if the segment is a number and omit it
            if (long.TryParse(segment, out _))
            {
                return true;
            }

            // Check against a list of specific segments to omit
            var omitSegments = new List<string> { "menu" };
            if (omitSegments.Contains(segment.ToLower()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps a 1-based tab number to its label, e.g. pId 2 with Nagłówek, Tagi gives Tagi. A
        /// non-numeric or empty pId returns an empty string; a numeric pId is expected to lie
        /// between 1 and the length of pMenu.
        /// </summary>
        private string GetNavMenu(string pId, string[] pMenu)
        {
            if (long.TryParse(pId, out long lId))
            {
                return pMenu[lId - 1];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the segment at index pSegment, or an empty string when the path has fewer
        /// segments, which callers treat as a missing id.
        /// </summary>
        private string GetSegment(long pSegment)
        {
            var myValue = "";

            if (mSegments.Length >= (pSegment + 1))
            {
                myValue = mSegments[pSegment];
            }

            return myValue;
        }
    }

}
