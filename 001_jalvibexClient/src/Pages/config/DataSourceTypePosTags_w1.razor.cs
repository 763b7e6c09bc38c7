/*
 * Edit form that links a tag to a POS data source type, with the whole form tree built by hand
 * through RenderTreeBuilder. CpnInitialized loads the "Tags" dictionary that fills the select.
 * Editing an existing record goes through CpnUpdate, which fetches the DTO and rebuilds the
 * EditContext around it. A valid submit posts the chosen tag id and the data source type id, not
 * the DTO itself.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.Net.Http.Json;
using dto;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;


namespace jalvibex.Client.Pages.config;

public class BranchDataSourceTypePosTags_w1 : CpnBase
{
    [Inject] private IAppDataService AppDataService { get; set; }
    [Inject] private IDialogService DialogService { get; set; } = default!;

    /// <summary>
    /// Replaced by CpnUpdate; editContext must be rebuilt after every replacement, because an
    /// EditContext keeps the model instance it was created with.
    /// </summary>
    DataSourceTypePosTagsDto mModel = new();
    private List<DictionaryDto> mDictionary = new();


    FilterDto mFilters = new();
    /// <summary>
    /// Created for the empty model in OnInitializedAsync and again in CpnUpdate for the fetched
    /// model.
    /// </summary>
    private EditContext editContext;

    public bool insertmode = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CpfBreadcrumbs>(0);
        builder.CloseComponent();
        builder.OpenComponent<FormPaper>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderEditForm);
        builder.CloseComponent();
    }

    private void RenderEditForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CpnEditForm>(0);
        builder.AddAttribute(1, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
        builder.AddAttribute(2, "EditContext", editContext);
        builder.AddAttribute(3, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
        // CpnEditForm expects a RenderFragment<EditContext>; the context argument is ignored and
        // the same content fragment is returned every time.
        builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => (RenderFragment)RenderFormContent));
        builder.CloseComponent();
    }

    private void RenderFormContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataAnnotationsValidator>(0);
        builder.CloseComponent();
        builder.OpenComponent<FormGrid>(1);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            gridBuilder.OpenComponent<MudItem>(0);
            gridBuilder.AddAttribute(1, "xs", 12);
            gridBuilder.AddAttribute(2, "ChildContent", (RenderFragment)RenderFormContainer);
            gridBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderFormContainer(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormContainerSmall>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)RenderFormCard);
        builder.CloseComponent();

        builder.OpenComponent<FormPaperButtons>(2);
        builder.AddAttribute(3, "mModel", mModelId);
        builder.AddAttribute(4, "OnCancel", EventCallback.Factory.Create(this, OnExit));
        builder.AddAttribute(5, "flag", flags);
        builder.CloseComponent();
    }

    private void RenderFormCard(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormCard>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(cardBuilder =>
        {
            cardBuilder.OpenComponent<MudCardContent>(0);
            cardBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<MudGrid>(0);
                contentBuilder.AddAttribute(1, "Spacing", 2);
                contentBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(rowBuilder =>
                {
                    rowBuilder.OpenComponent<MudItem>(0);
                    rowBuilder.AddAttribute(1, "xs", 12);
                    rowBuilder.AddAttribute(2, "ChildContent", (RenderFragment)RenderTagSelect);
                    rowBuilder.CloseComponent();
                }));
                contentBuilder.CloseComponent();
            }));
            cardBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderTagSelect(RenderTreeBuilder builder)
    {
        builder.OpenComponent<FormSelect<long?>>(0);
        builder.AddAttribute(1, "Label", "Tagi:");
        builder.AddAttribute(2, "Value", mModel.DataSourceTypePosTagId);
        // Writes the chosen key straight into mModel, and OnValidSubmit reads it from there;
        // without this callback the select would not change the posted value.
        builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => mModel.DataSourceTypePosTagId = value));
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(optionsBuilder =>
        {
            // mDictionary is empty until CpnInitialized completes, so the select has no options on
            // the first render.
            foreach (var item in mDictionary)
            {
                optionsBuilder.OpenComponent<FormSelectItem<long?>>(0);
                // The cast to long? matches the FormSelect<long?> type parameter, so an option's
                // value can equal mModel.DataSourceTypePosTagId.
                optionsBuilder.AddAttribute(1, "Value", (long?)item.Key);
                optionsBuilder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, item.Value)));
                optionsBuilder.CloseComponent();
            }
        }));
        builder.CloseComponent();
    }

    private async Task OnExit()
    {
        // This URL fits the parent page's route with menuId 2 and mId set to mObject3, so that
        // page's Menu selects its "W2" tag list on return.
        _navigationManager.NavigateTo($"/config/2/menu/2/company/{mObject1}/menu/2/branch/{mObject2}/menu/2/datasourcetypepos/{mObject3}", false);

    }

    protected override async Task OnInitializedAsync()
    {
        editContext = new EditContext(mModel);
    }

    protected override async Task CpnInsert()
    {
        insertmode = true;
    }

    protected override async Task CpnUpdate(long pModelId)
    {
        // Creates a new model instance, which is why the EditContext is rebuilt on the next line.
        mModel = await GetFromJsonAsync<DataSourceTypePosTagsDto>($"api/config/datasourcetypepostags/{pModelId}");
        editContext = new EditContext(mModel);
        // The lambda reads the mModel field when a field changes, not when the handler is
        // attached.
        editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);
    }

    protected override async Task CpnInitialized()
    {
        // StateHasChanged re-renders the select after the await, so the loaded options appear.
        mDictionary = await GetDictionary("Tags");
        StateHasChanged();

    }

    async Task OnInvalidSubmit()
    {
    }

    async Task OnValidSubmit()
    {
        try
        {
            // The body is a FilterDto: ParamLong2 carries the data source type id and ParamLong1
            // carries the selected tag id, which may be null if nothing was chosen.
            mFilters.ParamLong2 = (long?)mObject3;
            mFilters.ParamLong1 = mModel.DataSourceTypePosTagId;
            // "{ValueLong}" is concatenated outside the interpolated string, so the braces stay
            // literal text in the path handed to PostAsJsonAsync.
            await PostAsJsonAsync($"api/config/datasourcetypepostags/{mModelId}", mFilters, $"/config/2/menu/2/company/{mObject1}/menu/2/branch/{mObject2}/menu/2/datasourcetypepos/{mObject3}/datasourcetypepostags/" + "{ValueLong}");
        }
        catch (Exception ex)
        {
            // PostAsJsonAsync tells the user of a failed save; other errors are only written to
            // the console.
            Console.WriteLine(ex.Message);
        } 
        // Runs whether or not the post threw, so the form re-renders in both cases.
        StateHasChanged();
    }
}
