/*
 * Edits one e-mail template record: its type, chosen from a dictionary of e-mail types, a subject,
 * an HTML body, and month and day bounds. CpnInitialized fills the type list, and CpnUpdate loads
 * the record and builds a fresh EditContext around it. The form is bound through that context, so
 * the context must be replaced whenever mModel is. Each field's change callback writes into
 * mModel, and OnValidSubmit posts the whole model through the base helper together with a route
 * template for the record. Cancelling navigates to /config/13.
 */
using dto;
using jalvibex.Client.FrameWork;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor.Interfaces;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Microsoft.AspNetCore.Components.Web;
using System.Security.Cryptography;
using jalvibex.Client.FrameWork.Component;
using jalvibex.Shared;
using jalvibex.Shared.RequestResponse;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Components.Authorization;
using MudBlazor.Internal;
using Microsoft.AspNetCore.Components.Rendering;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;

namespace jalvibex.Client.Pages.config;

public class EmailBody_w1 : CpnBase
{
    [Inject]
    private IAppDataService AppDataService { get; set; }

    [Inject]
    private IDialogService DialogService { get; set; } = null!;

    /// <summary>
    /// Starts as null and is set in OnInitializedAsync before the first render. CpnUpdate replaces
    /// it so the form follows the loaded model instead of the initial empty one.
    /// </summary>
    private EditContext editContext = null!;
    List<string> controls = new();
    private EmailBodyDto mModel = new EmailBodyDto();
    /// <summary>
    /// Key and display-text pairs for the type select, loaded in CpnInitialized; while the list is
    /// empty, the select has no options.
    /// </summary>
    private List<DictionaryDto> mDictionary = new List<DictionaryDto>();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CpfBreadcrumbs>(0);
        builder.CloseComponent();

        builder.OpenComponent<FormPaper>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(paper =>
        {
            paper.OpenComponent<CpnEditForm>(4);
            paper.AddComponentParameter(5, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
            // The form receives an EditContext rather than a Model, so its binding follows
            // whichever context this field holds at render time, not mModel directly.
            paper.AddComponentParameter(6, "EditContext", editContext);
            paper.AddComponentParameter(7, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, OnInvalidSubmit));
            paper.AddAttribute(8, "ChildContent", (RenderFragment<EditContext>)(context => form =>
            {
                // Runs data annotation validation on the model behind the passed context.
                form.OpenComponent<DataAnnotationsValidator>(9);
                form.CloseComponent();
                form.OpenComponent<FormGrid>(11);
                form.AddAttribute(12, "ChildContent", (RenderFragment)(formGrid =>
                {
                    formGrid.OpenComponent<MudItem>(13);
                    formGrid.AddComponentParameter(14, "xs", 12);
                    formGrid.AddAttribute(15, "ChildContent", (RenderFragment)(item =>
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
                                    content.AddAttribute(24, "ChildContent", (RenderFragment)(grid =>
                                    {
                                        grid.OpenComponent<MudItem>(25);
                                        grid.AddComponentParameter(26, "xs", 12);
                                        grid.AddAttribute(27, "ChildContent", (RenderFragment)(field =>
                                        {
                                            // long? lets the type stay unset: a record with no
                                            // EmailTypeId shows an empty select, and choosing an
                                            // option stores that option's key.
                                            field.OpenComponent<FormSelect<long?>>(28);
                                            field.AddComponentParameter(29, "Label", "Typ danych");
                                            field.AddComponentParameter(30, "Value", mModel.EmailTypeId);
                                            field.AddComponentParameter(31, "ValueChanged", EventCallback.Factory.Create<long?>(this, value => mModel.EmailTypeId = value));
                                            field.AddAttribute(32, "ChildContent", (RenderFragment)(options =>
                                            {
                                                // Adds one option per dictionary entry, with Key as
                                                // the stored value and Value as the label. The
                                                // sequence numbers 33 to 36 repeat on each pass,
                                                // which is fine because they stay fixed inside the
                                                // loop body.
                                                foreach (var item in mDictionary)
                                                {
                                                    options.OpenComponent<FormSelectItem<long?>>(33);
                                                    options.AddComponentParameter(34, "Value", item.Key);
                                                    options.AddAttribute(35, "ChildContent", (RenderFragment)(option =>
                                                    {
                                                        option.AddContent(36, item.Value);
                                                    }));
                                                    options.CloseComponent();
                                                }
                                            }));
                                            field.CloseComponent();
                                        }));
                                        grid.CloseComponent();

                                        grid.OpenComponent<MudItem>(38);
                                        grid.AddComponentParameter(39, "xs", 12);
                                        grid.AddAttribute(40, "ChildContent", (RenderFragment)(field =>
                                        {
                                            // The subject and, below it, the HTML body are plain
                                            // string text fields, so the HTML is stored exactly as
                                            // typed, with no rendering or checking in this form.
                                            field.OpenComponent<FormTextField<string>>(41);
                                            field.AddComponentParameter(42, "Label", "Temat:");
                                            field.AddComponentParameter(43, "Value", mModel.NameF);
                                            field.AddComponentParameter(44, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.NameF = value));
                                            field.CloseComponent();
                                        }));
                                        grid.CloseComponent();

                                        grid.OpenComponent<MudItem>(46);
                                        grid.AddComponentParameter(47, "xs", 12);
                                        grid.AddAttribute(48, "ChildContent", (RenderFragment)(field =>
                                        {
                                            field.OpenComponent<FormTextField<string>>(49);
                                            field.AddComponentParameter(50, "Label", "Treść html:");
                                            field.AddComponentParameter(51, "Value", mModel.BodyF);
                                            field.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<string>(this, value => mModel.BodyF = value));
                                            field.CloseComponent();
                                        }));
                                        grid.CloseComponent();

                                        grid.OpenComponent<MudItem>(54);
                                        grid.AddComponentParameter(55, "xs", 12);
                                        grid.AddAttribute(56, "ChildContent", (RenderFragment)(field =>
                                        {
                                            // The four bounds are int? fields, so clearing one
                                            // stores null rather than zero. Nothing here checks
                                            // their ranges or that a start comes before its end.
                                            field.OpenComponent<FormTextField<int?>>(57);
                                            field.AddComponentParameter(58, "Label", "Od miesiąca:");
                                            field.AddComponentParameter(59, "Value", mModel.DateBegMonth);
                                            field.AddComponentParameter(60, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => mModel.DateBegMonth = value));
                                            field.CloseComponent();
                                        }));
                                        grid.CloseComponent();

                                        grid.OpenComponent<MudItem>(62);
                                        grid.AddComponentParameter(63, "xs", 12);
                                        grid.AddAttribute(64, "ChildContent", (RenderFragment)(field =>
                                        {
                                            field.OpenComponent<FormTextField<int?>>(65);
                                            field.AddComponentParameter(66, "Label", "Do miesiąca:");
                                            field.AddComponentParameter(67, "Value", mModel.DateEndMonth);
                                            field.AddComponentParameter(68, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => mModel.DateEndMonth = value));
                                            field.CloseComponent();
                                        }));
                                        grid.CloseComponent();

                                        grid.OpenComponent<MudItem>(70);
                                        grid.AddComponentParameter(71, "xs", 12);
                                        grid.AddAttribute(72, "ChildContent", (RenderFragment)(field =>
                                        {
                                            field.OpenComponent<FormTextField<int?>>(73);
                                            field.AddComponentParameter(74, "Label", "Od dnia:");
                                            field.AddComponentParameter(75, "Value", mModel.DateBegDay);
                                            field.AddComponentParameter(76, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => mModel.DateBegDay = value));
                                            field.CloseComponent();
                                        }));
                                        grid.CloseComponent();

                                        grid.OpenComponent<MudItem>(78);
                                        grid.AddComponentParameter(79, "xs", 12);
                                        grid.AddAttribute(80, "ChildContent", (RenderFragment)(field =>
                                        {
                                            field.OpenComponent<FormTextField<int?>>(81);
                                            field.AddComponentParameter(82, "Label", "Do dnia:");
                                            field.AddComponentParameter(83, "Value", mModel.DateEndDay);
                                            field.AddComponentParameter(84, "ValueChanged", EventCallback.Factory.Create<int?>(this, value => mModel.DateEndDay = value));
                                            field.CloseComponent();
                                        }));
                                        grid.CloseComponent();
                                    }));
                                    content.CloseComponent();
                                }));
                                card.CloseComponent();
                            }));
                            container.CloseComponent();

                            // The button bar sits after the card inside the small container. It
                            // receives the record id through the parameter named mModel, the base
                            // class's flags, and OnExit as its cancel handler.
                            container.OpenComponent<FormPaperButtons>(86);
                            container.AddComponentParameter(87, "mModel", mModelId);
                            container.AddComponentParameter(88, "OnCancel", EventCallback.Factory.Create(this, OnExit));
                            container.AddComponentParameter(89, "flag", flags);
                            container.CloseComponent();
                        }));
                        item.CloseComponent();
                    }));
                    formGrid.CloseComponent();
                }));
                form.CloseComponent();
            }));
            paper.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private async Task OnExit()
    {
        // forceLoad false keeps navigation inside the client app, and replace false adds a history
        // entry, so Back returns to this form. Unsaved edits are dropped without a prompt.
        _navigationManager.NavigateTo("/config/13", false, false);
    }

    protected override async Task OnInitializedAsync()
    {
        // Wraps the initial empty model so the form has a context on its first render; without
        // this line, the form would receive null.
        editContext = new EditContext(mModel);
    }

    /// <summary>
    /// A new record keeps the empty EmailBodyDto and the context created in OnInitializedAsync.
    /// </summary>
    protected override async Task CpnInsert()
    {
    }

    protected override async Task CpnUpdate(long pModelId)
    {
        // The loaded record replaces mModel; the context built on the next line is what makes the
        // form show it.
        mModel = await GetFromJsonAsync<EmailBodyDto>($"api/config/emailbody/{pModelId}");

        editContext = new EditContext(mModel);
        // Every field edit is forwarded to the base class's EditContext_OnFieldChanged. The lambda
        // reads the mModel field when the event fires, so it always passes the current model. Only
        // this loaded context gets the handler here.
        editContext.OnFieldChanged += (sender, e) => EditContext_OnFieldChanged(mModel, sender, e);

    }

    protected override async Task CpnInitialized()
    {
        // The key "EmailType" selects the type list, and StateHasChanged re-renders so the select
        // fills once the list arrives.
        mDictionary = await GetDictionary("EmailType");
        StateHasChanged();
    }
    /// <summary>
    /// An invalid submit does nothing beyond what the validator already shows, and no request is
    /// sent.
    /// </summary>
    private async Task OnInvalidSubmit()
    {
    }

    private async Task OnValidSubmit()
    {
        
        try
        {
            // The third argument is a plain string concatenation, not interpolation, so the
            // literal text {ValueLong} reaches the helper as a placeholder in the route
            // /config/13/menu/1/emailbody/{ValueLong}.
            await PostAsJsonAsync($"api/config/emailbody/{mModelId}", mModel, $"/config/13/menu/1/emailbody/" + "{ValueLong}");
        }
        catch (Exception ex)
        {
            // PostAsJsonAsync tells the user of a failed save; other errors go only to the
            // console.
            Console.WriteLine(ex.Message);
        }
        // Re-renders after the save attempt, whether it succeeded or threw.
        StateHasChanged();
    }
}
