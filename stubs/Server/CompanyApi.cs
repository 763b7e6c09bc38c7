// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using dto;
using jalvibex.Shared.RequestResponse;
using static Server.ConfigApi;

namespace Server;

// Companies (/config/2), their budget units and charts of accounts, the units' budget and journal elements and the elements' tag links.
public static class CompanyApi
{
    const string NotFound = "Nie znaleziono pozycji", CopySuffix = " (kopia)";

    public static void Map(WebApplication app)
    {
        // Companies: the /config/2 list, the header form.
        app.MapPost("api/config/companylist", (Store s) => { lock (s.Lock) return s.Companies.OrderBy(c => c.CompanyId).ToList(); });
        app.MapGet("api/config/company/{id}", (long id, Store s) => { lock (s.Lock) return Found(s.Companies.FirstOrDefault(c => c.CompanyId == id)); });
        app.MapPost("api/config/company/{id?}", (long? id, CompanyDto m, Store s) =>
        {
            lock (s.Lock) return Save(s, s.Companies, id, m, x => x.CompanyId, (x, v) => x.CompanyId = v);
        });

        // Budget units of a company (Param1).
        app.MapPost("api/config/branchlist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return s.Branches.Where(b => b.CompanyId == L(f.Param1)).OrderBy(b => b.Lp).ThenBy(b => b.BranchId)
                    .Select(b => new AppConfigDto { I1 = b.BranchId, I2 = b.Lp, V1 = b.NameF, V2 = b.Name, V4 = b.CodeF }).ToList();
        });
        app.MapGet("api/config/2/menu/1/company/{companyId}/branch/{id}", (long id, Store s) => { lock (s.Lock) return Found(s.Branches.FirstOrDefault(b => b.BranchId == id)); });
        app.MapPost("api/config/branch/{id?}", (long? id, BranchDto m, Store s) =>
        {
            lock (s.Lock) return Save(s, s.Branches, id, m, x => x.BranchId, (x, v) => x.BranchId = v);
        });

        // Chart of accounts: Param1 company, Param2 year, Param3 only those mapped to no container, Param4 only those with postings.
        app.MapPost("api/config/accountplanlist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return s.AccountPlans.Where(a => a.CompanyId == L(f.Param1) && (L(f.Param2) == null || a.DateYear == L(f.Param2))
                        && (f.Param3 != "True" || !s.AccountPlanMaps.Any(m => m.AccountPlanId == a.AccountPlanId))
                        && (f.Param4 != "True" || s.AccountPlanRecords.Any(r => r.ACCOUNT_PLAN_ID == a.AccountPlanId && (r.VAL_WINNIEN != 0 || r.VAL_MA != 0))))
                    .OrderBy(a => a.DateYear).ThenBy(a => a.CodeF)
                    .Select(a => new AppConfigDto { I1 = a.AccountPlanId, V1 = a.DateYear.ToString(), V2 = a.CodeS, V3 = a.CodeF, V4 = a.NameF, V5 = a.NameS, I2 = a.FSum ? 1 : 0, I3 = a.FNomaping ? 1 : 0 }).ToList();
        });
        app.MapGet("api/config/2/company/{companyId}/accountplan/{id}", (long id, Store s) => { lock (s.Lock) return Found(s.AccountPlans.FirstOrDefault(a => a.AccountPlanId == id)); });
        app.MapPost("api/config/accountplan/{companyId}/{id?}", (long companyId, long? id, AccountPlanDto m, Store s) =>
        {
            m.CompanyId = companyId;
            lock (s.Lock) return Save(s, s.AccountPlans, id, m, x => x.AccountPlanId ?? 0, (x, v) => x.AccountPlanId = v);
        });

        // Budget elements of a unit (Param1) from a year on (Param2).
        app.MapPost("api/config/branchdatasourcetypeposlist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return s.DataSourceTypePos.Where(p => p.BranchId == L(f.Param1) && p.DateYear >= (L(f.Param2) ?? 0))
                    .Select(p => (p, t: s.DataSourceTypes.FirstOrDefault(t => t.Id == p.DataSourceTypeId)))
                    .OrderBy(x => x.p.DateYear).ThenBy(x => x.t?.Nr).ThenBy(x => x.p.PosNr)
                    .Select(x => new AppConfigDto
                    {
                        I1 = x.p.DataSourceTypePosId, I2 = x.p.DateYear, V4 = x.t?.NameF, I3 = x.t?.Nr, V5 = x.t?.Code, I4 = x.p.PosNr, V1 = x.p.Code, V2 = x.p.NameF,
                        V7 = s.DataSourceCategories.FirstOrDefault(c => c.DataSourceCategoryId == x.p.DataSourceCategoryId)?.NameF,
                        B1 = x.p.FSumAvr, B2 = x.p.FKorp, V3 = x.p.TagScript,
                        V6 = string.Join(", ", SourceTags(s, x.p.DataSourceTypePosId).Select(t => t.t.CodeS))
                    }).ToList();
        });
        app.MapGet("api/config/{companyId}/{branchId}/datasourcetypepos/{id}", (long id, Store s) => { lock (s.Lock) return Found(s.DataSourceTypePos.FirstOrDefault(p => p.DataSourceTypePosId == id)); });
        app.MapPost("api/config/datasourcetypepos/{id?}", (long? id, DataSourceTypePosDto m, Store s) =>
        {
            lock (s.Lock) return Save(s, s.DataSourceTypePos, id, m, x => x.DataSourceTypePosId ?? 0, (x, v) => x.DataSourceTypePosId = v);
        });

        // Journal elements of a unit (Param1) from a year on (Param2); the company follows the unit.
        app.MapPost("api/config/branchdatamonthtypeposlist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return s.DataMonthTypePos.Where(p => p.BranchId == L(f.Param1) && p.DateYear >= (L(f.Param2) ?? 0))
                    .Select(p => (p, t: s.DataMonthTypes.FirstOrDefault(t => t.Id == p.DataMonthTypeId)))
                    .OrderBy(x => x.p.DateYear).ThenBy(x => x.t?.Nr).ThenBy(x => x.p.PosNr)
                    .Select(x => new AppConfigDto
                    {
                        I1 = x.p.DataMonthTypePosId, I4 = x.p.DateYear, V4 = x.t?.NameF, I2 = x.t?.Nr, V5 = x.t?.Code, I3 = x.p.PosNr, V1 = x.p.Code, V2 = x.p.NameF,
                        V3 = s.DataSourceCategories.FirstOrDefault(c => c.DataSourceCategoryId == x.p.DataSourceCategoryId)?.NameF
                    }).ToList();
        });
        app.MapGet("api/config/datamonthtypepos/{id}", (long id, Store s) => { lock (s.Lock) return Found(s.DataMonthTypePos.FirstOrDefault(p => p.DataMonthTypePosId == id)); });
        app.MapPost("api/config/datamonthtypepos/{id?}", (long? id, DataMonthTypePosDto m, Store s) =>
        {
            lock (s.Lock)
            {
                m.CompanyId = s.Branches.FirstOrDefault(b => b.BranchId == m.BranchId)?.CompanyId;
                return Save(s, s.DataMonthTypePos, id, m, x => x.DataMonthTypePosId, (x, v) => x.DataMonthTypePosId = v);
            }
        });

        // Tag links of a budget element: the list (Param1 = element; I1 = link id), the linked tag, the save.
        app.MapPost("api/config/branchdatasourcetypepostagslist", (FilterDto f, Store s) =>
        {
            lock (s.Lock) return SourceTags(s, L(f.Param1)).Select(x => new AppConfigDto { I1 = x.l.DataSourceTypePosTagConId, V1 = x.t.NameF, V2 = x.t.CodeS }).ToList();
        });
        app.MapGet("api/config/datasourcetypepostags/{id}", (long id, Store s) =>
        {
            lock (s.Lock) return Found(s.DataSourceTypePosTagCons.Where(l => l.DataSourceTypePosTagConId == id).Select(l => s.DataSourceTypePosTags.FirstOrDefault(t => t.DataSourceTypePosTagId == l.DataSourceTypePosTagId)).FirstOrDefault());
        });
        app.MapPost("api/config/datasourcetypepostags/{id?}", (long? id, FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return SaveLink(s, s.DataSourceTypePosTagCons, id, f, s.DataSourceTypePosTags.Any(t => t.DataSourceTypePosTagId == f.ParamLong1), l => l.DataSourceTypePosTagConId,
                    (l, v) => l.DataSourceTypePosTagConId = v, (t, p) => new DataSourceTypePosTagConDto { DataSourceTypePosTagId = t, DataSourceTypePosId = p });
        });

        // Tag links of a journal element, likewise.
        app.MapPost("api/config/branchdatamonthtypepostagslist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return s.DataMonthTypePosTagCons.Where(l => l.DataMonthTypePosId == L(f.Param1))
                    .Join(s.DataMonthTypePosTags, l => (long?)l.DataMonthTypePosTagId, t => t.DataMonthTypePosTagId, (l, t) => new AppConfigDto { I1 = l.DataMonthTypePosTagConId, V1 = t.NameF, V2 = t.CodeS }).ToList();
        });
        app.MapGet("api/config/datamonthtypepostags/{id}", (long id, Store s) =>
        {
            lock (s.Lock) return Found(s.DataMonthTypePosTagCons.Where(l => l.DataMonthTypePosTagConId == id).Select(l => s.DataMonthTypePosTags.FirstOrDefault(t => t.DataMonthTypePosTagId == l.DataMonthTypePosTagId)).FirstOrDefault());
        });
        app.MapPost("api/config/datamonthtypepostags/{id?}", (long? id, FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return SaveLink(s, s.DataMonthTypePosTagCons, id, f, s.DataMonthTypePosTags.Any(t => t.DataMonthTypePosTagId == f.ParamLong1), l => l.DataMonthTypePosTagConId,
                    (l, v) => l.DataMonthTypePosTagConId = v, (t, p) => new DataMonthTypePosTagConDto { DataMonthTypePosTagId = t, DataMonthTypePosId = p });
        });

        // Copy takes the record under the same parent (an element with its tags), named "... (kopia)".
        ConfigApi.Copy["CompanyDto"] = (s, ids) => Copied(ids, id => CopyOne(s, s.Companies, id, x => x.CompanyId, (x, v) => { x.CompanyId = v; x.NameF += CopySuffix; })?.CompanyId);
        ConfigApi.Copy["BranchDto"] = (s, ids) => Copied(ids, id => CopyOne(s, s.Branches, id, x => x.BranchId, (x, v) => { x.BranchId = v; x.NameF += CopySuffix; })?.BranchId);
        ConfigApi.Copy["AccountPlanDto"] = (s, ids) => Copied(ids, id => CopyOne(s, s.AccountPlans, id, x => x.AccountPlanId ?? 0, (x, v) => { x.AccountPlanId = v; x.NameF += CopySuffix; })?.AccountPlanId);
        ConfigApi.Copy["DataSourceTypePosDto"] = (s, ids) => Copied(ids, id =>
        {
            var n = CopyOne(s, s.DataSourceTypePos, id, x => x.DataSourceTypePosId ?? 0, (x, v) => { x.DataSourceTypePosId = v; x.NameF += CopySuffix; });
            foreach (var l in n == null ? new() : s.DataSourceTypePosTagCons.Where(l => l.DataSourceTypePosId == id).ToList())
                s.DataSourceTypePosTagCons.Add(new() { DataSourceTypePosTagConId = s.NextId(s.DataSourceTypePosTagCons, x => x.DataSourceTypePosTagConId), DataSourceTypePosTagId = l.DataSourceTypePosTagId, DataSourceTypePosId = n!.DataSourceTypePosId!.Value });
            return n?.DataSourceTypePosId;
        });
        ConfigApi.Copy["DataMonthTypePosDto"] = (s, ids) => Copied(ids, id =>
        {
            var n = CopyOne(s, s.DataMonthTypePos, id, x => x.DataMonthTypePosId, (x, v) => { x.DataMonthTypePosId = v; x.NameF += CopySuffix; });
            foreach (var l in n == null ? new() : s.DataMonthTypePosTagCons.Where(l => l.DataMonthTypePosId == id).ToList())
                s.DataMonthTypePosTagCons.Add(new() { DataMonthTypePosTagConId = s.NextId(s.DataMonthTypePosTagCons, x => x.DataMonthTypePosTagConId), DataMonthTypePosTagId = l.DataMonthTypePosTagId, DataMonthTypePosId = n!.DataMonthTypePosId });
            return n?.DataMonthTypePosId;
        });

        // Delete refuses a company with units or accounts, a unit with elements, an account with sub-accounts or postings;
        // an element goes with its tag links (and its account mappings).
        ConfigApi.Delete["CompanyDto"] = (s, ids) => Deleted(ids, id =>
            s.Branches.Any(b => b.CompanyId == id) || s.AccountPlans.Any(a => a.CompanyId == id) ? "Spółka ma jednostki budżetowe lub plan kont"
                : Remove(s.Companies, c => c.CompanyId == id));
        ConfigApi.Delete["BranchDto"] = (s, ids) => Deleted(ids, id =>
            s.DataSourceTypePos.Any(p => p.BranchId == id) || s.DataMonthTypePos.Any(p => p.BranchId == id) ? "Jednostka budżetowa ma elementy budżetowe lub dziennika"
                : Remove(s.Branches, b => b.BranchId == id));
        ConfigApi.Delete["AccountPlanDto"] = (s, ids) => Deleted(ids, id =>
        {
            if (s.AccountPlans.Any(a => a.AccountPlanParentId == id) || s.AccountPlanRecords.Any(r => r.ACCOUNT_PLAN_ID == id)) return "Konto ma konta podrzędne lub zapisy";
            s.AccountPlanMaps.RemoveAll(m => m.AccountPlanId == id);
            return Remove(s.AccountPlans, a => a.AccountPlanId == id);
        });
        ConfigApi.Delete["DataSourceTypePosDto"] = (s, ids) => Deleted(ids, id =>
        {
            s.DataSourceTypePosTagCons.RemoveAll(l => l.DataSourceTypePosId == id);
            s.AccountPlanMaps.RemoveAll(m => m.DataSourceTypePosId == id);
            return Remove(s.DataSourceTypePos, p => p.DataSourceTypePosId == id);
        });
        ConfigApi.Delete["DataMonthTypePosDto"] = (s, ids) => Deleted(ids, id =>
        {
            s.DataMonthTypePosTagCons.RemoveAll(l => l.DataMonthTypePosId == id);
            return Remove(s.DataMonthTypePos, p => p.DataMonthTypePosId == id);
        });
        // The element page sends a tag link id under the code the /config tree uses for a tag: a link id goes first.
        var tagDelete = ConfigApi.Delete.GetValueOrDefault("DataSourceTypePosTagsDto");
        ConfigApi.Delete["DataSourceTypePosTagsDto"] = (s, ids) => tagDelete != null && !ids.All(id => s.DataSourceTypePosTagCons.Any(l => l.DataSourceTypePosTagConId == id))
            ? tagDelete(s, ids) : Deleted(ids, id => Remove(s.DataSourceTypePosTagCons, l => l.DataSourceTypePosTagConId == id));
        ConfigApi.Delete["DataMonthTypePosTagsDto"] = (s, ids) => Deleted(ids, id => Remove(s.DataMonthTypePosTagCons, l => l.DataMonthTypePosTagConId == id));
    }

    static IEnumerable<(DataSourceTypePosTagConDto l, DataSourceTypePosTagsDto t)> SourceTags(Store s, long? posId) =>
        s.DataSourceTypePosTagCons.Where(l => l.DataSourceTypePosId == posId)
            .Join(s.DataSourceTypePosTags, l => (long?)l.DataSourceTypePosTagId, t => t.DataSourceTypePosTagId, (l, t) => (l, t));

    // A clone of the record with that id, added under a new id given by renew (null: no such record).
    static T? CopyOne<T>(Store s, List<T> list, long id, Func<T, long> key, Action<T, long> renew) where T : class
    {
        var x = list.FirstOrDefault(r => key(r) == id);
        if (x == null) return null;
        var n = Clone(x);
        renew(n, s.NextId(list, key));
        list.Add(n);
        return n;
    }

    static long? L(string? p) => long.TryParse(p, out var v) ? v : null;
    // A tag link (ParamLong1 = tag, ParamLong2 = element), inserted or pointed at another tag.
    static IResult SaveLink<TL>(Store s, List<TL> links, long? id, FilterDto f, bool tagExists, Func<TL, long> key, Action<TL, long> setKey, Func<long, long, TL> make) =>
        !tagExists || f.ParamLong2 == null ? Refused("Wybierz tag")
            : Save(s, links, id, make(f.ParamLong1!.Value, f.ParamLong2.Value), key, setKey);

    static BaseResponse Copied(List<long> ids, Func<long, long?> copy)
    {
        var n = ids.Select(copy).ToList();
        return new BaseResponse { ValueListLong = n.OfType<long>().ToList(), Msg = n.Contains(null) ? NotFound : "" };
    }

    // Each delete answers "" or the reason it refuses.
    static BaseResponse Deleted(List<long> ids, Func<long, string> delete) =>
        new() { Msg = string.Join("; ", ids.Select(delete).Where(m => m != "").Distinct()) };

    static string Remove<T>(List<T> list, Predicate<T> match) => list.RemoveAll(match) > 0 ? "" : NotFound;
}
