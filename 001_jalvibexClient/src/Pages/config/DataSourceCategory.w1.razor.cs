/*
 * Shows a breadcrumb bar and a small edit form for a data source category, binding its code, name
 * and type fields to an in-memory DTO and posting that DTO back to the config API. CpnUpdate
 * replaces the DTO with the record fetched for a given id, while CpnInsert leaves the fresh
 * instance created with the component, so the form starts empty for a new record. CpnInitialized
 * loads the category dictionary and asks for a re-render. A valid submit posts the whole DTO to
 * the endpoint keyed by mModelId and reports the outcome through snackbars.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using jalvibex.Shared.RequestResponse;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Linq.Expressions;

namespace jalvibex.Client.Pages.config;

public class DataSourceCategory_w1 : CpnBase
{
    /// <summary>
    /// Bound directly by the form fields and replaced wholesale in CpnUpdate, so every render reads
    /// whichever instance is current.
    /// </summary>
    private DataSourceCategoryDto mModel = new();
    [Inject] private IAppDataService AppDataService { get; set; }
    /// <summary>
    /// Holds the entries returned by GetDictionary for the "DataSourceCategory" key.
    /// </summary>
    private List<DictionaryDto> mDictionary = new();

    /// <summary>
    /// Hand-written render tree: each Open must be matched by a Close, and the sequence numbers are
    /// fixed literals so Blazor can diff successive renders by source position; computing or
    /// reusing them would confuse that diff.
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
                    // Breadcrumb items are read from the shared service on each render rather than
                    // kept in this component.
                    item.AddComponentParameter(12, "Items", AppDataService.Breadcrumb);
                    item.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();

        // The second paper holds the form and sits beside the breadcrumb paper at the root of this
        // component.
        builder.OpenComponent<CpnPaper>(13);
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<MudContainer>(15);
            paper.AddComponentParameter(16, "Class", "custom-config-form-small ml-0");
            paper.AddAttribute(17, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<CpnEditForm>(18);
                // Passing mModel as Model ties the form's edit context to the current DTO
                // instance; after CpnUpdate swaps the instance, the next render hands the new one
                // to the form.
                container.AddComponentParameter(19, "Model", mModel);
                // Submission is routed to OnValidSubmit, wrapped with this component as the
                // callback receiver.
                container.AddComponentParameter(20, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                // The child content is handed the form's EditContext, but the fields below bind to
                // mModel directly and never read it.
                container.AddAttribute(21, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<MudItem>(22);
                    form.AddComponentParameter(23, "xs", 12);
                    form.AddAttribute(24, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudCard>(25);
                        item.AddComponentParameter(26, "Elevation", 5);
                        item.AddComponentParameter(27, "Class", "custom-card");
                        item.AddAttribute(28, "ChildContent", (RenderFragment)(card =>
                        {
                            card.OpenComponent<MudCardContent>(29);
                            card.AddAttribute(30, "ChildContent", (RenderFragment)(cardContent =>
                            {
                                cardContent.OpenComponent<MudGrid>(31);
                                cardContent.AddComponentParameter(32, "Spacing", 2);
                                cardContent.AddAttribute(33, "ChildContent", (RenderFragment)(fields =>
                                {
                                    fields.OpenComponent<MudItem>(34);
                                    fields.AddComponentParameter(35, "xs", 12);
                                    fields.AddAttribute(36, "ChildContent", (RenderFragment)(field =>
                                    {
                                        field.OpenComponent<FormTextField<string>>(37);
                                        field.AddComponentParameter(38, "Label", "Kod");
                                        // Value and ValueChanged together form a manual two-way
                                        // binding: the field shows mModel.Code and each edit
                                        // writes straight back into the same DTO that is later
                                        // posted.
                                        field.AddComponentParameter(39, "Value", mModel.Code);
                                        field.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.Code = value));
                                        field.CloseComponent();
                                    }));
                                    fields.CloseComponent();

                                    fields.OpenComponent<MudItem>(41);
                                    fields.AddComponentParameter(42, "xs", 12);
                                    fields.AddAttribute(43, "ChildContent", (RenderFragment)(field =>
                                    {
                                        field.OpenComponent<FormTextField<string>>(44);
                                        field.AddComponentParameter(45, "Label", "Nazwa");
                                        // Only the Nazwa field gets a For expression pointing at
                                        // mModel.NameF, which lets the field identify the model
                                        // property whose validation messages belong to it.
                                        field.AddComponentParameter(46, "For", (Expression<Func<string>>)(() => mModel.NameF));
                                        field.AddComponentParameter(47, "Value", mModel.NameF);
                                        field.AddComponentParameter(48, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.NameF = value));
                                        field.CloseComponent();
                                    }));
                                    fields.CloseComponent();

                                    fields.OpenComponent<MudItem>(49);
                                    fields.AddComponentParameter(50, "xs", 12);
                                    fields.AddAttribute(51, "ChildContent", (RenderFragment)(field =>
                                    {
                                        field.OpenComponent<FormTextField<string>>(52);
                                        field.AddComponentParameter(53, "Label", "Typ");
                                        field.AddComponentParameter(54, "Value", mModel.Type);
                                        field.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.Type = value));
                                        field.CloseComponent();
                                    }));
                                    fields.CloseComponent();

                                    // The validator checks the DTO's data-annotation attributes
                                    // through the form's cascading EditContext and the summary
                                    // lists any failures; both must sit inside the form to receive
                                    // that context.
                                    fields.OpenComponent<DataAnnotationsValidator>(56);
                                    fields.CloseComponent();
                                    fields.OpenComponent<ValidationSummary>(57);
                                    fields.CloseComponent();
                                }));
                                cardContent.CloseComponent();
                            }));
                            card.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    form.CloseComponent();

                    form.OpenComponent<FormButton>(58);
                    // A submit-type button triggers the form's submit, so validation runs before
                    // OnValidSubmit is reached.
                    form.AddComponentParameter(59, "ButtonType", ButtonType.Submit);
                    form.AddComponentParameter(60, "DisableElevation", "true");
                    form.AddAttribute(61, "ChildContent", (RenderFragment)(button =>
                    {
                        button.AddContent(62, "Zapisz");
                    }));
                    form.CloseComponent();
                }));
                container.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task CpnInsert()
    {
    }

    protected override async Task CpnUpdate(long pModelId)
    {
        // Fetches the existing record by id and replaces the whole model, discarding any unsaved
        // edits.
        mModel = await GetFromJsonAsync<DataSourceCategoryDto>($"api/config/datasourcecategory/{pModelId}");
    }

    protected override async Task CpnInitialized()
    {
        mDictionary = await GetDictionary("DataSourceCategory");
        // Called after the awaited load so the component re-renders once the entries have arrived.
        StateHasChanged();
    }

    private async Task OnValidSubmit()
    {
        try
        {
            // Every save uses the same URL pattern with mModelId in the path and the full DTO
            // serialised as JSON in the body.
            var response = await _httpClient.PostAsJsonAsync($"api/config/datasourcecategory/{mModelId}", mModel);
            // A non-success status code is reported as a lost connection.
            if (response.IsSuccessStatusCode)
            {
                var res = await response.Content.ReadFromJsonAsync<BaseResponse>();
                // The Success flag in the response body chooses between the success and warning
                // snackbars, separately from the HTTP status checked above.
                if (res.Success)
                {
                    SnackbarSuccess("Dane zostały zapisane");
                }
                else
                {
                    // An empty message suppresses the warning, so a rejected save with no text
                    // shows no snackbar.
                    if (res.Msg != "")
                        SnackbarWarning(res.Msg);
                }
            }
            else
            {
                _snackbar.Add("Brak połączenia...", Severity.Error);
            }
        }
        catch (Exception ex)
        {
            // Network and deserialisation failures are written to the browser console and shown
            // as a lost connection.
            Console.WriteLine(ex.Message);
            _snackbar.Add("Brak połączenia...", Severity.Error);
        }

        // Runs after the success, failure and exception paths alike, so the UI refreshes once the
        // snackbar has been queued.
        StateHasChanged();
    }
}
