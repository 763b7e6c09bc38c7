/*
 * Renders a password-recovery page as a hand-written Blazor render tree: a form that collects an
 * email address and, after a successful request, a confirmation view in its place. BuildRenderTree
 * always emits the theme provider, then chooses between BuildRecoverForm and BuildEmailSentContent
 * from mIsEmailSent; BuildFormGrid lays out the form rows and AddSpacer fills the gap rows.
 * OnValidSubmit posts the model to the server and sets the shared flags and the message text
 * myStr, which the next render reads to lock the inputs, show a spinner, colour the message or
 * switch views.
 */
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using jalvibex.Client.FrameWork;
using jalvibex.Shared.RequestResponse;
using static MudBlazor.Colors;

namespace jalvibex.Client.Pages.config
{
    /// <summary>
    /// The page answers at /config/recover-password inside ExternalLayout; members used below but
    /// not declared in this class, such as _httpClient and _isDarkMode, come from ExternalBase or
    /// its ancestors.
    /// </summary>
    [Layout(typeof(ExternalLayout))]
    [Route("/config/recover-password")]
    public class WWW_recover_password_step_1 : ExternalBase
    {
        /// <summary>
        /// True only while a request is pending; while it is true the spinner row is added to the
        /// grid.
        /// </summary>
        private bool myIsProgress = false;
        /// <summary>
        /// Locks the email field and the submit button; set at submit, cleared on failure and left
        /// set on success.
        /// </summary>
        private bool mDisabled = false;
        /// <summary>
        /// Once true, BuildRenderTree shows the confirmation view instead of the form; nothing in
        /// this class sets it back to false.
        /// </summary>
        private bool mIsEmailSent = false;
        /// <summary>
        /// Picks the colour of myStr: the error colour when false, the success colour when true.
        /// </summary>
        private bool success;
        /// <summary>
        /// Bound to the EditForm and posted as the request body, so any data annotations it carries
        /// decide whether OnValidSubmit runs.
        /// </summary>
        private ConfigRecoverPasswordEmail model = new ConfigRecoverPasswordEmail();
        /// <summary>
        /// Text under the button: the server's error text or the connection-failure text, and empty
        /// after each new submit.
        /// </summary>
        private string myStr = "";

        /// <summary>
        /// Sequence numbers are fixed literals so Blazor's diff can match frames between renders;
        /// each must be unique within its builder and keep its value across renders, so new frames
        /// need fresh numbers rather than renumbering.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudThemeProvider>(0);
            builder.AddComponentParameter(1, "IsDarkMode", _isDarkMode);
            // Writing the new value back gives the theme provider a two-way binding on
            // _isDarkMode.
            builder.AddComponentParameter(2, "IsDarkModeChanged", EventCallback.Factory.Create<bool>(this, value => _isDarkMode = value));
            builder.AddComponentReferenceCapture(3, value => _mudThemeProvider = (MudThemeProvider)value);
            builder.CloseComponent();

            // The two views use disjoint sequence ranges, 4 to 34 and 35 to 129, so swapping them
            // never reuses a number for a different frame.
            if (mIsEmailSent)
            {
                BuildEmailSentContent(builder);
            }
            else
            {
                BuildRecoverForm(builder);
            }
        }

        /// <summary>
        /// Builds the confirmation view: the logo, then a centred grid with a check icon and the
        /// notice text.
        /// </summary>
        private void BuildEmailSentContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudImage>(4);
            builder.AddComponentParameter(5, "Src", "Images/logo.png");
            builder.AddComponentParameter(6, "Width", 50);
            builder.AddComponentParameter(7, "Height", 50);
            builder.AddComponentParameter(8, "Alt", "Logo");
            builder.AddComponentParameter(9, "Elevation", 0);
            builder.AddComponentParameter(10, "Class", "");
            builder.CloseComponent();

            builder.OpenComponent<MudContainer>(11);
            builder.AddComponentParameter(12, "MaxWidth", MaxWidth.Small);
            builder.AddComponentParameter(13, "Class", "d-flex justify-center align-center");
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(containerContent =>
            {
                containerContent.OpenComponent<MudGrid>(15);
                containerContent.AddComponentParameter(16, "Justify", Justify.Center);
                containerContent.AddAttribute(17, "ChildContent", (RenderFragment)(gridContent =>
                {
                    gridContent.OpenComponent<MudItem>(18);
                    gridContent.AddComponentParameter(19, "Class", "align-center");
                    gridContent.AddAttribute(20, "ChildContent", (RenderFragment)(iconItem =>
                    {
                        iconItem.OpenComponent<MudIcon>(21);
                        iconItem.AddComponentParameter(22, "Color", Color.Primary);
                        iconItem.AddComponentParameter(23, "Size", Size.Large);
                        // The icon is passed as raw SVG markup, the same string form that
                        // MudBlazor's icon constants use.
                        iconItem.AddComponentParameter(24, "Icon", "<path d=\"M0 0h24v24H0z\" fill=\"none\"/><path d=\"M9 16.17L4.83 12l-1.42 1.41L9 19 21 7l-1.41-1.41z\"/>");
                        iconItem.AddComponentParameter(25, "Title", "Ok");
                        iconItem.CloseComponent();
                    }));
                    gridContent.CloseComponent();

                    gridContent.OpenComponent<MudItem>(27);
                    // Twelve of twelve columns at both breakpoints, so the notice always takes the
                    // full grid width under the icon.
                    gridContent.AddComponentParameter(28, "xs", 12);
                    gridContent.AddComponentParameter(29, "sm", 12);
                    gridContent.AddComponentParameter(30, "Class", "align-center");
                    gridContent.AddAttribute(31, "ChildContent", (RenderFragment)(textItem =>
                    {
                        textItem.OpenComponent<MudText>(32);
                        textItem.AddAttribute(33, "ChildContent", (RenderFragment)(text =>
                        {
                            text.AddMarkupContent(34, "Jeżeli podany przez Ciebie adres e-mail posiada konto w demo.app.example, w ciągu najbliższych kilku minut otrzymasz na niego powiadomienie z linkiem do zmiany hasła.");
                        }));
                        textItem.CloseComponent();
                    }));
                    gridContent.CloseComponent();
                }));
                containerContent.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// EditForm runs validation on submit and calls OnValidSubmit only when it passes; the
        /// DataAnnotationsValidator inside it is what checks the model's attributes, and without it
        /// every submit would count as valid.
        /// </summary>
        private void BuildRecoverForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudContainer>(35);
            builder.AddComponentParameter(36, "MaxWidth", MaxWidth.Medium);
            builder.AddComponentParameter(37, "Class", "");
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(containerContent =>
            {
                containerContent.OpenComponent<EditForm>(39);
                containerContent.AddComponentParameter(40, "Model", model);
                containerContent.AddComponentParameter(41, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, OnValidSubmit));
                // The EditContext argument is not used; the grid reads this component's fields
                // directly.
                containerContent.AddAttribute(42, "ChildContent", (RenderFragment<EditContext>)(context => formContent =>
                {
                    formContent.OpenComponent<DataAnnotationsValidator>(43);
                    formContent.CloseComponent();

                    formContent.OpenComponent<MudGrid>(45);
                    formContent.AddComponentParameter(46, "Justify", Justify.Center);
                    // BuildFormGrid runs each time the form content renders, so it always reads
                    // the current flags and message.
                    formContent.AddAttribute(47, "ChildContent", (RenderFragment)BuildFormGrid);
                    formContent.CloseComponent();
                }));
                containerContent.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Rows in order: logo, spacer, email field, two spacers, submit button, spacer, spinner
        /// while a request is pending, spacer, message, spacer.
        /// </summary>
        private void BuildFormGrid(RenderTreeBuilder grid)
        {
            grid.OpenComponent<MudItem>(48);
            grid.AddComponentParameter(49, "xs", 12);
            grid.AddComponentParameter(50, "sm", 12);
            grid.AddComponentParameter(51, "Class", "d-flex justify-center align-center");
            grid.AddAttribute(52, "ChildContent", (RenderFragment)(logoItem =>
            {
                logoItem.OpenComponent<MudImage>(53);
                logoItem.AddComponentParameter(54, "Src", "Images/logo.png");
                logoItem.AddComponentParameter(55, "Alt", "Logo");
                logoItem.AddComponentParameter(56, "Elevation", 0);
                logoItem.AddComponentParameter(57, "Class", "rounded-lg");
                logoItem.CloseComponent();
            }));
            grid.CloseComponent();

            AddSpacer(grid, 59);

            grid.OpenComponent<MudItem>(63);
            grid.AddComponentParameter(64, "xs", 12);
            // Full width on extra-small screens and ten of twelve columns from sm up, centred by
            // the grid's Justify.Center.
            grid.AddComponentParameter(65, "sm", 10);
            grid.AddComponentParameter(66, "Class", "d-flex justify-center align-center");
            grid.AddAttribute(67, "ChildContent", (RenderFragment)(emailItem =>
            {
                // The For expression lets MudTextField find the validation messages for
                // model.Email in the cascaded EditContext and show them under the field.
                Expression<Func<string>> emailField = () => model.Email;
                emailItem.OpenComponent<MudTextField<string>>(68);
                emailItem.AddComponentParameter(69, "Label", "Podaj adres email");
                emailItem.AddComponentParameter(70, "For", emailField);
                emailItem.AddComponentParameter(71, "Disabled", mDisabled);
                emailItem.AddComponentParameter(72, "Variant", Variant.Outlined);
                emailItem.AddComponentParameter(73, "Value", model.Email);
                // Value plus ValueChanged make a manual two-way binding; without the callback,
                // typed text would never reach model.Email and validation would see the old value.
                emailItem.AddComponentParameter(74, "ValueChanged", EventCallback.Factory.Create<string>(this, value => model.Email = value));
                emailItem.CloseComponent();
            }));
            grid.CloseComponent();

            AddSpacer(grid, 76);
            AddSpacer(grid, 80);

            grid.OpenComponent<MudItem>(84);
            grid.AddComponentParameter(85, "xs", 12);
            grid.AddComponentParameter(86, "sm", 10);
            grid.AddComponentParameter(87, "Class", "d-flex justify-center align-center");
            grid.AddAttribute(88, "ChildContent", (RenderFragment)(buttonItem =>
            {
                buttonItem.OpenComponent<MudButton>(89);
                buttonItem.AddComponentParameter(90, "Color", Color.Primary);
                // A submit-type button has no click handler of its own; pressing it submits the
                // enclosing EditForm, which validates and then calls OnValidSubmit.
                buttonItem.AddComponentParameter(91, "ButtonType", ButtonType.Submit);
                buttonItem.AddComponentParameter(92, "Disabled", mDisabled);
                buttonItem.AddComponentParameter(93, "Variant", Variant.Filled);
                buttonItem.AddComponentParameter(94, "FullWidth", true);
                buttonItem.AddComponentParameter(95, "DisableElevation", "true");
                buttonItem.AddComponentParameter(96, "Style", "text-transform: none;");
                buttonItem.AddComponentParameter(97, "Class", "custom-button-color ml-auto rounded-lg");
                buttonItem.AddAttribute(98, "ChildContent", (RenderFragment)(caption =>
                {
                    caption.AddMarkupContent(99, "Zresetuj hasło");
                }));
                buttonItem.CloseComponent();
            }));
            grid.CloseComponent();

            AddSpacer(grid, 101);

            // The spinner row exists in the tree only during a request, so its sequence numbers
            // appear and disappear with myIsProgress.
            if (myIsProgress)
            {
                grid.OpenComponent<MudItem>(104);
                grid.AddComponentParameter(105, "xs", 12);
                grid.AddComponentParameter(106, "sm", 12);
                grid.AddComponentParameter(107, "Class", "d-flex justify-center align-center");
                grid.AddAttribute(108, "ChildContent", (RenderFragment)(progressItem =>
                {
                    progressItem.OpenComponent<MudProgressCircular>(109);
                    progressItem.AddComponentParameter(110, "Color", Color.Default);
                    progressItem.AddComponentParameter(111, "Indeterminate", myIsProgress);
                    progressItem.CloseComponent();
                }));
                grid.CloseComponent();
            }

            AddSpacer(grid, 112);

            grid.OpenComponent<MudItem>(116);
            grid.AddComponentParameter(117, "xs", 12);
            grid.AddComponentParameter(118, "sm", 10);
            grid.AddAttribute(119, "ChildContent", (RenderFragment)(messageItem =>
            {
                // The message row is always rendered, even when myStr is empty, so the layout does
                // not shift when a message appears.
                if (!success)
                {
                    messageItem.OpenComponent<MudText>(120);
                    messageItem.AddComponentParameter(121, "Color", Color.Error);
                    messageItem.AddAttribute(122, "ChildContent", (RenderFragment)(text => text.AddContent(123, myStr)));
                    messageItem.CloseComponent();
                }
                else
                {
                    messageItem.OpenComponent<MudText>(124);
                    messageItem.AddComponentParameter(125, "Color", Color.Success);
                    messageItem.AddAttribute(126, "ChildContent", (RenderFragment)(text => text.AddContent(127, myStr)));
                    messageItem.CloseComponent();
                }
            }));
            grid.CloseComponent();

            AddSpacer(grid, 129);
        }

        /// <summary>
        /// Adds an empty item that is full width on extra-small screens and one column wide from sm
        /// up. It uses three consecutive sequence numbers, so callers must space bases at least
        /// three apart: base 59 uses 59, 60 and 61, leaving 63 free for the next item.
        /// </summary>
        private static void AddSpacer(RenderTreeBuilder grid, int sequence)
        {
            grid.OpenComponent<MudItem>(sequence);
            grid.AddComponentParameter(sequence + 1, "xs", 12);
            grid.AddComponentParameter(sequence + 2, "sm", 1);
            grid.CloseComponent();
        }

        /// <summary>
        /// Called by EditForm only after validation passes; clearing myStr first removes any
        /// message left from an earlier attempt.
        /// </summary>
        private async Task OnValidSubmit()
        {
            // These are set before the first await, so any render that happens while the request
            // is pending shows the spinner and the locked inputs. Disabling both the field and the
            // button keeps a second submit from starting a parallel request.
            myIsProgress = true;
            mDisabled = true;
            myStr = "";

            try
            {
                // Wysyłanie żądania do serwera
                var httpResponseMessage = await _httpClient.PostAsJsonAsync("api/user/recoverpassword", model);

                // Any 2xx status counts as success, and the response body is not read on that
                // path.
                if (httpResponseMessage.IsSuccessStatusCode)
                {
                    // The inputs stay locked and the view switches to the confirmation, so the
                    // same address cannot be sent again from this page.
                    mDisabled = true;
                    success = true;
                    mIsEmailSent = true;
                }
                else
                {
                    // The error path reads the body as BaseResponse JSON, so the server has to
                    // answer failures with a JSON body of that shape for its message to appear;
                    // any other body ends in the catch below.
                    var res = await httpResponseMessage.Content.ReadFromJsonAsync<BaseResponse>();
                    // If the body deserialises to null, reading Error throws and the catch
                    // replaces this text with the connection message.
                    myStr = res.Error;
                    success = false;
                    // Unlocks the inputs so the user can correct the address and try again.
                    mDisabled = false;
                }
            }
            catch (Exception)
            {
                // A lost connection, or an error answer whose body is not BaseResponse JSON, is
                // reported as a lost connection and the form is unlocked for another try.
                myStr = "Brak połączenia...";
                success = false;
                mDisabled = false;
            }
            // Reached on every path, because the catch handles every exception; the final
            // StateHasChanged renders the settled flags and message.
            myIsProgress = false;
            StateHasChanged();
        }
    }
}
