/*
 * Copies the base component's mString into its own field once CpnInitialized runs, then
 * re-renders.
 */
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace jalvibex.Client.FrameWork.Component;

public partial class CpfHelloWorld : CpnBase
{
    string mString="";

    protected override async Task CpnInitialized()
    {
        mString = base.mString;
        StateHasChanged();
    }
}
