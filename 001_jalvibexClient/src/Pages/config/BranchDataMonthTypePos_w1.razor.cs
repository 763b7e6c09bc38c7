/*
 * Renders and drives an edit form for one DataMonthTypePosDto record, building its Blazor render
 * tree by hand instead of from markup. The overrides of the base class fill the form:
 * CpnInitialized loads four dictionary lists that become select options, CpnUpdate fetches the
 * record by id and rebinds the EditContext to it, and CpnInsert only raises a flag, so the blank
 * model created with the field stays in use. Every input writes its value straight back into
 * mModel, which the valid-submit handler posts to the API. The cancel button navigates back to the
 * branch menu built from mObject1 and mObject2.
 */
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace jalvibex.Client.Pages.config
{
    public class BranchDataMonthTypePos_w1 : CpnBase
	{

		[Inject]
		private IAppDataService AppDataService { get; set; }

		[Inject]
		private HttpClient Http { get; set; } = null;

		/// <summary>
		/// Nests breadcrumbs, a paper, the edit form, a grid item, a small container and a card
		/// around the field grid, with the button row beside the card. The sequence numbers are
		/// fixed literals, one per source position, which Blazor's diffing uses to match frames
		/// between renders, so they must stay unique and unchanged when frames are moved or added.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<CpfBreadcrumbs>(0);
			builder.CloseComponent();
			builder.OpenComponent<FormPaper>(1);
			builder.AddAttribute(2, "ChildContent", (RenderFragment)(paper =>
			{
				paper.OpenComponent<CpnEditForm>(3);
				paper.AddComponentParameter(4, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
				// Passes the editContext field, so the form validates whichever model CpnUpdate or
				// OnInitializedAsync last bound it to.
				paper.AddComponentParameter(5, "EditContext", editContext);
				paper.AddComponentParameter(6, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
				// The EditContext argument the form hands to its child content is not used; the
				// fields read mModel and the editContext field directly.
				paper.AddAttribute(7, "ChildContent", (RenderFragment<EditContext>)(context => form =>
				{
					// Adds data-annotation validation to the form, so the For expressions on the
					// fields below can be matched to their validation messages.
					form.OpenComponent<DataAnnotationsValidator>(8);
					form.CloseComponent();
					form.OpenComponent<FormGrid>(9);
					form.AddAttribute(10, "ChildContent", (RenderFragment)(grid =>
					{
						grid.OpenComponent<MudItem>(11);
						grid.AddComponentParameter(12, "xs", 12);
						grid.AddAttribute(13, "ChildContent", (RenderFragment)(container =>
						{
							container.OpenComponent<FormContainerSmall>(14);
							container.AddAttribute(15, "ChildContent", (RenderFragment)(small =>
							{
								small.OpenComponent<FormCard>(16);
								small.AddAttribute(17, "ChildContent", (RenderFragment)(card =>
								{
									card.OpenComponent<MudCardContent>(18);
									card.AddAttribute(19, "ChildContent", (RenderFragment)(content =>
									{
										content.OpenComponent<MudGrid>(20);
										content.AddComponentParameter(21, "Spacing", 2);
										// The fields are built by a separate method passed as a
										// render fragment, keeping their sequence numbers in their
										// own range starting at 30.
										content.AddAttribute(22, "ChildContent", (RenderFragment)BuildFields);
										content.CloseComponent();
									}));
									card.CloseComponent();
								}));
								small.CloseComponent();

								small.OpenComponent<FormPaperButtons>(23);
								// The button row receives the record id and the flags from the
								// base class, and its cancel callback leads to OnExit.
								small.AddComponentParameter(24, "mModel", mModelId);
								small.AddComponentParameter(25, "OnCancel", EventCallback.Factory.Create(this, OnExit));
								small.AddComponentParameter(26, "flag", flags);
								small.CloseComponent();
							}));
							container.CloseComponent();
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
			fields.OpenComponent<MudItem>(30);
			fields.AddComponentParameter(31, "xs", 12);
			fields.AddAttribute(32, "ChildContent", (RenderFragment)(item =>
			{
				item.OpenComponent<FormSelect<int?>>(33);
				item.AddComponentParameter(34, "Label", "Rok:");
				item.AddComponentParameter(35, "For", (Expression<Func<int?>>)(() => mModel.DateYear));
				item.AddComponentParameter(36, "Value", mModel.DateYear);
				item.AddComponentParameter(37, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => mModel.DateYear = value));
				item.AddAttribute(38, "ChildContent", (RenderFragment)(options =>
				{
					// Each DictionaryDto becomes one option, its Key as the value and its Value as
					// the shown text; an empty list renders a select with no options.
					foreach (var entry in mDictionary)
					{
						options.OpenComponent<FormSelectItem<int?>>(39);
						// The key is cast to int? to match the int? type of this select, while the
						// other selects pass their keys unchanged as long?.
						options.AddComponentParameter(40, "Value", (int?)entry.Key);
						options.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddContent(42, entry.Value)));
						options.CloseComponent();
					}
				}));
				item.CloseComponent();
			}));
			fields.CloseComponent();

			fields.OpenComponent<MudItem>(50);
			fields.AddComponentParameter(51, "xs", 12);
			fields.AddAttribute(52, "ChildContent", (RenderFragment)(item =>
			{
				item.OpenComponent<FormSelect<long?>>(53);
				item.AddComponentParameter(54, "Label", "Jednostka budżetowa:");
				item.AddComponentParameter(55, "For", (Expression<Func<long?>>)(() => mModel.BranchId));
				item.AddComponentParameter(56, "Value", mModel.BranchId);
				item.AddComponentParameter(57, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => mModel.BranchId = value));
				item.AddAttribute(58, "ChildContent", (RenderFragment)(options =>
				{
					foreach (var entry in mDictionary2)
					{
						options.OpenComponent<FormSelectItem<long?>>(59);
						// Sequence numbers 59 to 62 repeat for every loop pass, which Blazor
						// accepts inside a loop because each pass adds its frames at the same
						// source position.
						options.AddComponentParameter(60, "Value", entry.Key);
						options.AddAttribute(61, "ChildContent", (RenderFragment)(text => text.AddContent(62, entry.Value)));
						options.CloseComponent();
					}
				}));
				item.CloseComponent();
			}));
			fields.CloseComponent();

			fields.OpenComponent<MudItem>(70);
			fields.AddComponentParameter(71, "xs", 12);
			fields.AddAttribute(72, "ChildContent", (RenderFragment)(item =>
			{
				item.OpenComponent<FormSelect<long?>>(73);
				item.AddComponentParameter(74, "Label", "Kontener dziennika:");
				item.AddComponentParameter(75, "For", (Expression<Func<long?>>)(() => mModel.DataMonthTypeId));
				item.AddComponentParameter(76, "Value", mModel.DataMonthTypeId);
				item.AddComponentParameter(77, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => mModel.DataMonthTypeId = value));
				item.AddAttribute(78, "ChildContent", (RenderFragment)(options =>
				{
					foreach (var entry in mDictionary3)
					{
						options.OpenComponent<FormSelectItem<long?>>(79);
						options.AddComponentParameter(80, "Value", entry.Key);
						options.AddAttribute(81, "ChildContent", (RenderFragment)(text => text.AddContent(82, entry.Value)));
						options.CloseComponent();
					}
				}));
				item.CloseComponent();
			}));
			fields.CloseComponent();

			fields.OpenComponent<MudItem>(90);
			fields.AddComponentParameter(91, "xs", 12);
			fields.AddAttribute(92, "ChildContent", (RenderFragment)(item =>
			{
				item.OpenComponent<FormTextField<int>>(93);
				item.AddComponentParameter(94, "Label", "Lp:");
				// The ValueChanged callback writes the typed number back into mModel, so the next
				// render passes it in again as Value.
				item.AddComponentParameter(95, "Value", mModel.PosNr);
				item.AddComponentParameter(96, "ValueChanged", EventCallback.Factory.Create<int>(this, value => mModel.PosNr = value));
				item.CloseComponent();
			}));
			fields.CloseComponent();

			fields.OpenComponent<MudItem>(100);
			fields.AddComponentParameter(101, "xs", 12);
			fields.AddAttribute(102, "ChildContent", (RenderFragment)(item =>
			{
				item.OpenComponent<FormTextField<string>>(103);
				item.AddComponentParameter(104, "Label", "Kod:");
				item.AddComponentParameter(105, "For", (Expression<Func<string>>)(() => mModel.Code));
				item.AddComponentParameter(106, "Value", mModel.Code);
				item.AddComponentParameter(107, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.Code = value));
				item.CloseComponent();
			}));
			fields.CloseComponent();

			fields.OpenComponent<MudItem>(110);
			fields.AddComponentParameter(111, "xs", 12);
			fields.AddAttribute(112, "ChildContent", (RenderFragment)(item =>
			{
				item.OpenComponent<FormTextField<string>>(113);
				item.AddComponentParameter(114, "Label", "Nazwa:");
				item.AddComponentParameter(115, "For", (Expression<Func<string>>)(() => mModel.NameF));
				item.AddComponentParameter(116, "Value", mModel.NameF);
				item.AddComponentParameter(117, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.NameF = value));
				item.CloseComponent();
			}));
			fields.CloseComponent();

			// Unlike the other fields, this select is added straight into the MudGrid with no
			// MudItem and no xs setting around it.
			fields.OpenComponent<FormSelect<long?>>(120);
			fields.AddComponentParameter(121, "Label", "Kategoria danych:");
			fields.AddComponentParameter(122, "For", (Expression<Func<long?>>)(() => mModel.DataSourceCategoryId));
			fields.AddComponentParameter(123, "Value", mModel.DataSourceCategoryId);
			fields.AddComponentParameter(124, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => mModel.DataSourceCategoryId = value));
			fields.AddAttribute(125, "ChildContent", (RenderFragment)(options =>
			{
				foreach (var entry in mDictionary4)
				{
					options.OpenComponent<FormSelectItem<long?>>(126);
					options.AddComponentParameter(127, "Value", entry.Key);
					options.AddAttribute(128, "ChildContent", (RenderFragment)(text => text.AddContent(129, entry.Value)));
					options.CloseComponent();
				}
			}));
			fields.CloseComponent();

			fields.OpenComponent<MudItem>(130);
			fields.AddComponentParameter(131, "xs", 12);
			fields.AddAttribute(132, "ChildContent", (RenderFragment)(item =>
			{
				item.OpenComponent<FormTextField<string>>(133);
				item.AddComponentParameter(134, "Label", "Tag skrypt:");
				item.AddComponentParameter(135, "Value", mModel.TagScript);
				item.AddComponentParameter(136, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.TagScript = value));
				item.CloseComponent();
			}));
			fields.CloseComponent();

			fields.OpenComponent<MudItem>(140);
			fields.AddComponentParameter(141, "xs", 12);
			fields.AddAttribute(142, "ChildContent", (RenderFragment)(item =>
			{
				// Each checkbox is bound to one bool of mModel through its own Value and
				// ValueChanged pair.
				item.OpenComponent<MudCheckBox<bool>>(143);
				item.AddComponentParameter(144, "Size", Size.Small);
				item.AddComponentParameter(145, "Label", "Wyraź jako %:");
				item.AddComponentParameter(146, "Value", mModel.FProcent);
				item.AddComponentParameter(147, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => mModel.FProcent = value));
				item.CloseComponent();
			}));
			fields.CloseComponent();

			fields.OpenComponent<MudItem>(150);
			fields.AddComponentParameter(151, "xs", 12);
			fields.AddAttribute(152, "ChildContent", (RenderFragment)(item =>
			{
				item.OpenComponent<MudCheckBox<bool>>(153);
				item.AddComponentParameter(154, "Size", Size.Small);
				item.AddComponentParameter(155, "Label", "Do setnych:");
				item.AddComponentParameter(156, "Value", mModel.FComma2);
				item.AddComponentParameter(157, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => mModel.FComma2 = value));
				item.CloseComponent();
			}));
			fields.CloseComponent();
		}

		/// <summary>
		/// Builds the return path from mObject1 and mObject2; for 5 and 7 it navigates to
		/// /config/2/menu/2/company/5/menu/3/branch/7 without forcing a page reload and without
		/// replacing the history entry.
		/// </summary>
		private async Task OnExit()
        {
			_navigationManager.NavigateTo($"/config/2/menu/2/company/{mObject1}/menu/3/branch/{mObject2}", false, false);
        }

		/// <summary>
		/// Shared by OnInitializedAsync, CpnUpdate and the render tree; replacing it rebinds
		/// validation and field tracking to a new model object.
		/// </summary>
		private EditContext editContext;

        protected override async Task OnInitializedAsync()
		{
			// Binds the context to the blank model created with the field, which is the model an
			// insert keeps.
			editContext = new EditContext(mModel);
		}

        protected override async Task CpnInsert()
        {
			// Only sets the flag; the blank model and the context from OnInitializedAsync stay as
			// they are.
			insertmode = true;
        }
        
		protected override async Task CpnUpdate(long pModelId)
		{
			// Replaces the blank model with the record loaded by id, so the context must be
			// rebuilt right after; a context left on the old object would validate values the form
			// no longer shows.
			mModel = await this.GetFromJsonAsync<DataMonthTypePosDto>($"api/config/datamonthtypepos/{pModelId}");
			editContext = new EditContext(mModel);

			// Only the context made here gets this handler, so on the insert path field changes
			// are not routed to EditContext_OnFieldChanged. The handler reads the mModel field
			// each time it fires.
			editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);
		}

        protected override async Task CpnInitialized()
        {
			// The four lists are loaded one after another, each await finishing before the next
			// request starts.
			mDictionary = await GetDictionary("DataYears");
			mDictionary2 = await GetDictionary("Branch");
			mDictionary3 = await GetDictionary("DataMonthType");
			mDictionary4 = await GetDictionary("DataSourceCategory");

			// Re-renders once all four lists are in, so the selects show their options.
			StateHasChanged();
		}
		/// <summary>
		/// Set to true only by CpnInsert; nothing else in this class reads it.
		/// </summary>
		public bool insertmode = false;

		/// <summary>
		/// Created up front so BuildFields can read its properties before any record has been
		/// loaded.
		/// </summary>
		private DataMonthTypePosDto mModel = new DataMonthTypePosDto();

		/// <summary>
		/// The lists start empty, so the selects render with no options until CpnInitialized fills
		/// them.
		/// </summary>
		private List<DictionaryDto> mDictionary = new List<DictionaryDto>();
		private List<DictionaryDto>	mDictionary2 = new List<DictionaryDto>();
		private List<DictionaryDto> mDictionary3 = new List<DictionaryDto>();
		private List<DictionaryDto> mDictionary4 = new List<DictionaryDto>();

		private async Task OnInvalidSubmit()
		{
		}

		private async Task OnValidSubmit()
		{
			try
			{
				// Posts mModel to the address of the current id. In the third argument the doubled
				// braces leave the literal text {ValueLong} in the string instead of interpolating
				// a variable; with mObject1 5 and mObject2 7 it reads
				// /config/2/menu/2/company/5/menu/3/branch/7/menu/1/datamonthtypepos/{ValueLong}.
				await this.PostAsJsonAsync<DataMonthTypePosDto>($"api/config/datamonthtypepos/{mModelId}", mModel, $"/config/2/menu/2/company/{mObject1}/menu/3/branch/{mObject2}/menu/1/datamonthtypepos/{{ValueLong}}");
			}
			catch(Exception ex)
			{
				// PostAsJsonAsync tells the user of a failed save; what still reaches here is only
				// written to the console. The user stays on the form with the entered values kept.
				Console.WriteLine(ex.Message);
			}

			// Runs after a successful save and after a caught failure alike, so the form
			// re-renders either way.
			StateHasChanged();
		}
	}
}
