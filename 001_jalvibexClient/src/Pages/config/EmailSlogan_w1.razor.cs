/*
 * Builds the email slogan edit form: breadcrumbs, then a paper panel with an edit form bound to
 * editContext, data annotation validation, two full-width fields for DayF and BodyF, and a button
 * bar. Each field receives the current model value plus a ValueChanged callback that writes the
 * edit back into mModel. Because those lambdas read mModel when they run, they always target
 * whichever DTO the field holds at that moment. Submits go to OnValidSubmit or OnInvalidSubmit in
 * the other part of the class.
 */
namespace jalvibex.Client.Pages.config;
    using Microsoft.AspNetCore.Components.Forms;
    using jalvibex.Client.FrameWork;
    using jalvibex.Client.FrameWork.Component;
    using MudBlazor;

    public partial class EmailSlogan_w1
    {
    
        /// <summary>
        /// Each sequence number marks a fixed position that the renderer uses to match nodes
        /// between renders, so a number should stay unique within this method and unchanged for its
        /// call site; a new node gets a new number instead of renumbering the others.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<jalvibex.Client.FrameWork.Component.CpfBreadcrumbs>(0);
            __builder.CloseComponent();
            // The whitespace markup nodes only keep the layout text and add no elements.
            __builder.AddMarkupContent(1, "\n\n");
            __builder.OpenComponent<jalvibex.Client.FrameWork.Component.FormPaper>(2);
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<jalvibex.Client.FrameWork.Component.CpnEditForm>(4);
                // Validation decides which callback runs. OnValidSubmit posts the model, while
                // OnInvalidSubmit has an empty body, so a failed validation leaves the form as it
                // is.
                __builder2.AddComponentParameter(5, "OnValidSubmit", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.EditContext>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, OnValidSubmit)));
                // editContext is read on every render, so after CpnUpdate swaps in a new
                // EditContext, the new instance is passed down on the next render.
                __builder2.AddComponentParameter(6, "EditContext", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.Forms.EditContext>(editContext));
                __builder2.AddComponentParameter(7, "OnInvalidSubmit", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.EditContext>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, OnInvalidSubmit)));
                // The child content receives the form's EditContext as context, but the fields
                // below bind to mModel directly and do not use it.
                __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) => {
                    // The validator checks the model against data annotation attributes on its
                    // type, working through the cascaded EditContext.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(9);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(10, "\n        ");
                    __builder3.OpenComponent<jalvibex.Client.FrameWork.Component.FormGrid>(11);
                    __builder3.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudBlazor.MudItem>(13);
                        // xs 12 makes this item span all twelve grid columns at every breakpoint.
                        __builder4.AddComponentParameter(14, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(12));
                        __builder4.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<jalvibex.Client.FrameWork.Component.FormContainerSmall>(16);
                            __builder5.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenComponent<jalvibex.Client.FrameWork.Component.FormCard>(18);
                                __builder6.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                    __builder7.OpenComponent<MudBlazor.MudCardContent>(20);
                                    __builder7.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                        __builder8.OpenComponent<MudBlazor.MudGrid>(22);
                                        // Spacing 2 sets the gap between the two field items.
                                        __builder8.AddComponentParameter(23, "Spacing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(2));
                                        __builder8.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder9) => {
                                            __builder9.OpenComponent<MudBlazor.MudItem>(25);
                                            __builder9.AddComponentParameter(26, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(12));
                                            __builder9.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder10) => {
                                                // DayF is typed int?, so the field is generic over
                                                // Nullable<int> and can carry no value.
                                                __builder10.OpenComponent<FormTextField<System.Nullable<int>>>(28);
                                                __builder10.AddComponentParameter(29, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("Dzień:"));
                                                __builder10.AddComponentParameter(30, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<int>>(mModel.DayF));
                                                // The callback assigns the edited value to
                                                // mModel.DayF; the last argument only supplies the
                                                // value type for inference. After CpnUpdate, this
                                                // writes into the fetched DTO, not the initial one.
                                                __builder10.AddComponentParameter(31, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Nullable<int>>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => mModel.DayF = __value, mModel.DayF)));
                                                // Marks Value as the attribute this ValueChanged
                                                // updates, which completes the two-way binding.
                                                __builder10.SetUpdatesAttributeName("Value");
                                                __builder10.CloseComponent();
                                            }));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(32, "\n                                ");
                                            __builder9.OpenComponent<MudBlazor.MudItem>(33);
                                            __builder9.AddComponentParameter(34, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(12));
                                            __builder9.AddAttribute(35, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder10) => {
                                                // BodyF is bound the same way as DayF, but as a
                                                // string. Unlike the fields of the email type form,
                                                // neither field here passes a For expression.
                                                __builder10.OpenComponent<FormTextField<string>>(36);
                                                __builder10.AddComponentParameter(37, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("Treść:"));
                                                __builder10.AddComponentParameter(38, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(mModel.BodyF));
                                                __builder10.AddComponentParameter(39, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => mModel.BodyF = __value, mModel.BodyF)));
                                                __builder10.SetUpdatesAttributeName("Value");
                                                __builder10.CloseComponent();
                                            }));
                                            __builder9.CloseComponent();
                                        }));
                                        __builder8.CloseComponent();
                                    }));
                                    __builder7.CloseComponent();
                                }));
                                __builder6.CloseComponent();
                            }));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(40, "\n\n                ");
                            __builder5.OpenComponent<jalvibex.Client.FrameWork.Component.FormPaperButtons>(41);
                            // The button bar gets the record id, not the model, under the
                            // parameter named mModel; a null id is passed through as is.
                            __builder5.AddComponentParameter(42, "mModel", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<long>>(mModelId));
                            // Cancel runs OnExit, which navigates away without saving.
                            __builder5.AddComponentParameter(43, "OnCancel", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnExit)));
                            __builder5.AddComponentParameter(44, "flag", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(flags));
                            __builder5.CloseComponent();
                        }));
                        __builder4.CloseComponent();
                    }));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
