/*
 * Edits one account-plan record of a company in a validated Blazor form with a year select, four
 * text fields and two checkboxes, all bound to mModel, plus a button bar. On initialization it
 * loads the year options and sets the breadcrumb. For an existing record, CpnUpdate fetches it,
 * replaces mModel and the EditContext, and locks the year. A valid submit posts mModel to the API,
 * and cancel navigates back to the company page.
 */
using System.Text.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Sections;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using MudBlazor;


namespace jalvibex.Client.Pages.config;

public class AccountPlan_w1 : CpnBase {
    
   [Inject] IAppDataService AppDataService {get; set;}

   [Inject] private HttpClient Http {get; set;} = null;

   /// <summary>
   /// Created over the empty model in OnInitializedAsync and rebuilt in CpnUpdate, so it wraps
   /// whichever mModel instance is current.
   /// </summary>
   private EditContext editContext;

   private List<BreadcrumbItem> mBreadcrumb = new();

   private AccountPlanDto mModel = new();

   /// <summary>
   /// Year options from the DataYears dictionary; each Key becomes an int? option value and each
   /// Value its text.
   /// </summary>
   private List<DictionaryDto> mDictionary = new();

   private List<string> controls = new();

   /// <summary>
   /// Set true only when an existing record is loaded, which disables the year select; the other
   /// fields stay editable.
   /// </summary>
   public bool isDisabled = false;

   protected override void BuildRenderTree(RenderTreeBuilder builder) {
      builder.OpenComponent<CpfBreadcrumbs>(0);
      builder.AddComponentParameter(1, "mModel", mModel);
      builder.CloseComponent();

      builder.OpenComponent<FormPaper>(3);
      builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper => {
         paper.OpenComponent<CpnEditForm>(5);
         paper.AddComponentParameter(6, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
         paper.AddComponentParameter(7, "EditContext", editContext);
         paper.AddComponentParameter(8, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
         paper.AddAttribute(9, "ChildContent", (RenderFragment<EditContext>)(context => form => {
            form.OpenComponent<DataAnnotationsValidator>(10);
            form.CloseComponent();

            form.OpenComponent<FormGrid>(12);
            form.AddAttribute(13, "ChildContent", (RenderFragment)(grid => {
               grid.OpenComponent<MudItem>(14);
               grid.AddComponentParameter(15, "xs", 12);
               grid.AddAttribute(16, "ChildContent", (RenderFragment)(item => {
                  item.OpenComponent<FormContainerSmall>(17);
                  item.AddAttribute(18, "ChildContent", (RenderFragment)(container => {
                     container.OpenComponent<FormCard>(19);
                     container.AddAttribute(20, "ChildContent", (RenderFragment)(card => {
                        card.OpenComponent<MudCardContent>(21);
                        card.AddAttribute(22, "ChildContent", (RenderFragment)(content => {
                           content.OpenComponent<MudGrid>(23);
                           content.AddComponentParameter(24, "Spacing", 2);
                           // BuildFields uses sequence numbers 26 to 86, which fit between this
                           // container and the button bar at 88.
                           content.AddAttribute(25, "ChildContent", (RenderFragment)BuildFields);
                           content.CloseComponent();
                        }));
                        card.CloseComponent();
                     }));
                     container.CloseComponent();
                  }));
                  item.CloseComponent();

                  item.OpenComponent<FormPaperButtons>(88);
                  item.AddComponentParameter(89, "mModel", mModelId);
                  item.AddComponentParameter(90, "OnCancel", EventCallback.Factory.Create(this, OnExit));
                  item.AddComponentParameter(91, "flag", flags);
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

   private void BuildFields(RenderTreeBuilder fields) {
      fields.OpenComponent<MudItem>(26);
      fields.AddComponentParameter(27, "xs", 12);
      fields.AddAttribute(28, "ChildContent", (RenderFragment)(cell => {
         cell.OpenComponent<FormSelect<int?>>(29);
         cell.AddComponentParameter(30, "Label", "Rok");
         cell.AddComponentParameter(31, "Disabled", isDisabled);
         cell.AddComponentParameter(32, "Value", mModel.DateYear);
         // The setter writes through the mModel field, so after CpnUpdate replaces the model,
         // edits land on the fetched instance.
         cell.AddComponentParameter(33, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => mModel.DateYear = value));
         cell.AddAttribute(34, "ChildContent", (RenderFragment)(options => {
            foreach (DictionaryDto item in mDictionary) {
               options.OpenComponent<FormSelectItem<int?>>(35);
               options.AddComponentParameter(36, "Value", (int?)item.Key);
               options.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, item.Value)));
               options.CloseComponent();
            }
         }));
         cell.CloseComponent();
      }));
      fields.CloseComponent();

      // AddField takes seven sequence numbers from its base (seq to seq+6), so the bases step by
      // 8: the name field uses 40 to 46 and the next one starts at 48.
      AddField<FormTextField<string>, string>(fields, 40, "Nazwa Pełna:", mModel.NameF, value => mModel.NameF = value);
      AddField<FormTextField<string>, string>(fields, 48, "Nazwa:", mModel.NameS, value => mModel.NameS = value);
      AddField<FormTextField<string>, string>(fields, 56, "Numer:", mModel.CodeS, value => mModel.CodeS = value);
      AddField<FormTextField<string>, string>(fields, 64, "Kod:", mModel.CodeF, value => mModel.CodeF = value);
      AddField<MudCheckBox<bool>, bool>(fields, 72, "Suma:", mModel.FSum, value => mModel.FSum = value);
      AddField<MudCheckBox<bool>, bool>(fields, 80, "Niemapowane:", mModel.FNomaping, value => mModel.FNomaping = value);
   }

   /// <summary>
   /// Wraps one bound input in a full-width MudItem. The value is captured at render time for
   /// display, while setValue becomes the ValueChanged callback that updates the model.
   /// </summary>
   private void AddField<TComponent, TValue>(RenderTreeBuilder builder, int seq, string label, TValue value, Action<TValue> setValue) where TComponent : IComponent {
      builder.OpenComponent<MudItem>(seq);
      builder.AddComponentParameter(seq + 1, "xs", 12);
      builder.AddAttribute(seq + 2, "ChildContent", (RenderFragment)(cell => {
         cell.OpenComponent<TComponent>(seq + 3);
         cell.AddComponentParameter(seq + 4, "Label", label);
         cell.AddComponentParameter(seq + 5, "Value", value);
         cell.AddComponentParameter(seq + 6, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
         cell.CloseComponent();
      }));
      builder.CloseComponent();
   }

     private async Task OnExit() {
   
      // Client-side navigation back to the company page; with forceLoad and replace both false,
      // there is no full reload and a new history entry is added.
      _navigationManager.NavigateTo($"/config/2/menu/3/company/{mObject1}",false,false);


    }
   

    protected override async Task OnInitializedAsync() {   
        editContext = new EditContext(mModel);

  }


  protected override async Task CpnInsert() {

  } // CpnInsert

  /// <summary>
  /// Prepares the form for an existing record: it disables the year, fetches the record, then
  /// builds a new EditContext over it. It also subscribes to field changes so that
  /// EditContext_OnFieldChanged receives the current model on each edit.
  /// </summary>
  protected override async Task CpnUpdate(long pModelId) {
    isDisabled = true;

    // Loads the record by id for the company in mObject1 and swaps it in as the model.
    mModel = await GetFromJsonAsync<AccountPlanDto>($"api/config/2/company/{mObject1}/accountplan/{pModelId}");
    // Stwórz nową instancję EditContext i ustaw dane modelu
    editContext = new EditContext(mModel);

    // Zasubskrybuj zdarzenie zmiany formularza
    editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);

  }   // CpnUpdate

  protected override async Task CpnInitialized() {
      // Przekazywanie danych do komponentu CpfBreadcbrumbs
      mDictionary = await GetDictionary("DataYears");
      await AppDataService.SetBreadcrumb("Spółki", "CONFIG", "2");
      StateHasChanged();

  } // CpnInitialized



    private async Task OnInvalidSubmit() {

    } // OnInvalidSubmit


    private async Task OnValidSubmit() {
      // Exceptions are only written to the console and not rethrown, so StateHasChanged below
      // still runs after a failed post.
      try {
        // The doubled braces leave a literal {ValueLong} token in the insert navigation path
        // passed to PostAsJsonAsync. The post targets the company in mObject1 and the record in
        // mModelId.
        await PostAsJsonAsync($"api/config/accountplan/{mObject1}/{mModelId}", mModel, pInsertNavigateTo: $"/config/2/menu/3/company/{mObject1}/menu/1/accountplan/{{ValueLong}}");
    } catch (Exception ex) {
        // Obsłuż wyjątki
        Console.WriteLine(ex.Message);
    }

    // Poinformuj komponent, że stan komponentu uległ zmianie i należy go odświeżyć
    StateHasChanged();

    } // OnValidSubmit
    
}
