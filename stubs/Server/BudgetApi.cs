// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using dto;

namespace Server;

public static class BudgetApi
{
    // The lists of api/budget/mainlist by kind (FilterDto.Param1); each area adds its kinds.
    public static readonly Dictionary<string, Func<Store, FilterDto, IEnumerable<MainListGetDto>>> MainLists = new();

    public static void Map(WebApplication app)
    {
        app.MapPost("api/budget/mainlist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return MainLists.TryGetValue(f.Param1 ?? "", out var list) ? list(s, f).ToList() : new List<MainListGetDto>();
        });

        // Companies (code C_{id}) and their branches (C_{id}_B_{id}, under their company); the pages lower-case the codes.
        app.MapPost("api/budget/companybranch", (Store s) =>
        {
            lock (s.Lock)
                return s.Companies.OrderBy(c => c.CompanyId).SelectMany(c =>
                    s.Branches.Where(b => b.CompanyId == c.CompanyId).OrderBy(b => b.BranchId)
                        .Select(b => new CompanyBranchGetDto { TYPE = "BRANCH", ID = b.BranchId, CODE = $"C_{c.CompanyId}_B_{b.BranchId}", NAME_F = b.NameF, PARENT = $"C_{c.CompanyId}" })
                        .Prepend(new CompanyBranchGetDto { TYPE = "COMPANY", ID = c.CompanyId, CODE = $"C_{c.CompanyId}", NAME_F = c.NameF, PARENT = "" })).ToList();
        });
    }
}
