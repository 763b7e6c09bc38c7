/*
 * Routed /frmSettings page that builds its render tree by hand. It renders a heading, a MudText
 * showing the current activeIndex, and a left-positioned MudTabs whose panels are produced from
 * tabTitles. The tabs are two-way bound: ActivePanelIndex reads activeIndex and
 * ActivePanelIndexChanged writes it back, which re-renders the page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace jalvibex.Client.FrameWork
{
    [Route("/frmSettings")]
    public class FrmSettings : ComponentBase
    {
        /// <summary>
        /// The page opens on index 2, the third tab, "Grupy jednostek budżetowch".
        /// </summary>
        private int activeIndex = 2;

        /// <summary>
        /// There are 18 titles, and position 7 holds only spaces. Reordering the entries shifts
        /// which tab index 2 opens.
        /// </summary>
        private static readonly string[] tabTitles =
        {
            "Grupa kapitałowa",
            "Spółki",
            "Grupy jednostek budżetowch",
            "Jednostki budżetowe",
            "Źródła danych",
            "Kokpit kont",
            "  ",
            "Kontenery budżetowe",
            "Pozycje grupy budżetowe",
            "Źródła danych",
            "Kategorie danych",
            "Typy kont",
            "Rachunek zysków i strat",
            "Bilans A/P",
            "System",
            "Users",
            "Uprawnienia",
            "Parametry"
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals. Blazor's diffing expects each source position
            // to keep the same number across renders, so they must not be computed.
            builder.AddMarkupContent(0, "<h3>Konfiguracja</h3>\n\n");

            builder.OpenComponent<MudText>(1);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder =>
                textBuilder.AddContent(3, $"Active Index: {activeIndex}")));
            builder.CloseComponent();

            builder.AddMarkupContent(4, "\n");

            builder.OpenComponent<MudTabs>(5);
            builder.AddComponentParameter(6, "Outlined", true);
            builder.AddComponentParameter(7, "Position", Position.Left);
            builder.AddComponentParameter(8, "Rounded", true);
            builder.AddComponentParameter(9, "Border", true);
            builder.AddComponentParameter(10, "ApplyEffectsToContainer", true);
            builder.AddComponentParameter(11, "Class", "mt-8");
            builder.AddComponentParameter(12, "PanelClass", "px-4 py-6");
            builder.AddComponentParameter(13, "ActivePanelIndex", activeIndex);
            // Creating the callback with this as receiver makes Blazor re-render this component
            // after the assignment, which updates the Active Index text.
            builder.AddComponentParameter(14, "ActivePanelIndexChanged",
                EventCallback.Factory.Create<int>(this, value => activeIndex = value));
            // MudTabs invokes RenderTabPanels when it renders its child content.
            builder.AddAttribute(15, "ChildContent", (RenderFragment)RenderTabPanels);
            builder.CloseComponent();
        }

        private void RenderTabPanels(RenderTreeBuilder builder)
        {
            foreach (var title in tabTitles)
            {
                // The same sequence numbers are reused on every iteration. With no keys, panels
                // are matched by position, so a reorder of tabTitles is diffed as text changes.
                builder.OpenComponent<MudTabPanel>(16);
                builder.AddComponentParameter(17, "Text", title);
                // The whitespace-only title fails this check, so its panel gets no Style. Every
                // other panel keeps its title's casing.
                if (!string.IsNullOrWhiteSpace(title))
                {
                    builder.AddComponentParameter(18, "Style", "text-transform:none");
                }
                builder.CloseComponent();
            }
        }
    }
}
