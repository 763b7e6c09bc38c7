/*
 * Renders an edit form for one company record, built directly on the render tree as breadcrumbs, a
 * paper, an edit form, a grid and a card holding a group select and five text fields. Base-class
 * hooks drive the data: CpnInitialized fills the group list, CpnUpdate fetches the record and
 * rebuilds the EditContext, and CpnInsert only sets insertmode. mModel and editContext are shared
 * by every render method, and each field reads and writes mModel directly, so a re-render shows
 * whichever model is current. A valid submit posts mModel back to the API, and cancel navigates to
 * /config/2.
 */
using System.Linq.Expressions;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using static System.Net.WebRequestMethods;

#pragma warning disable CS8618
namespace jalvibex.Client.Pages.config
{
    public class Company_head
        : CpnBase
    {
        [Inject]
        private IDialogService DialogService { get; set; } = null;

        /// <summary>
        /// Bound to the edit form. OnInitializedAsync and CpnUpdate each replace it, and it has to
        /// wrap the same object as mModel so validation sees the values the fields write.
        /// </summary>
        EditContext editContext;

        [Inject] private IAppDataService AppDataService { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CpfBreadcrumbs>(0);
            builder.CloseComponent();
            builder.OpenComponent<FormPaper>(1);
            // Passed as a method group, so the form is rebuilt from the current mModel and
            // editContext each time FormPaper renders.
            builder.AddAttribute(2, "ChildContent", (RenderFragment)RenderForm);
            builder.CloseComponent();
        }

        private void RenderForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CpnEditForm>(0);
            builder.AddComponentParameter(1, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
            // The form gets a context rather than a model, so after CpnUpdate swaps in a new
            // context the next render hands that one over.
            builder.AddComponentParameter(2, "EditContext", editContext);
            builder.AddComponentParameter(3, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
            // The form's context argument is ignored. The body reads the component's own
            // editContext and mModel instead.
            builder.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => RenderFormBody));
            builder.CloseComponent();
        }

        private void RenderFormBody(RenderTreeBuilder builder)
        {
            // Checks mModel against its data annotations on submit, which decides whether
            // OnValidSubmit or OnInvalidSubmit runs.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenComponent<FormGrid>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddComponentParameter(1, "xs", 12);
                grid.AddAttribute(2, "ChildContent", (RenderFragment)RenderFormContent);
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderFormContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<FormContainerSmall>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(container =>
            {
                container.OpenComponent<FormCard>(0);
                container.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
                {
                    card.OpenComponent<MudCardContent>(0);
                    card.AddAttribute(1, "ChildContent", (RenderFragment)(content =>
                    {
                        content.OpenComponent<MudGrid>(0);
                        content.AddComponentParameter(1, "Spacing", 2);
                        content.AddAttribute(2, "ChildContent", (RenderFragment)RenderFields);
                        content.CloseComponent();
                    }));
                    card.CloseComponent();
                }));
                container.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<FormPaperButtons>(2);
            builder.AddComponentParameter(3, "mModel", mModelId);
            builder.AddComponentParameter(4, "OnCancel", EventCallback.Factory.Create(this, OnExit));
            builder.AddComponentParameter(5, "flag", flags);
            builder.CloseComponent();
        }

        private void RenderFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "xs", 12);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<FormSelect<long?>>(0);
                item.AddComponentParameter(1, "Label", "Grupa Kapitałowa");
                // For ties validation messages for CompanyGroupId to this select, while Value and
                // ValueChanged do the two-way binding.
                item.AddComponentParameter(2, "For", (Expression<Func<long?>>)(() => mModel.CompanyGroupId));
                item.AddComponentParameter(3, "Value", mModel.CompanyGroupId);
                item.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => mModel.CompanyGroupId = value));
                item.AddAttribute(5, "ChildContent", (RenderFragment)(options =>
                {
                    // One option per dictionary entry, using its Key as a nullable long. While
                    // mDictionary is still the empty list from its initializer, the select has no
                    // options.
                    foreach (var dictionaryItem in mDictionary)
                    {
                        options.OpenComponent<FormSelectItem<long?>>(0);
                        options.AddComponentParameter(1, "Value", (long?)dictionaryItem.Key);
                        options.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, dictionaryItem.Value)));
                        options.CloseComponent();
                    }
                }));
                item.CloseComponent();
            }));
            builder.CloseComponent();

            // Each call owns a block of ten sequence numbers and uses three of them. The call at
            // 10 uses 10 to 12 and the one at 20 uses 20 to 22, so the blocks never overlap and
            // stay clear of 0 to 2 used by the select.
            AddTextField(builder, 10, "Nazwa:", () => mModel.NameS, mModel.NameS, value => mModel.NameS = value);
            AddTextField(builder, 20, "Nazwa Pełna:", () => mModel.NameF, mModel.NameF, value => mModel.NameF = value);
            // The address passes no For expression, so AddTextField leaves the For parameter unset
            // for that field.
            AddTextField(builder, 30, "Adres:", null, mModel.Adress, value => mModel.Adress = value);
            AddTextField(builder, 40, "NIP:", () => mModel.Nip, mModel.Nip, value => mModel.Nip = value);
            AddTextField(builder, 50, "Kod:", () => mModel.CodeC, mModel.CodeC, value => mModel.CodeC = value);
        }

        /// <summary>
        /// Builds one full-width text field item, and the caller must leave sequence + 2 free
        /// before the next block. Value is captured when the tree is built and edits return through
        /// setter, so the shown value changes only on the next render.
        /// </summary>
        private void AddTextField(RenderTreeBuilder builder, int sequence, string label, Expression<Func<string>> field, string value, Action<string> setter)
        {
            builder.OpenComponent<MudItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "xs", 12);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(item =>
            {
                item.OpenComponent<FormTextField<string>>(0);
                item.AddComponentParameter(1, "Label", label);
                if (field != null) item.AddComponentParameter(2, "For", field);
                item.AddComponentParameter(3, "Value", value);
                item.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
                item.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private async Task OnExit()
        {
            // Navigates to /config/2 without posting mModel.
            _navigationManager.NavigateTo("/config/2");
        }

        protected override async Task OnInitializedAsync()
        {

            // Gives the form a context over the initial empty CompanyDto, so it can render before
            // any record is loaded. CpnInsert does not replace this context.
            editContext = new EditContext(mModel);

        }

        protected override async Task CpnInsert()
        {
            insertmode = true;

        }

        protected override async Task CpnUpdate(long pModelId)
        {
            // Replaces mModel with the record fetched by id. The context is rebuilt right after
            // because the old one still wraps the previous object.
            mModel = await this.GetFromJsonAsync<CompanyDto>($"api/config/company/{pModelId}");
            editContext = new EditContext(mModel);
            // Field changes are forwarded, together with the loaded model, to
            // EditContext_OnFieldChanged. This handler is attached only on the update path, not
            // for a new record.
            editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);

        }



        protected override async Task CpnInitialized()
        {
            // Loads the company group entries for the select. StateHasChanged re-renders so the
            // options appear once the await finishes.
            mDictionary = await GetDictionary("CompanyGroup");
            StateHasChanged();
        }

        private async Task OnInvalidSubmit()
        {
        }

        private async Task OnValidSubmit()
        {
            try
            {

                // Sends the whole model to a URL ending in mModelId. The third argument is a plain
                // string without the $ prefix, so its braces are passed as written.
                await this.PostAsJsonAsync<CompanyDto>($"api/config/company/{mModelId}", mModel, "/config/2/menu/1/company/{ValueLong}");

            }
            catch (System.Exception e)
            {
                // PostAsJsonAsync tells the user of a failed save; other failures are only written
                // to the console, and the re-render below still runs.
                System.Console.WriteLine(e.Message);
            }


            // Runs after a successful save and after a caught exception alike, so the form
            // re-renders in both cases.
            StateHasChanged();
        }

        CompanyDto mModel = new CompanyDto();
        List<DictionaryDto> mDictionary = new List<DictionaryDto>();

        /// <summary>
        /// Set to true only by CpnInsert; CpnUpdate leaves it false.
        /// </summary>
        public bool insertmode = false;
    }
}
