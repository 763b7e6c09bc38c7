/*
 * Shows a breadcrumb bar and a one-field form for a year record, loads that record over HTTP and
 * posts it back after the form is submitted. CpnUpdate replaces mModel with the fetched record.
 * BuildRenderTree reads mModel on every render, so the next render binds the form and its year
 * field to the new object. The field's change callback writes straight into mModel, so
 * OnValidSubmit posts whatever the user last typed to an address built from the inherited
 * mModelId. Results and failures reach the user only as snackbars, and nothing is thrown to the
 * caller.
 */
using dto;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;
using System;
using System.Net.Http;
using System.Text.Json;
using System.Net.Http.Json;
using jalvibex.Shared.RequestResponse;
using jalvibex.Client.FrameWork;
using Microsoft.AspNetCore.Components.Routing;
using MudBlazor;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Interfaces;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System.Security.Cryptography;
using jalvibex.Shared;
using jalvibex.Shared.RequestResponse;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor.Internal;
using Microsoft.AspNetCore.Components.Rendering;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;

namespace jalvibex.Client.Pages.config;

public class DataYears_w1 : CpnBase
{
    [Inject]
    private IAppDataService AppDataService { get; set; } = default!;

    /// <summary>
    /// Form model that CpnUpdate replaces as a whole, so any reference held to the old instance
    /// stops following the form after a load.
    /// </summary>
    private DataYearDto mModel = new DataYearDto();
    private List<DictionaryDto> mDictionary = new List<DictionaryDto>();

    /// <summary>
    /// The numbers passed to each builder call are sequence numbers that the renderer uses to match
    /// frames between renders. Each must stay the same for its position in the code. Gaps such as
    /// the missing 13, 42 and 44 are harmless, but reusing a number at another position would
    /// confuse the diff.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CpnPaper>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudGrid>(2);
            paper.AddComponentParameter(3, "Class", "xz d-flex flex-row ");
            paper.AddAttribute(4, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(5);
                grid.AddComponentParameter(6, "xs", 12);
                grid.AddComponentParameter(7, "sm", 12);
                grid.AddComponentParameter(8, "Class", "custom-item-breadcrumbs");
                grid.AddAttribute(9, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<MudBreadcrumbs>(10);
                    item.AddComponentParameter(11, "Class", "custom-breadcrumbs");
                    // The cast gives the IReadOnlyList type the Items parameter takes. The
                    // service's breadcrumb is read again on each render, so changes to it show on
                    // this component's next render.
                    item.AddComponentParameter(12, "Items", (IReadOnlyList<BreadcrumbItem>)AppDataService.Breadcrumb);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<CpnPaper>(14);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudContainer>(16);
            paper.AddComponentParameter(17, "Class", "custom-config-form-small ml-0");
            paper.AddAttribute(18, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<CpnEditForm>(19);
                // The current mModel instance is handed to the form on every render, so once
                // CpnUpdate swaps the instance, the form receives the loaded record.
                container.AddComponentParameter(20, "Model", (object)mModel);
                // Creating the callback with this as receiver makes the component re-render after
                // the handler completes, in addition to the explicit StateHasChanged at the end of
                // OnValidSubmit.
                container.AddComponentParameter(21, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                container.AddAttribute(22, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<MudItem>(23);
                    form.AddComponentParameter(24, "xs", 12);
                    form.AddAttribute(25, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudCard>(26);
                        item.AddComponentParameter(27, "Elevation", 5);
                        item.AddComponentParameter(28, "Class", "custom-card");
                        item.AddAttribute(29, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<MudCardContent>(30);
                            card.AddAttribute(31, "ChildContent", (RenderFragment)(content =>
                            {
                                content.OpenComponent<MudGrid>(32);
                                content.AddComponentParameter(33, "Spacing", 2);
                                content.AddAttribute(34, "ChildContent", (RenderFragment)(grid =>
                                {
                                    grid.OpenComponent<MudItem>(35);
                                    grid.AddComponentParameter(36, "xs", 12);
                                    grid.AddAttribute(37, "ChildContent", (RenderFragment)(field =>
                                    {
                                        field.OpenComponent<FormTextField<int>>(38);
                                        field.AddComponentParameter(39, "Label", "Rok");
                                        field.AddComponentParameter(40, "Value", mModel.DateYear);
                                        // Value and ValueChanged together make a two-way binding:
                                        // a typed number is stored in mModel.DateYear and comes
                                        // back as Value on the next render.
                                        field.AddComponentParameter(41, "ValueChanged", EventCallback.Factory.Create<int>(this, value => mModel.DateYear = value));
                                        field.CloseComponent();
                                    }));
                                    grid.CloseComponent();
                                    // The validator checks mModel against its data annotation
                                    // attributes, and ValidationSummary lists the resulting
                                    // messages under the field.
                                    grid.OpenComponent<DataAnnotationsValidator>(43);
                                    grid.CloseComponent();
                                    grid.OpenComponent<ValidationSummary>(45);
                                    grid.CloseComponent();
                                }));
                                content.CloseComponent();
                            }));
                            card.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    form.CloseComponent();
                    form.OpenComponent<FormButton>(47);
                    form.AddComponentParameter(48, "ButtonType", ButtonType.Submit);
                    form.AddComponentParameter(49, "DisableElevation", "true");
                    form.AddAttribute(50, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(51, "Zapisz");
                    }));
                    form.CloseComponent();
                }));
                container.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// A new record needs no preparation; the form keeps the empty DataYearDto created with the
    /// field.
    /// </summary>
    protected override async Task CpnInsert()
    {
    }

    protected override async Task CpnUpdate(long pModelId)
    {
        // The record id goes into the URL path. A null result falls back to an empty DTO on the
        // next line, so the form never binds to null.
        var json = await GetFromJsonAsync<DataYearDto>($"api/config/datayears/{pModelId}");
        mModel = json ?? new DataYearDto();
    }
    protected override async Task CpnInitialized()
    {
        // Only requests a re-render; no data is loaded here.
        StateHasChanged();
    }
    private async Task OnValidSubmit()
    {
        
        try
        {
            // The whole mModel is serialized as JSON and posted to the same address pattern used
            // for loading, with the id taken from the base class's mModelId.
            var response = await _httpClient.PostAsJsonAsync($"api/config/datayears/{mModelId}", mModel);

            if (response.IsSuccessStatusCode)
            {
                // Only a success status reaches this read; a failed status is reported below as a
                // lost connection.
                var res = await response.Content.ReadFromJsonAsync<BaseResponse>();
                // Success decides the outcome, and Msg carries the server's reason when the save
                // was refused.
                if (res.Success)
                {
                    SnackbarSuccess("Dane zostały zapisane");
                }
                else
                {
                    // A refused save with an empty Msg shows no message, so the user sees nothing
                    // happen.
                    if (res.Msg != "")
                    {
                        SnackbarWarning(res.Msg);
                    }
                }
            }
            else
            {
                _snackbar.Add("Brak połączenia...", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            // Any network or JSON error is written to the console and shown as a lost
            // connection.
            Console.WriteLine(ex.Message);
            _snackbar.Add("Brak połączenia...", Severity.Error);
        }
        // Re-renders after every outcome, the error paths included.
        StateHasChanged();
    }
}
