/*
 * Renders the start page: a medium-width, centred container holding an instruction asking the user
 * to pick a tab from the top bar, with the logo below it. The whole tree is built by hand with
 * nested RenderFragments, each component's ChildContent holding the next level: main content,
 * container, grid, then two full-width items. Unlike the edit pages, it does not call
 * base.BuildRenderTree, so the page content is exactly this tree.
 */
using jalvibex.Client.FrameWork;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace jalvibex.Client.Pages
{
    [Route("/")]
    public class Home : FrmDoc
    {

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudMainContent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(mainBuilder =>
            {
                mainBuilder.OpenComponent<MudContainer>(2);
                mainBuilder.AddComponentParameter(3, "MaxWidth", MaxWidth.Medium);
                // my-16 and pt-16 are MudBlazor spacing classes that add vertical margin and top
                // padding.
                mainBuilder.AddComponentParameter(4, "Class", "my-16 pt-16");
                mainBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(containerBuilder =>
                {
                    containerBuilder.OpenComponent<MudGrid>(6);
                    containerBuilder.AddAttribute(7, "ChildContent", (RenderFragment)(gridBuilder =>
                    {
                        gridBuilder.OpenComponent<MudItem>(8);
                        // Setting xs and sm to 12 makes each item span the full grid row on small
                        // and larger screens, which stacks the text above the logo.
                        gridBuilder.AddComponentParameter(9, "xs", 12);
                        gridBuilder.AddComponentParameter(10, "sm", 12);
                        // The flex classes centre the item's content both horizontally and
                        // vertically.
                        gridBuilder.AddComponentParameter(11, "Class", "d-flex justify-center align-center");
                        gridBuilder.AddAttribute(12, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            itemBuilder.OpenComponent<MudText>(13);
                            itemBuilder.AddComponentParameter(14, "Typo", Typo.h6);
                            itemBuilder.AddComponentParameter(15, "Variant", "Variant.Outlined");
                            itemBuilder.AddComponentParameter(16, "Style", "font-size: 14px");
                            itemBuilder.AddComponentParameter(17, "Align", Align.Center);
                            itemBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(textBuilder =>
                            {
                                // AddMarkupContent inserts the string as markup rather than
                                // escaped text, so any HTML in it would be rendered.
                                textBuilder.AddMarkupContent(19, "Wybierz zakładkę z górnego paska ekranu, aby przejść do widoku szczegółowego");
                            }));
                            itemBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();
                        // Whitespace text between the two grid items.
                        gridBuilder.AddMarkupContent(20, "\n\n            ");
                        gridBuilder.OpenComponent<MudItem>(21);
                        gridBuilder.AddComponentParameter(22, "xs", 12);
                        gridBuilder.AddComponentParameter(23, "sm", 12);
                        gridBuilder.AddComponentParameter(24, "Class", "d-flex justify-center align-center");
                        gridBuilder.AddAttribute(25, "ChildContent", (RenderFragment)(itemBuilder =>
                        {
                            itemBuilder.OpenComponent<MudImage>(26);
                            // A relative path, resolved against the app's base address.
                            itemBuilder.AddComponentParameter(27, "Src", "Images/logo.png");
                            itemBuilder.AddComponentParameter(28, "Alt", "Logo");
                            // Elevation 0 renders the image without a shadow.
                            itemBuilder.AddComponentParameter(29, "Elevation", 0);
                            itemBuilder.CloseComponent();
                        }));
                        gridBuilder.CloseComponent();
                    }));
                    containerBuilder.CloseComponent();
                }));
                mainBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }
}
