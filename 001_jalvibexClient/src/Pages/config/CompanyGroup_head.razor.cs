/*
 * Renders the company group header form: breadcrumbs, then a paper holding an edit form with one
 * validated text field for the full name (NameF) and a buttons bar. OnInitializedAsync first gives
 * the form an EditContext over an empty DTO so it can render. CpnUpdate later replaces mModel with
 * the record read from api/config/companygroup/{id} and builds a new context over it. Field edits
 * write into mModel, a valid submit sends it back through the base PostAsJsonAsync, and cancel
 * returns to /config/1.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Linq.Expressions;

namespace jalvibex.Client.Pages.config
{
    public class CompanyGroup_head : CpnBase
    {
        [Inject] private IAppDataService AppDataService { get; set; }
        [Inject] private IDialogService DialogService { get; set; } = null;

        /// <summary>
        /// Must wrap the current mModel; CpnUpdate rebuilds it after replacing the model, and the
        /// form picks up the new instance on the next render.
        /// </summary>
        private EditContext editContext;
        // controls names
        private List<string> controls = new List<string>();
        //dzane
        private dto.CompanyGroupDto mModel = new();

        /// <summary>
        /// Sequence numbers are fixed literals and each is used once, which lets the renderer diff
        /// the nested fragments between renders.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CpfBreadcrumbs>(0);
            builder.CloseComponent();
            builder.OpenComponent<FormPaper>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<CpnEditForm>(4);
                paper.AddAttribute(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                paper.AddAttribute(6, "EditContext", editContext);
                paper.AddAttribute(7, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
                paper.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    // Checks mModel's data annotation attributes, so submit goes to OnValidSubmit
                    // only when they pass.
                    form.OpenComponent<DataAnnotationsValidator>(9);
                    form.CloseComponent();
                    form.OpenComponent<FormGrid>(11);
                    form.AddAttribute(12, "ChildContent", (RenderFragment)(grid =>
                    {
                        grid.OpenComponent<MudItem>(13);
                        grid.AddAttribute(14, "xs", 12);
                        grid.AddAttribute(15, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<FormContainerSmall>(16);
                            item.AddAttribute(17, "ChildContent", (RenderFragment)(container =>
                            {
                                container.OpenComponent<FormCard>(18);
                                container.AddAttribute(19, "ChildContent", (RenderFragment)(card =>
                                {
                                    card.OpenComponent<MudCardContent>(20);
                                    card.AddAttribute(21, "ChildContent", (RenderFragment)(content =>
                                    {
                                        content.OpenComponent<MudGrid>(22);
                                        content.AddAttribute(23, "Spacing", 2);
                                        content.AddAttribute(24, "ChildContent", (RenderFragment)(fields =>
                                        {
                                            fields.OpenComponent<MudItem>(25);
                                            fields.AddAttribute(26, "xs", 12);
                                            fields.AddAttribute(27, "ChildContent", (RenderFragment)(field =>
                                            {
                                                field.OpenComponent<FormTextField<string>>(28);
                                                field.AddAttribute(29, "Label", "Nazwa Pełna:");
                                                // Identifies NameF in the EditContext so validation
                                                // messages for it appear at this field.
                                                field.AddAttribute(30, "For", (Expression<Func<string>>)(() => mModel.NameF));
                                                field.AddAttribute(31, "Value", mModel.NameF);
                                                // Writes the typed text straight into mModel, the
                                                // object the EditContext wraps, so validation and
                                                // the posted body see it.
                                                field.AddAttribute(32, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.NameF = value));
                                                field.CloseComponent();
                                            }));
                                            fields.CloseComponent();
                                        }));
                                        content.CloseComponent();
                                    }));
                                    card.CloseComponent();
                                }));
                                container.CloseComponent();
                            }));
                            item.CloseComponent();
                            // The buttons bar gets the base mModelId and flags; its cancel action
                            // runs OnExit.
                            item.OpenComponent<FormPaperButtons>(34);
                            item.AddAttribute(35, "mModel", mModelId);
                            item.AddAttribute(36, "OnCancel", EventCallback.Factory.Create(this, OnExit));
                            item.AddAttribute(37, "flag", flags);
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

        //FormPaperButtons
        private async Task OnExit()
        {
            // Client-side navigation back to the configuration list, with no forced reload and no
            // history entry replaced.
            _navigationManager.NavigateTo("/config/1", false, false);
        }

        protected override async Task OnInitializedAsync()
        {
            // Gives the form a context over the empty DTO so it can render before any record is
            // loaded.
            editContext = new EditContext(mModel);
        }

        protected override async Task CpnInsert()
        {
        }

        protected override async Task CpnUpdate(long pModelId)
        {
            // Replaces the model object, so the old EditContext no longer points at it and has to
            // be rebuilt next.
            mModel = await GetFromJsonAsync<dto.CompanyGroupDto>($"api/config/companygroup/{pModelId}");
            editContext = new EditContext(mModel);
            // The handler reads the mModel field when it fires, so it receives the model the
            // current context wraps.
            editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);
        }

        protected override async Task CpnInitialized()
        {
            StateHasChanged();
        }

        //FORMULARZ
        private async Task OnInvalidSubmit()
        {
        }

        private async Task OnValidSubmit()
        {
            try
            {
                // Sends the edited model to the same address pattern it was read from, keyed by
                // mModelId; the third argument is a page route template with a {ValueLong}
                // placeholder.
                await PostAsJsonAsync($"api/config/companygroup/{mModelId}", mModel, "/config/1/companygroup/{ValueLong}");
            }
            catch (Exception ex)
            {
                // PostAsJsonAsync tells the user of a failed save; other errors are only written to
                // the console.
                Console.WriteLine(ex.Message);
            }
            // Re-renders whether the save succeeded or threw.
            StateHasChanged();
        }
    }
}
