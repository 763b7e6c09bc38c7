/*
 * Declares an empty component with no route, markup or logic.
 */
using Microsoft.AspNetCore.Components;

namespace jalvibex.Client.Pages
{
    public class FrmProjectionDataCoreList : ComponentBase
    {
    }
}
