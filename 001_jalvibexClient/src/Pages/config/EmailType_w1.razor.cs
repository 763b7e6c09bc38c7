/*
 * Builds the email type edit form: breadcrumbs, then a paper panel containing an edit form on
 * editContext with data annotation validation, two full-width text fields for CodeF and NameF, and
 * a button bar. Each field is given the current value, a For expression and a ValueChanged
 * callback that writes the edit back into mModel. The lambdas read mModel when they run, so they
 * follow whichever DTO is current after CpnUpdate. Submit results are handled by OnValidSubmit and
 * OnInvalidSubmit in the other part of the class.
 */
namespace jalvibex.Client.Pages.config;
    using Microsoft.AspNetCore.Components.Forms;
    using jalvibex.Client.FrameWork;
    using jalvibex.Client.FrameWork.Component;
    using MudBlazor;

    public partial class EmailType_w1
    {
    
        /// <summary>
        /// The renderer matches nodes between renders by these sequence numbers, so each must stay
        /// unique within this method and fixed for its call site; added nodes take fresh numbers
        /// and existing ones are left alone.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<jalvibex.Client.FrameWork.Component.CpfBreadcrumbs>(0);
            __builder.CloseComponent();
            // Whitespace markup nodes only carry layout text and add no elements.
            __builder.AddMarkupContent(1, "\n\n");
            __builder.OpenComponent<jalvibex.Client.FrameWork.Component.FormPaper>(2);
            __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<jalvibex.Client.FrameWork.Component.CpnEditForm>(4);
                // OnValidSubmit runs only when validation passes and posts the model;
                // OnInvalidSubmit is empty, so an invalid form simply stays as it is.
                __builder2.AddComponentParameter(5, "OnValidSubmit", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.EditContext>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, OnValidSubmit)));
                // Read on each render, so a new EditContext created by CpnUpdate reaches the form
                // on the following render.
                __builder2.AddComponentParameter(6, "EditContext", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.Forms.EditContext>(editContext));
                __builder2.AddComponentParameter(7, "OnInvalidSubmit", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Forms.EditContext>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Forms.EditContext>(this, OnInvalidSubmit)));
                // The form's EditContext is offered as context, but the fields below bind to
                // mModel directly and do not use it.
                __builder2.AddAttribute(8, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment<Microsoft.AspNetCore.Components.Forms.EditContext>)((context) => (__builder3) => {
                    // Validates the model against data annotation attributes on its type, through
                    // the cascaded EditContext.
                    __builder3.OpenComponent<Microsoft.AspNetCore.Components.Forms.DataAnnotationsValidator>(9);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(10, "\n        ");
                    __builder3.OpenComponent<jalvibex.Client.FrameWork.Component.FormGrid>(11);
                    __builder3.AddAttribute(12, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        __builder4.OpenComponent<MudBlazor.MudItem>(13);
                        // xs 12 makes the item span all twelve grid columns at every screen size.
                        __builder4.AddComponentParameter(14, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(12));
                        __builder4.AddAttribute(15, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<jalvibex.Client.FrameWork.Component.FormContainerSmall>(16);
                            __builder5.AddAttribute(17, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.OpenComponent<jalvibex.Client.FrameWork.Component.FormCard>(18);
                                __builder6.AddAttribute(19, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                    __builder7.OpenComponent<MudBlazor.MudCardContent>(20);
                                    __builder7.AddAttribute(21, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder8) => {
                                        __builder8.OpenComponent<MudBlazor.MudGrid>(22);
                                        // Spacing 2 controls the gap between the two field items.
                                        __builder8.AddComponentParameter(23, "Spacing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(2));
                                        __builder8.AddAttribute(24, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder9) => {
                                            __builder9.OpenComponent<MudBlazor.MudItem>(25);
                                            __builder9.AddComponentParameter(26, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(12));
                                            __builder9.AddAttribute(27, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder10) => {
                                                __builder10.OpenComponent<FormTextField<string>>(28);
                                                __builder10.AddComponentParameter(29, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("Kod:"));
                                                // For gives the field an expression naming
                                                // mModel.CodeF, which input components use to
                                                // identify the field within the EditContext, for
                                                // example to find its validation messages. The
                                                // lambda reads mModel when evaluated, so it follows
                                                // the current DTO.
                                                __builder10.AddComponentParameter(30, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => mModel.CodeF));
                                                __builder10.AddComponentParameter(31, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(mModel.CodeF));
                                                // Writes the edited text back to mModel.CodeF; the
                                                // trailing argument only lets the value type be
                                                // inferred.
                                                __builder10.AddComponentParameter(32, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => mModel.CodeF = __value, mModel.CodeF)));
                                                // Declares Value as the attribute this ValueChanged
                                                // keeps up to date, which makes the binding two-way.
                                                __builder10.SetUpdatesAttributeName("Value");
                                                __builder10.CloseComponent();
                                            }));
                                            __builder9.CloseComponent();
                                            __builder9.AddMarkupContent(33, "\n                                ");
                                            __builder9.OpenComponent<MudBlazor.MudItem>(34);
                                            __builder9.AddComponentParameter(35, "xs", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(12));
                                            __builder9.AddAttribute(36, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder10) => {
                                                __builder10.OpenComponent<FormTextField<string>>(37);
                                                __builder10.AddComponentParameter(38, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("Nazwa Pełna:"));
                                                // Same pattern as the code field, tying this input
                                                // to NameF for validation.
                                                __builder10.AddComponentParameter(39, "For", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Linq.Expressions.Expression<System.Func<string>>>(() => mModel.NameF));
                                                __builder10.AddComponentParameter(40, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(mModel.NameF));
                                                // Writes the edited text back to mModel.NameF, the
                                                // same way as for CodeF.
                                                __builder10.AddComponentParameter(41, "ValueChanged", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => mModel.NameF = __value, mModel.NameF)));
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
                            __builder5.AddMarkupContent(42, "\n\n                ");
                            __builder5.OpenComponent<jalvibex.Client.FrameWork.Component.FormPaperButtons>(43);
                            // The parameter named mModel receives the nullable record id, not the
                            // DTO.
                            __builder5.AddComponentParameter(44, "mModel", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Nullable<long>>(mModelId));
                            // Cancel calls OnExit, which navigates to the list without posting
                            // anything.
                            __builder5.AddComponentParameter(45, "OnCancel", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, OnExit)));
                            __builder5.AddComponentParameter(46, "flag", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(flags));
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
