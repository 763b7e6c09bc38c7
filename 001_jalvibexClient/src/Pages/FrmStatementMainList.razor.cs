/*
 * Renders a page of three MudLink test links to fixed yearly-view addresses, while its grid
 * overrides map tree codes to column sets and list endpoints. FrmTreeChange picks the columns for
 * each code group and FrmLoadData picks the endpoint and row type. The codes "" and RZIS load
 * projection headers, RZIS_A and RZIS_B load users, and RPP loads projection headers with fewer
 * columns. TEST_1 and TEST_2 get columns, but FrmLoadData has no branch for them. FrmInitialized
 * does nothing, so this page adds no tree items.
 */
using jalvibex.Client.FrameWork;
using dto;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Linq.Expressions;

namespace jalvibex.Client.Pages
{

    [Route("/frmStatementMainList")]
    public class FrmStatementMainList : FrmDoc
    {
        [Inject]
        private IDialogService DialogService { get; set; } = null!;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so Blazor's diff can match each frame across
            // renders. Nested fragments continue the numbering, so any new call needs a number not
            // yet used.
            builder.OpenComponent<MudLink>(0);
            builder.AddComponentParameter(1, "Href", "/app/roczne/id/51/code/g_51");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(3, "Test g_51");
            }));
            builder.CloseComponent();
            // A newline text node separates adjacent links.
            builder.AddMarkupContent(4, "\n");

            builder.OpenComponent<MudLink>(5);
            builder.AddComponentParameter(6, "Href", "/app/roczne/id/51/code/g_51_c_1");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(8, "Test g_51_c_1");
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(9, "\n");

            builder.OpenComponent<MudLink>(10);
            builder.AddComponentParameter(11, "Href", "/app/roczne/id/51/code/g_51_c_1_b_1");
            builder.AddAttribute(12, "ChildContent", (RenderFragment)(linkBuilder =>
            {
                linkBuilder.AddContent(13, "Test g_51_c_1_b_1");
            }));
            builder.CloseComponent();
        }

        private RenderFragment BaseContent => builder => base.BuildRenderTree(builder);

        private void OnClick()
        {
            // The typed DialogParameters take property lambdas, so the Year and Month keys are
            // checked against DialogDataCoreAcountPlan at compile time.
            var parameters = new DialogParameters<DialogDataCoreAcountPlan>
            {
                { x => x.Year, 2023 },
                { x => x.Month, 12 }
            };

            var options = new DialogOptions
            {
                CloseButton = true,
                MaxWidth = MaxWidth.ExtraLarge
            };

            // Opens the dialog with a close button and extra-large maximum width. Show returns a
            // reference at once without waiting for the dialog to close.
            DialogService.Show<DialogDataCoreAcountPlan>("Delete", parameters, options);

        }


        protected override async Task FrmInitialized()
        {



        }

        protected override async Task FrmTreeChange(string pTreeCode)
        {
            // An empty code falls into this first group, so the default view shows projection
            // headers with an edit action on each row.
            if (pTreeCode == "" || pTreeCode == "RZIS" || pTreeCode == "TEST_1" || pTreeCode == "TEST_2")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText);
                FrmAddGridColumn("DateYear", "Rok", enumFieldStyle.eText);
                FrmAddGridColumn("DateYearVer", "Wersja", enumFieldStyle.eText);

                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eEdit);
            }

            else if (pTreeCode == "RZIS_A" || pTreeCode == "RZIS_B" )
            {
                // For user rows, the raw field names double as column headers.
                FrmAddGridColumn("NameF", "NameF", enumFieldStyle.eText);
                FrmAddGridColumn("NameS", "NameS", enumFieldStyle.eText);

                FrmAddGridColumn("Email", "Email", enumFieldStyle.eText);


                FrmAddGridColumnRowOperation(enumDataGridRowOperations.eEdit);
            }

            else if (pTreeCode == "RPP")
            {
                FrmAddGridColumn("NameF", "Nazwa", enumFieldStyle.eText);
                FrmAddGridColumn("DateYearVer", "Wersjaffff", enumFieldStyle.eText);
            }
        }

        



        protected override async Task FrmLoadData(string pTreeCode)
        {
            // The separate ifs act as one choice because their code sets do not overlap. A code
            // that matches none of them loads nothing.
            if (pTreeCode == "" || pTreeCode == "RZIS")
            {
                await FrmLoadDataGrid("api/projection/list", typeof(ProjectionHeaderDto));
            }

            if (pTreeCode == "RZIS_A" || pTreeCode == "RZIS_B" )
            {
                await FrmLoadDataGrid("api/user/list", typeof(UserDto));
            }

            if (pTreeCode == "RPP")
            {
                await FrmLoadDataGrid("api/projection/list", typeof(ProjectionHeaderDto));
            }
        }
    }

}
