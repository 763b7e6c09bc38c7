/*
 * Renders only a fixed heading at route /frmDataCoreBalanceEdit; FrmDataCoreBalanceList renders
 * the same heading text.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace jalvibex.Client.Pages
{
    [Route("/frmDataCoreBalanceEdit")]
    public class FrmDataCoreBalanceEdit : ComponentBase
    { 
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Rachunek zysków i strat</h3>");
        }
    }
}
