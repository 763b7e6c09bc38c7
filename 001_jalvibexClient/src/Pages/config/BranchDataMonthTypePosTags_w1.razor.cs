/*
 * Renders a one-field edit form where the user picks a tag from a dictionary list, then posts that
 * choice to the config API. The render tree nests a breadcrumb bar, a paper and an edit form bound
 * to editContext. Inside the form is a select whose options come from mDictionary and whose value
 * writes straight into mModel.DataMonthTypePosTagId. CpnInitialized fills the options, and
 * CpnUpdate replaces mModel and editContext with data loaded by id. OnValidSubmit copies the
 * selected id and mObject3 into a FilterDto for the POST, and the cancel path is a route built
 * from mObject1, mObject2 and mObject3.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using jalvibex.Shared;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Text.Json;

namespace jalvibex.Client.Pages.config;

public class BranchDataMonthTypePosTags_w1 : CpnBase
{
    /// <summary>
    /// Handed to CpnEditForm on each render; it must wrap the current mModel, so code that replaces
    /// mModel also rebuilds this.
    /// </summary>
    private EditContext editContext;
    DataMonthTypePosTagDto mModel = new();
    /// <summary>
    /// Source of the select options: Key is the stored value and Value the shown text. It starts
    /// empty, so the select first renders with no options until CpnInitialized loads it.
    /// </summary>
    List<DictionaryDto> mDictionary = new();
    /// <summary>
    /// Reused request body for OnValidSubmit, which sets only ParamLong1 and ParamLong2.
    /// </summary>
    FilterDto mFilters = new();
    [Inject] IDialogService DialogService { get; set; } = default;
    public bool insertmode = false;
    [Inject] IAppDataService AppDataService { get; set; }

    /// <summary>
    /// Built by hand with RenderTreeBuilder. Blazor's diff matches frames between renders by these
    /// fixed sequence numbers, so keep them in source order when editing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CpfBreadcrumbs>(0);
        builder.CloseComponent();
        builder.AddMarkupContent(1, "\n\n");
        builder.OpenComponent<FormPaper>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<CpnEditForm>(4);
            paper.AddComponentParameter(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
            paper.AddComponentParameter(6, "EditContext", editContext);
            paper.AddComponentParameter(7, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
            paper.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                form.OpenComponent<DataAnnotationsValidator>(9);
                form.CloseComponent();
                form.AddMarkupContent(10, "\n        ");
                form.OpenComponent<FormGrid>(11);
                form.AddAttribute(12, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(13);
                    grid.AddComponentParameter(14, "xs", 12);
                    grid.AddAttribute(15, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<FormContainerSmall>(16);
                        item.AddAttribute(17, "ChildContent", (RenderFragment)(container =>
                        {
                            container.OpenComponent<FormCard>(18);
                            container.AddAttribute(19, "ChildContent", (RenderFragment)(card =>
                            {
                                card.OpenComponent<MudCardContent>(20);
                                card.AddAttribute(21, "ChildContent", (RenderFragment)(cardContent =>
                                {
                                    cardContent.OpenComponent<MudGrid>(22);
                                    cardContent.AddComponentParameter(23, "Spacing", 2);
                                    cardContent.AddAttribute(24, "ChildContent", (RenderFragment)(innerGrid =>
                                    {
                                        innerGrid.OpenComponent<MudItem>(25);
                                        innerGrid.AddComponentParameter(26, "xs", 12);
                                        innerGrid.AddAttribute(27, "ChildContent", (RenderFragment)(innerItem =>
                                        {
                                            innerItem.OpenComponent<FormSelect<long?>>(28);
                                            innerItem.AddComponentParameter(29, "Label", "Tagi:");
                                            innerItem.AddComponentParameter(30, "Value", mModel.DataMonthTypePosTagId);
                                            // Manual two-way binding: the select reports its
                                            // choice here, the model field is set directly, and
                                            // the next render passes it back as Value.
                                            innerItem.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => mModel.DataMonthTypePosTagId = value));
                                            innerItem.AddAttribute(32, "ChildContent", (RenderFragment)(select =>
                                            {
                                                // Each entry reuses sequence numbers 33 to 36, which
                                                // Blazor accepts inside a loop.
                                                foreach (var entry in mDictionary)
                                                {
                                                    select.OpenComponent<FormSelectItem<long?>>(33);
                                                    select.AddComponentParameter(34, "Value", entry.Key);
                                                    select.AddAttribute(35, "ChildContent", (RenderFragment)(option =>
                                                    {
                                                        option.AddContent(36, entry.Value);
                                                    }));
                                                    select.CloseComponent();
                                                }
                                            }));
                                            innerItem.CloseComponent();
                                        }));
                                        innerGrid.CloseComponent();
                                    }));
                                    cardContent.CloseComponent();
                                }));
                                card.CloseComponent();
                            }));
                            container.CloseComponent();
                        }));
                        // Closes FormContainerSmall, so the buttons below sit beside the card
                        // inside the same full-width MudItem, not inside the card.
                        item.CloseComponent();
                        item.AddMarkupContent(37, "\n\n                ");
                        item.OpenComponent<FormPaperButtons>(38);
                        item.AddComponentParameter(39, "mModel", mModelId);
                        item.AddComponentParameter(40, "OnCancel", EventCallback.Factory.Create(this, OnExit));
                        item.AddComponentParameter(41, "flag", flags);
                        item.CloseComponent();
                    }));
                    grid.CloseComponent();
                }));
                form.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    async Task OnExit()
    {
        // Navigation only; the edited model is not saved.
        _navigationManager.NavigateTo($"/config/2/menu/2/company/{mObject1}/menu/3/branch/{mObject2}/menu/2/datamonthtypepos/{mObject3}", false, false);
    }

    #region form behaviour

    protected override async Task OnInitializedAsync()
    {
        // *** EditContext ***************************************
        editContext = new EditContext(mModel);
    }
    protected override async Task CpnInsert()
    {
        insertmode = true;
    }

    protected override async Task CpnUpdate(long pModelId)
    {
            // Replaces mModel with a new object while the old EditContext still wraps the old one,
            // hence the rebuild below.
            mModel = await GetFromJsonAsync<DataMonthTypePosTagDto>($"api/config/datamonthtypepostags/{pModelId}");

        // *** EditContext ***************************************
        editContext = new EditContext(mModel);
        // The lambda reads the mModel field when the event fires, which at that point is the
        // loaded instance.
        editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);

    }

    protected override async Task CpnInitialized()
    {
        mDictionary = await GetDictionary("MonthTags");

        // Needed because the options arrive after the first render; without it the select can stay
        // empty until something else re-renders.
        StateHasChanged();

    }

    async Task OnInvalidSubmit()
    {
    }

    async Task OnValidSubmit()
    {

        try
        {
            // ParamLong2 gets the value that also forms the last segment of the routes. ParamLong1
            // gets the chosen tag id, which is null if nothing was picked.
            mFilters.ParamLong2 = (long?)mObject3;
            mFilters.ParamLong1 = mModel.DataMonthTypePosTagId;

            // The doubled braces yield the literal text {ValueLong} in the third argument instead
            // of an interpolated value. The id in the API URL is mModelId.
            await PostAsJsonAsync<FilterDto>($"api/config/datamonthtypepostags/{mModelId}",mFilters,
                $"/config/2/menu/2/company/{mObject1}/menu/3/branch/{mObject2}/menu/2/datamonthtypepos/{mObject3}/datamonthtypepostags/{{ValueLong}}");

        }
        catch (Exception ex)
        {
            // Errors are only written to the console and the user sees no message.
            Console.WriteLine(ex.Message);
        }
        // Re-renders whether the post succeeded or threw.
        StateHasChanged();
    }

    #endregion


}
