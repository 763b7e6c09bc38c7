/*
 * Loads one budget projection header from the API and shows it as a form under a breadcrumb.
 * CpnInitialized puts mString into the request URL and stores the result in the shared
 * mProjectionHeader object. It then builds the breadcrumb text from that header and asks for a
 * re-render. BuildRenderTree binds each field to mProjectionHeader, and each field's change
 * callback writes straight back into it. The TextField, CheckBox and AddItem helpers return or
 * emit render fragments, so every grid cell is built the same way, and every input receives
 * mReadOnly.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components.Authorization;
using dto;
using System.Reflection.Metadata;

namespace jalvibex.Client.Pages;

public class CptBudgetHeader : CpnBase
{
    [Inject]
    public required HttpClient _httpClient { get; set; }
    /// <summary>
    /// Starts as an empty DTO so that any render before CpnInitialized assigns the fetched header
    /// still has non-null values to bind.
    /// </summary>
    private ProjectionHeaderDto mProjectionHeader = new ProjectionHeaderDto();
    /// <summary>
    /// Passed to every input; it starts true and nothing in this class sets it.
    /// </summary>
    private bool mReadOnly = true;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "sm", 12);
        builder.AddComponentParameter(3, "Class", "custom-item-breadcrumbs");
        builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(b =>
        {
            b.OpenComponent<MudBreadcrumbs>(0);
            b.AddComponentParameter(1, "Class", "custom-breadcrumbs");
            b.AddComponentParameter(2, "Items", mBreadcrumb);
            b.CloseComponent();
        }));
        builder.CloseComponent();

        // Sequence numbers continue from 5 so the container stays distinct from the breadcrumb
        // item at this level; inside each lambda numbering restarts at 0 because each
        // RenderFragment is built on its own.
        builder.OpenComponent<MudContainer>(5);
        builder.AddComponentParameter(6, "MaxWidth", MaxWidth.Large);
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<CpnPaper>(0);
            paper.AddComponentParameter(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudGrid>(0);
                grid.AddComponentParameter(1, "ChildContent", (RenderFragment)(items =>
                {
                    // The sm widths fill the 12-column MudGrid row by row: name 12, date 12, year
                    // and version 6 + 6, three flags 4 + 4 + 4, notes 12; xs 12 stacks every item
                    // on the narrowest screens.
                    AddItem(items, 0, 12, "d-flex justify-center align-center",
                        TextField<string>("Nazwa", mProjectionHeader.NameF, v => mProjectionHeader.NameF = v));

                    // Built inline rather than through TextField because the date picker binds
                    // through Date and DateChanged with a nullable DateTime.
                    AddItem(items, 1, 12, "d-flex justify-center align-center", b =>
                    {
                        b.OpenComponent<CpnDatePicker>(0);
                        b.AddComponentParameter(1, "ReadOnly", mReadOnly);
                        b.AddComponentParameter(2, "Label", "Utworzono");
                        b.AddComponentParameter(3, "Date", mProjectionHeader.DateAdd);
                        b.AddComponentParameter(4, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, v => mProjectionHeader.DateAdd = v));
                        b.CloseComponent();
                    });

                    AddItem(items, 2, 6, "d-flex justify-center align-center",
                        TextField<int>("Rok", mProjectionHeader.DateYear, v => mProjectionHeader.DateYear = v));
                    AddItem(items, 3, 6, "d-flex justify-center align-center",
                        TextField<int>("Wersja", mProjectionHeader.DateYearVer, v => mProjectionHeader.DateYearVer = v));

                    AddItem(items, 4, 4, "d-flex",
                        CheckBox("Aktywny", mProjectionHeader.FActive, v => mProjectionHeader.FActive = v));
                    AddItem(items, 5, 4, "d-flex",
                        CheckBox("Archiwalny", mProjectionHeader.FArchive, v => mProjectionHeader.FArchive = v));
                    AddItem(items, 6, 4, "d-flex",
                        CheckBox("Zatwierdzony", mProjectionHeader.FKsg, v => mProjectionHeader.FKsg = v));

                    // Built inline because the notes field needs AutoGrow, Lines and MaxLines,
                    // which the TextField helper does not pass.
                    AddItem(items, 7, 12, "d-flex justify-center align-center", b =>
                    {
                        b.OpenComponent<CpnTextField<string>>(0);
                        b.AddComponentParameter(1, "ReadOnly", mReadOnly);
                        b.AddComponentParameter(2, "Label", "Uwagi");
                        b.AddComponentParameter(3, "Placeholder", "");
                        b.AddComponentParameter(4, "AutoGrow", true);
                        b.AddComponentParameter(5, "Lines", 3);
                        b.AddComponentParameter(6, "MaxLines", 6);
                        b.AddComponentParameter(7, "Value", mProjectionHeader.Descript);
                        b.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<string>(this, v => mProjectionHeader.Descript = v));
                        b.CloseComponent();
                    });
                }));
                grid.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Wraps each cell in its own region so the fixed sequence numbers 0 to 4 can repeat for every
    /// call, while the distinct region number keeps the diff able to tell the items apart.
    /// </summary>
    private static void AddItem(RenderTreeBuilder builder, int region, int sm, string cssClass, RenderFragment content)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddComponentParameter(2, "sm", sm);
        builder.AddComponentParameter(3, "Class", cssClass);
        builder.AddComponentParameter(4, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Captures value when the fragment is created, so a fresh fragment is needed on each render to
    /// show current data; the setter is turned into the ValueChanged callback with this component
    /// as receiver.
    /// </summary>
    private RenderFragment TextField<T>(string label, T value, Action<T> setter) => b =>
    {
        b.OpenComponent<CpnTextField<T>>(0);
        b.AddComponentParameter(1, "ReadOnly", mReadOnly);
        b.AddComponentParameter(2, "Label", label);
        b.AddComponentParameter(3, "Placeholder", "");
        b.AddComponentParameter(4, "Value", value);
        b.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<T>(this, setter));
        b.CloseComponent();
    };

    private RenderFragment CheckBox(string label, bool value, Action<bool> setter) => b =>
    {
        b.OpenComponent<CpnCheckBox<bool>>(0);
        b.AddComponentParameter(1, "ReadOnly", mReadOnly);
        b.AddComponentParameter(2, "Label", label);
        b.AddComponentParameter(3, "Value", value);
        b.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, setter));
        b.CloseComponent();
    };

    /// <summary>
    /// The fetch must finish before the breadcrumb is built, because the breadcrumb text reads
    /// NameF and DateYearVer from the fetched header.
    /// </summary>
    protected override async Task CpnInitialized()
    {
        string myUrl = $"api/projection/getprojectionheader/{mString}";

        mProjectionHeader = await GetProjectionHeader(myUrl);

        // For example, NameF "Plan" with DateYearVer 2 gives "Sprawozdanie budżetowe: Plan wersja
        // 2"; after a failed fetch both parts come from an empty DTO.
        string myStr = $"Sprawozdanie budżetowe: {mProjectionHeader.NameF} wersja {mProjectionHeader.DateYearVer}";

        mBreadcrumb = GetBreadcrumb("SPR_ROCZNE", myStr);

        StateHasChanged(); // Wymuszenie aktualizacji widoku
    }
    /// <summary>
    /// Never throws to the caller: a null body or any exception, including a non-success status or
    /// invalid JSON, yields a new empty DTO, and only the exception message goes to the console.
    /// </summary>
    private async Task<ProjectionHeaderDto> GetProjectionHeader(string pApiUrl)
    {
        try
        {
            //  pobranie danych z wiersza
            ProjectionHeaderDto? myRes = await _httpClient.GetFromJsonAsync<ProjectionHeaderDto>(pApiUrl);
            return myRes ?? new ProjectionHeaderDto();

        }
        catch (Exception ex)
        {
            Console.WriteLine($"Błąd podczas pobierania danych z API: {ex.Message}");
            return new ProjectionHeaderDto();
        }
    }
}
