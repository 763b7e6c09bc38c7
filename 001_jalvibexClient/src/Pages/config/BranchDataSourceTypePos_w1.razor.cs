/*
 * Renders and submits an edit form for one DataSourceTypePosDto record, addressed through the
 * company and branch ids held in mObject1 and mObject2. CpnInitialized fills four lookup lists
 * used by the select fields. CpnUpdate replaces the model with a record fetched by id and rebuilds
 * the EditContext around it. BuildRenderTree lays out breadcrumbs, paper, edit form, grid, card
 * and buttons by hand, and BuildFields fills the card through small RenderFragment factories. Each
 * factory takes the current model value and a setter lambda that writes the chosen value back into
 * mModel, and a valid submit posts that model.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;

using System.Net.Http.Json;
using dto;
using Microsoft.AspNetCore.Components.Forms;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using MudBlazor;

namespace jalvibex.Client.Pages.config
{
    public class BranchDataSourceTypePos_w1 : CpnBase
    {

        [Inject]
        private IAppDataService AppDataService { get; set; }

        [Inject]
        private HttpClient Http { get; set; }

        /// <summary>
        /// Form model. CpnUpdate replaces this object, so editContext must be rebuilt whenever it
        /// changes, or validation would keep tracking the discarded instance.
        /// </summary>
        DataSourceTypePosDto mModel = new DataSourceTypePosDto();

        /// <summary>
        /// Created in OnInitializedAsync over the empty model so CpnEditForm has a non-null context
        /// on the first render. CpnUpdate recreates it for the loaded record.
        /// </summary>
        private EditContext editContext;

        /// <summary>
        /// Lookup lists: mDictionary holds "DataYears", mDictionary2 "Branch", mDictionary3
        /// "DataSourceType", mDictionary4 "DataSourceCategory". They start empty, so the selects
        /// show no options until CpnInitialized fills them.
        /// </summary>
        List<DictionaryDto> mDictionary = new List<DictionaryDto>();
        List<DictionaryDto> mDictionary2 = new List<DictionaryDto>();
        List<DictionaryDto> mDictionary3 = new List<DictionaryDto>();
        List<DictionaryDto> mDictionary4 = new List<DictionaryDto>();

        public bool insertmode = false;
        /// <summary>
        /// Label function for the three-state direction select: null gives "Wg kontenera", true
        /// gives "Przychód", false gives "Koszt". It must stay in step with the item texts built in
        /// DirectionSelect.
        /// </summary>
        private string StringFunc(bool? val)
        {
            if (val==null)
                return "Wg kontenera";
            if ((bool)val)
                return "Przychód";
            return "Koszt";
        }
        /// <summary>
        /// Used as the buttons' OnCancel. With mObject1 = 5 and mObject2 = 7 it navigates to
        /// /config/2/menu/2/company/5/menu/2/branch/7.
        /// </summary>
        private async Task OnExit()
        {
            _navigationManager.NavigateTo($"/config/2/menu/2/company/{mObject1}/menu/2/branch/{mObject2}");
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
            // Loads the record by id under the company and branch route. Assigning a new object to
            // mModel leaves the old EditContext pointing at the previous instance, which is why
            // the next line recreates it.
            mModel = await GetFromJsonAsync<DataSourceTypePosDto>($"api/config/{mObject1}/{mObject2}/datasourcetypepos/{pModelId}");
            editContext = new EditContext(mModel);
            // The lambda reads mModel when the event fires and passes it, with the sender and
            // event args, to EditContext_OnFieldChanged on every field change.
            editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);
        }
        protected override async Task CpnInitialized()
        {
            // The lookups are awaited one after another. StateHasChanged then re-renders so the
            // selects pick up their options.
            mDictionary = await GetDictionary("DataYears");
            mDictionary2 = await GetDictionary("Branch");
            mDictionary3 = await GetDictionary("DataSourceType");
            mDictionary4 = await GetDictionary("DataSourceCategory");
            mDictionary4 = await GetDictionary("DataSourceCategory");
            StateHasChanged();

        }
        private async Task OnInvalidSubmit()
        {
        }

        private async Task OnValidSubmit()
        {
            try
            {
                // Posts the model to the id-specific endpoint. In the third argument "{ValueLong}"
                // is appended as a plain string, outside the interpolation, so its braces reach
                // PostAsJsonAsync as literal text.
                await PostAsJsonAsync<DataSourceTypePosDto>($"api/config/datasourcetypepos/{mModelId}", mModel, $@"/config/2/menu/2/company/{mObject1}/menu/2/branch/{mObject2}/menu/1/datasourcetypepos/" + "{ValueLong}");
            }
            catch (Exception ex)
            {
                // A failed post is only written to the console. The form and model stay as they
                // were, and the following StateHasChanged still runs.
                Console.WriteLine(ex.Message);
            }
            StateHasChanged();

        }

        /// <summary>
        /// The render tree is built in code. Sequence numbers restart at 0 inside each nested
        /// RenderFragment lambda because every fragment gets its own builder.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<CpfBreadcrumbs>(0);
            builder.CloseComponent();
            builder.OpenComponent<FormPaper>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<CpnEditForm>(0);
                paper.AddComponentParameter(1, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                paper.AddComponentParameter(2, "EditContext", editContext);
                paper.AddComponentParameter(3, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
                // The EditContext passed to the child content is not used. Fields read and write
                // mModel directly through BuildFields.
                paper.AddAttribute(4, "ChildContent", (RenderFragment<EditContext>)(context => form =>
                {
                    form.OpenComponent<DataAnnotationsValidator>(0);
                    form.CloseComponent();
                    form.OpenComponent<FormGrid>(1);
                    form.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
                    {
                        grid.OpenComponent<MudItem>(0);
                        grid.AddComponentParameter(1, "xs", 12);
                        grid.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
                        {
                            item.OpenComponent<FormContainerSmall>(0);
                            item.AddAttribute(1, "ChildContent", (RenderFragment)(container =>
                            {
                                container.OpenComponent<FormCard>(0);
                                container.AddAttribute(1, "ChildContent", (RenderFragment)(card =>
                                {
                                    card.OpenComponent<MudCardContent>(0);
                                    // BuildFields is passed as a method group, so the field grid
                                    // is rebuilt from the current mModel on every render of the
                                    // card.
                                    card.AddAttribute(1, "ChildContent", (RenderFragment)BuildFields);
                                    card.CloseComponent();
                                }));
                                container.CloseComponent();
                            }));
                            item.CloseComponent();
                            item.OpenComponent<FormPaperButtons>(2);
                            // The button bar receives the record id and flags as parameters.
                            item.AddComponentParameter(3, "mModel", mModelId);
                            item.AddComponentParameter(4, "OnCancel", EventCallback.Factory.Create(this, OnExit));
                            item.AddComponentParameter(5, "flag", flags);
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

        /// <summary>
        /// Eleven fields are laid out, each wrapped in a full-width grid item, with fixed sequence
        /// numbers 0 to 10. Values are read at render time, so after CpnUpdate replaces mModel the
        /// next render shows the loaded values.
        /// </summary>
        private void BuildFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddComponentParameter(1, "Spacing", 2);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(grid =>
            {
                grid.AddContent(0, GridItem(YearSelect()));
                // The For expression lets the select attach validation messages to the model
                // property. The value argument is only a snapshot taken when the fragment is
                // built.
                grid.AddContent(1, GridItem(DictionarySelect("Jednostka budżetowa:", () => mModel.BranchId, mModel.BranchId, value => mModel.BranchId = value, mDictionary2)));
                grid.AddContent(2, GridItem(DictionarySelect("Kontener budżetowy:", () => mModel.DataSourceTypeId, mModel.DataSourceTypeId, value => mModel.DataSourceTypeId = value, mDictionary3)));
                // "Lp:" passes null for For, so TextField skips that parameter and the field gets
                // no For binding. T is inferred from the type of PosNr.
                grid.AddContent(3, GridItem(TextField("Lp:", null, mModel.PosNr, value => mModel.PosNr = value)));
                grid.AddContent(4, GridItem(TextField("Kod:", () => mModel.Code, mModel.Code, value => mModel.Code = value)));
                grid.AddContent(5, GridItem(TextField("Nazwa:", () => mModel.NameF, mModel.NameF, value => mModel.NameF = value)));
                grid.AddContent(6, GridItem(DictionarySelect("Kategoria danych:", () => mModel.DataSourceCategoryId, mModel.DataSourceCategoryId, value => mModel.DataSourceCategoryId = value, mDictionary4)));
                grid.AddContent(7, GridItem(CheckBox("Wyraź jako %:", mModel.FProcent, value => mModel.FProcent = value)));
                grid.AddContent(8, GridItem(CheckBox("Do setnych:", mModel.FComma2, value => mModel.FComma2 = value)));
                grid.AddContent(9, GridItem(CheckBox("Sumy jako średnia:", mModel.FSumAvr, value => mModel.FSumAvr = value)));
                grid.AddContent(10, GridItem(DirectionSelect()));
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps any fragment in a MudItem with xs = 12, so each field takes a full row.
        /// </summary>
        private RenderFragment GridItem(RenderFragment pContent) => builder =>
        {
            builder.OpenComponent<MudItem>(0);
            builder.AddComponentParameter(1, "xs", 12);
            builder.AddAttribute(2, "ChildContent", pContent);
            builder.CloseComponent();
        };

        /// <summary>
        /// Year select typed int?. Each dictionary key is cast to int? so option values match the
        /// type of DateYear.
        /// </summary>
        private RenderFragment YearSelect() => builder =>
        {
            builder.OpenComponent<FormSelect<int?>>(0);
            builder.AddComponentParameter(1, "Label", "Rok:");
            builder.AddComponentParameter(2, "For", (Expression<Func<int?>>)(() => mModel.DateYear));
            builder.AddComponentParameter(3, "Value", mModel.DateYear);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => mModel.DateYear = value));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(items =>
            {
                foreach (var item in mDictionary)
                {
                    items.OpenComponent<FormSelectItem<int?>>(0);
                    // Cast needed so the option value has the same type as the FormSelect<int?> it
                    // belongs to.
                    items.AddComponentParameter(1, "Value", (int?)item.Key);
                    items.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, item.Value)));
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Shared by the branch, container and category selects. Each call supplies its own label,
        /// For expression, current value, setter and option list. An empty list renders a select
        /// with no options.
        /// </summary>
        private RenderFragment DictionarySelect(string pLabel, Expression<Func<long?>> pFor, long? pValue, Action<long?> pSetter, List<DictionaryDto> pDictionary) => builder =>
        {
            builder.OpenComponent<FormSelect<long?>>(0);
            builder.AddComponentParameter(1, "Label", pLabel);
            builder.AddComponentParameter(2, "For", pFor);
            builder.AddComponentParameter(3, "Value", pValue);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<long?>(this, pSetter));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(items =>
            {
                foreach (var item in pDictionary)
                {
                    items.OpenComponent<FormSelectItem<long?>>(0);
                    items.AddComponentParameter(1, "Value", item.Key);
                    items.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, item.Value)));
                    items.CloseComponent();
                }
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Generic text field whose value type T follows the model property passed in, and whose
        /// setter is wrapped in an EventCallback&lt;T&gt;.
        /// </summary>
        private RenderFragment TextField<T>(string pLabel, Expression<Func<T>> pFor, T pValue, Action<T> pSetter) => builder =>
        {
            builder.OpenComponent<FormTextField<T>>(0);
            builder.AddComponentParameter(1, "Label", pLabel);
            // For is only added when given, so callers can pass null for properties without a
            // validation binding.
            if (pFor != null)
                builder.AddComponentParameter(2, "For", pFor);
            builder.AddComponentParameter(3, "Value", pValue);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<T>(this, pSetter));
            builder.CloseComponent();
        };

        /// <summary>
        /// Small checkbox over a non-nullable bool. Changes go straight to the supplied setter.
        /// </summary>
        private RenderFragment CheckBox(string pLabel, bool pValue, Action<bool> pSetter) => builder =>
        {
            builder.OpenComponent<MudCheckBox<bool>>(0);
            builder.AddComponentParameter(1, "Size", Size.Small);
            builder.AddComponentParameter(2, "Label", pLabel);
            builder.AddComponentParameter(3, "Value", pValue);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, pSetter));
            builder.CloseComponent();
        };

        /// <summary>
        /// Direction select with exactly three fixed options, null, false and true. ToStringFunc
        /// supplies their display labels through StringFunc.
        /// </summary>
        private RenderFragment DirectionSelect() => builder =>
        {
            builder.OpenComponent<FormSelect<bool?>>(0);
            builder.AddComponentParameter(1, "ToStringFunc", new Func<bool?, string>(StringFunc));
            builder.AddComponentParameter(2, "Label", "Kierunek celu:");
            builder.AddComponentParameter(3, "Value", mModel.FKorp);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<bool?>(this, value => mModel.FKorp = value));
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(items =>
            {
                items.OpenComponent<FormSelectItem<bool?>>(0);
                items.AddComponentParameter(1, "Value", (bool?)null);
                items.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Wg kontenera")));
                items.CloseComponent();
                // Sequence numbers 3 and 6 keep the three option components distinct within the
                // same builder.
                items.OpenComponent<FormSelectItem<bool?>>(3);
                items.AddComponentParameter(4, "Value", (bool?)false);
                items.AddAttribute(5, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Koszt")));
                items.CloseComponent();
                items.OpenComponent<FormSelectItem<bool?>>(6);
                items.AddComponentParameter(7, "Value", (bool?)true);
                items.AddAttribute(8, "ChildContent", (RenderFragment)(text => text.AddMarkupContent(0, "Przychód")));
                items.CloseComponent();
            }));
            builder.CloseComponent();
        };


    }
}
