/*
 * Data shapes for a grid row that carries a toggle flag and an optional list of operations, each
 * naming one enumRowOperations value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MudBlazor;
using jalvibex.Client.FrameWork;
using jalvibex.Client.FrameWork.Component;
using System.Net.Http;
using System.Net.Http.Json;

namespace MyNamespace
{
    public class MyDataItem
    {
        public bool ButtonOn { get; set; }   // Pole typu bool
        public List<RowOperation>? RowOperationsList { get; set; }
    }

    public class RowOperation
    {
        public enumRowOperations enumRowOperation { get; set; }

    }
}
