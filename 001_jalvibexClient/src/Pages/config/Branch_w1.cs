/*
 * Renders and drives an edit form for a company's branch (BranchDto), built by hand on a
 * RenderTreeBuilder. BuildRenderTree nests paper, edit form, grid and card, and BuildFields adds
 * the company select and four inputs, each writing straight back into mModel. CpnInitialized loads
 * the company dictionary and sets the breadcrumb. CpnUpdate fetches an existing branch, locks the
 * company select, and swaps in a new model and EditContext. A valid submit posts mModel through
 * PostAsJsonAsync, and OnExit returns to the company page named by mObject1.
 */
using System.Linq.Expressions;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace jalvibex.Client.Pages.config
{
    public class Branch_w1 : CpnBase
    {
        #region instances

        /// <summary>
        /// Used only to set the page breadcrumb in CpnInitialized.
        /// </summary>
        [Inject]
        private IAppDataService AppDataService { get; set; }
        #endregion

        #region operation methods

        private List<BreadcrumbItem> mBreadcrumb = new List<BreadcrumbItem>();
         
        #endregion

        #region layout

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diffing can match frames between
        /// renders. Keep them unique within each builder and unchanged when editing. The field rows
        /// use their own range in BuildFields.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CpfBreadcrumbs>(0);
            builder.CloseComponent();

            builder.OpenComponent<FormPaper>(2);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<CpnEditForm>(4);
                paper.AddComponentParameter(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                // Passes the current editContext field, so the form picks up the replacement built
                // in CpnUpdate on the next render.
                paper.AddComponentParameter(6, "EditContext", editContext);
                paper.AddComponentParameter(7, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
                // The form's EditContext argument goes unused; the body reads editContext and
                // mModel from the component itself.
                paper.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<DataAnnotationsValidator>(9);
                    form.CloseComponent();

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
                                    card.AddAttribute(21, "ChildContent", (RenderFragment)(content =>
                                    {
                                        content.OpenComponent<MudGrid>(22);
                                        content.AddComponentParameter(23, "Spacing", 2);
                                        // The method group becomes the grid's content, keeping the
                                        // field rows in BuildFields apart from the layout nesting.
                                        content.AddAttribute(24, "ChildContent", (RenderFragment)BuildFields);
                                        content.CloseComponent();
                                    }));
                                    card.CloseComponent();
                                }));
                                container.CloseComponent();
                            }));
                            item.CloseComponent();

                            // Sits in the same MudItem as the card, below it, and receives the
                            // record id, the cancel handler and the flags.
                            item.OpenComponent<FormPaperButtons>(75);
                            item.AddComponentParameter(76, "mModel", mModelId);
                            item.AddComponentParameter(77, "OnCancel", EventCallback.Factory.Create(this, OnExit));
                            item.AddComponentParameter(78, "flag", flags);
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

        private void BuildFields(RenderTreeBuilder fields)
        {
            fields.OpenComponent<MudItem>(25);
            fields.AddComponentParameter(26, "xs", 12);
            fields.AddAttribute(27, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<FormSelect<long?>>(28);
                cell.AddComponentParameter(29, "Label", "Spółka");
                cell.AddComponentParameter(30, "Disabled", isDisabled);
                // The For expression tells the form which model property the select stands for, so
                // DataAnnotationsValidator messages for CompanyId appear under it.
                cell.AddComponentParameter(31, "For", (Expression<Func<long?>>)(() => mModel.CompanyId));
                cell.AddComponentParameter(32, "Value", mModel.CompanyId);
                // Value plus ValueChanged is manual two-way binding: the callback writes into
                // mModel, and the next render passes the new value back in.
                cell.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => mModel.CompanyId = value));
                cell.AddAttribute(34, "ChildContent", (RenderFragment)(options =>
                {
                    foreach (var company in mDictionary)
                    {
                        // Only entries whose Key equals mObject1 become options, so the select
                        // offers just the company from the route rather than the whole dictionary.
                        if (company.Key == (long?)mObject1)
                        {
                            options.OpenComponent<FormSelectItem<long?>>(35);
                            options.AddComponentParameter(36, "Value", company.Key);
                            options.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, company.Value)));
                            options.CloseComponent();
                        }
                    }
                }));
                cell.CloseComponent();
            }));
            fields.CloseComponent();

            fields.OpenComponent<MudItem>(40);
            fields.AddComponentParameter(41, "xs", 12);
            fields.AddAttribute(42, "ChildContent", (RenderFragment)(cell =>
            {
                // Unlike the other inputs, this one has no For expression, so no validation
                // message is tied to Lp.
                cell.OpenComponent<FormTextField<int?>>(43);
                cell.AddComponentParameter(44, "Label", "Lp:");
                cell.AddComponentParameter(45, "Value", mModel.Lp);
                cell.AddComponentParameter(46, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => mModel.Lp = value));
                cell.CloseComponent();
            }));
            fields.CloseComponent();

            fields.OpenComponent<MudItem>(48);
            fields.AddComponentParameter(49, "xs", 12);
            fields.AddAttribute(50, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<FormTextField<string>>(51);
                cell.AddComponentParameter(52, "Label", "Nazwa:");
                cell.AddComponentParameter(53, "For", (Expression<Func<string>>)(() => mModel.Name));
                cell.AddComponentParameter(54, "Value", mModel.Name);
                cell.AddComponentParameter(55, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.Name = value));
                cell.CloseComponent();
            }));
            fields.CloseComponent();

            fields.OpenComponent<MudItem>(57);
            fields.AddComponentParameter(58, "xs", 12);
            fields.AddAttribute(59, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<FormTextField<string>>(60);
                cell.AddComponentParameter(61, "Label", "Nazwa Pełna:");
                cell.AddComponentParameter(62, "For", (Expression<Func<string>>)(() => mModel.NameF));
                cell.AddComponentParameter(63, "Value", mModel.NameF);
                cell.AddComponentParameter(64, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.NameF = value));
                cell.CloseComponent();
            }));
            fields.CloseComponent();

            fields.OpenComponent<MudItem>(66);
            fields.AddComponentParameter(67, "xs", 12);
            fields.AddAttribute(68, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<FormTextField<string>>(69);
                cell.AddComponentParameter(70, "Label", "Kod:");
                cell.AddComponentParameter(71, "For", (Expression<Func<string>>)(() => mModel.CodeF));
                cell.AddComponentParameter(72, "Value", mModel.CodeF);
                cell.AddComponentParameter(73, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.CodeF = value));
                cell.CloseComponent();
            }));
            fields.CloseComponent();
        }

        #endregion

        #region CpnBase methods

        private async Task OnExit()
        {
            // NavigateTo with forceLoad false and replace false navigates within the app and adds
            // a history entry. With mObject1 = 3 the target is "/config/2/menu/2/company/3".
            _navigationManager.NavigateTo($"/config/2/menu/2/company/{mObject1}", false, false);
        }
      
        private BranchDto mModel = new BranchDto();
        private List<DictionaryDto> mDictionary = new List<DictionaryDto>();
        private List<string> controls = new List<string>();
        public bool isDisabled = false;

        [Inject]
        private HttpClient Http { get; set; }
        = null!;

       
        #endregion
        protected override async Task OnInitializedAsync()
        {
            // Binds validation to the blank model. Any code that replaces mModel must also build a
            // new EditContext, or edits would reach the new object while validation still tracked
            // the old one.
            editContext = new EditContext(mModel);

        }

        private EditContext editContext;
        /// <summary>
        /// Adds nothing, so a new branch starts from the blank model and context built in
        /// OnInitializedAsync.
        /// </summary>
        protected override async Task CpnInsert()
        {
        }

        protected override async Task CpnUpdate(long pModelId)
        {
            // Editing an existing branch locks the company select, so the branch cannot be moved
            // to another company.
            isDisabled = true;
            // With mObject1 = 3 and pModelId = 7 this requests
            // "api/config/2/menu/1/company/3/branch/7".
            mModel = await GetFromJsonAsync<BranchDto>($"api/config/2/menu/1/company/{mObject1}/branch/{pModelId}");
           
            // Rebuilt together with mModel for the reason given at OnInitializedAsync.
            editContext = new EditContext(mModel);
            // The lambda reads the mModel field when a field changes, not when the handler is
            // attached. Only the context built here gets this handler, not the first one.
            editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);



        }
  
        protected override async Task CpnInitialized()
        {

            // The dictionary fills the company select. StateHasChanged below re-renders so the
            // options appear once the await completes.
            mDictionary = await GetDictionary("Companies");
            await AppDataService.SetBreadcrumb("Spółki", "CONFIG", "2");
            StateHasChanged();


        }

        #region form

        private async Task OnInvalidSubmit()
        {

        }

        private async Task OnValidSubmit()
        {
            // The doubled braces leave a literal "{ValueLong}" in the redirect while CompanyId is
            // filled in. With CompanyId = 5 the redirect is
            // "/config/2/menu/2/company/5/menu/1/branch/{ValueLong}". That company comes from the
            // model, not from mObject1.
            try
            {
                // PostAsJsonAsync tells the user of a failed post, and the user stays on the form.
                await PostAsJsonAsync<BranchDto>($"api/config/branch/{mModelId}",
                    mModel, $"/config/2/menu/2/company/{mModel.CompanyId}/menu/1/branch/{{ValueLong}}");

            }
            catch (Exception e)
            {
                // An exception is only written to the console, so the user stays on the form with
                // nothing shown.
                Console.WriteLine(e.Message);
            }
           

            // Re-renders after the post whether it succeeded, failed or threw.
            StateHasChanged();
        }

         
        #endregion

    }
}
