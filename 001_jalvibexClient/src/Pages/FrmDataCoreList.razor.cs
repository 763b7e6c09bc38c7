/*
 * Renders only the fixed heading "Wykonanie" at route /frmDataCoreList, with no parameters, state
 * or data loading.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
namespace jalvibex.Client.Pages
{
    [Route("/frmDataCoreList")]
    public class FrmDataCoreList : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<h3>Wykonanie</h3>");
        }
    }
}
