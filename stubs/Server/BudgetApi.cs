// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using System.Globalization;
using System.Text;
using dto;
using jalvibex.Shared.RequestResponse;

namespace Server;

public static class BudgetApi
{
    // The lists of api/budget/mainlist by kind (FilterDto.Param1); each area adds its kinds.
    public static readonly Dictionary<string, Func<Store, FilterDto, IEnumerable<MainListGetDto>>> MainLists = new();

    static readonly string[] Layers = { "Poprzednio", "Wykonanie", "Prognoza" };

    public static void Map(WebApplication app)
    {
        app.MapPost("api/budget/mainlist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
                return MainLists.TryGetValue(f.Param1 ?? "", out var list) ? list(s, f).ToList() : new List<MainListGetDto>();
        });

        // Budgets (also the budget runs, which send no active/year filter) and periodic reports: Param2 "True" = active only, Param3 = year.
        MainLists["PROJECTION"] = MainLists["PROJECTION_DATA_CORE"] = (s, f) => s.ProjectionHeaders
            .Where(h => (f.Param2 != "True" || h.FActive) && (!int.TryParse(f.Param3, out var y) || h.DateYear == y))
            .OrderBy(h => h.DateYear).ThenBy(h => h.DateYearVer)
            .Select(h => new MainListGetDto { MAIN_ID = h.ProjectionHeaderId, DATE_YEAR = h.DateYear, DATE_YEAR_VER = h.DateYearVer, NAME_F = h.NameF, F_ACTIVE = h.FActive, DATE_ADD = h.DateAdd });
        MainLists["GROUP_PROJECTION"] = (s, f) => s.ProjectionHeaderGroups
            .Where(g => (f.Param2 != "True" || g.FActive) && (!int.TryParse(f.Param3, out var y) || g.DateStartYear <= y && y <= g.DateEndYear))
            .OrderBy(g => g.DateStartYear).ThenBy(g => g.DateStartYearMonth)
            .Select(g => new MainListGetDto
            {
                MAIN_ID = g.ProjectionHeaderGroupId, DATE_YEAR = g.DateStartYear, DATE_YEAR_VER = g.DateYearVer, NAME_F = g.NameF, F_ACTIVE = g.FActive, DATE_ADD = g.DateAdd,
                DATE_START_YEAR = g.DateStartYear, DATE_START_YEAR_MONTH = g.DateStartYearMonth, DATE_END_YEAR = g.DateEndYear, DATE_END_YEAR_MONTH = g.DateEndYearMonth, DATE_MONTHS = g.DateMonths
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

        app.MapGet("api/projection/getprojectionheader/{id:long}", (long id, Store s) =>
        {
            lock (s.Lock) return s.ProjectionHeaders.FirstOrDefault(h => h.ProjectionHeaderId == id) is { } h ? Results.Ok(h) : Results.NotFound();
        });
        app.MapGet("api/projection/getprojectionheadergroup/{id:long}", (long id, Store s) =>
        {
            lock (s.Lock) return s.ProjectionHeaderGroups.FirstOrDefault(h => h.ProjectionHeaderGroupId == id) is { } h ? Results.Ok(h) : Results.NotFound();
        });
        app.MapMethods("api/projection/list", new[] { "GET", "POST" }, (Store s) =>
        {
            lock (s.Lock) return s.ProjectionHeaders.OrderBy(h => h.DateYear).ThenBy(h => h.DateYearVer).ToList();
        });

        app.MapGet("api/budget/getdatasourcetype", (Store s) => { lock (s.Lock) return s.DataSourceTypes.OrderBy(t => t.Nr).ToList(); });
        app.MapGet("api/budget/GetDataSourceTypeName/{id:long}", (long id, Store s) =>
        {
            lock (s.Lock) return new SimpleResponse { ValueString = s.DataSourceTypes.FirstOrDefault(t => t.Id == id)?.NameF ?? "" };
        });
        app.MapGet("api/budget/GetDataSourceTypePosName/{id:long}", (long id, Store s) =>
        {
            lock (s.Lock) return new SimpleResponse { ValueString = s.DataSourceTypePos.FirstOrDefault(p => p.DataSourceTypePosId == id)?.NameF ?? "" };
        });

        // Annual report of a budget: P1 tree code, P2 "True" = containers only, P3 container id or "0", P4 view W1-W5, P5 layers L1-L3.
        app.MapPost("api/budget/projectiondatacorelist", (FilterDto f, Store s) =>
        {
            f = Choices(f);
            lock (s.Lock)
            {
                var (id, _, br) = Level(s, f.Param1);
                if (s.ProjectionHeaders.FirstOrDefault(h => h.ProjectionHeaderId == id) is not { } h) return Results.NotFound();
                // cumulative figures run to the last month with postings in the budget's year
                int core = s.JpkRecords.Where(r => r.R.DATE_YEAR == h.DateYear).Select(r => r.R.DATE_MONTH).DefaultIfEmpty(12).Max();
                return Results.Ok(Report(s, f, br, h.DateYear, Enumerable.Range(1, 12).Select(m => (h.DateYear, m)).ToList(), core, _ => id, false));
            }
        });

        // Periodic report over the group's months (PM{n}_{m}, period n = year - DateStartYear + 1); each year's forecast is that year's
        // active (then latest) budget; cumulative figures run to DateCoreYear/DateCoreYearMonth.
        app.MapPost("api/budget/projectiondatacoregrouplist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
            {
                var (id, _, br) = Level(s, f.Param1);
                if (s.ProjectionHeaderGroups.FirstOrDefault(g => g.ProjectionHeaderGroupId == id) is not { } g) return Results.NotFound();
                var start = new DateTime(g.DateStartYear, g.DateStartYearMonth, 1);
                var span = Enumerable.Range(0, g.DateMonths).Select(i => start.AddMonths(i)).Select(d => (d.Year, d.Month)).ToList();
                int core = span.Count(x => x.Year * 12 + x.Month <= (g.DateCoreYear ?? 9999) * 12 + (g.DateCoreYearMonth ?? 12));
                return Results.Ok(Report(s, f, br, g.DateStartYear, span, core, y => s.ProjectionHeaders.Where(h => h.DateYear == y)
                    .OrderByDescending(h => h.FActive).ThenByDescending(h => h.DateYearVer).FirstOrDefault()?.ProjectionHeaderId, true));
            }
        });

        // Actuals of the year in the code G_{run}_W_R_{year}[_C_x[_B_y]] over its branches (the run's postings are those of its year).
        app.MapPost("api/budget/datacorelist", (FilterDto f, Store s) =>
        {
            f = Choices(f);
            f.Param5 = "L3";
            lock (s.Lock)
            {
                if (Level(s, f.Param1) is not (_, int y, var br)) return Results.NotFound();
                int core = s.JpkRecords.Where(r => r.R.DATE_YEAR == y).Select(r => r.R.DATE_MONTH).DefaultIfEmpty(12).Max();
                return Results.Ok(Report(s, f, br, y, Enumerable.Range(1, 12).Select(m => (y, m)).ToList(), core, _ => null, false));
            }
        });

        // The accounts of the companies in the code G_{run}_J_R_{year}[_C_x[_B_y]] with the container (and element) each is mapped to;
        // P2 "True" keeps the accounts mapped to none.
        app.MapPost("api/budget/datacoreaccountplanlist", (FilterDto f, Store s) =>
        {
            lock (s.Lock)
            {
                var br = Level(s, f.Param1).Branches;
                return s.JpkAccounts.Where(a => s.Branches.Any(b => br.Contains(b.BranchId) && b.CompanyId == a.CompanyId) && (f.Param2 != "True" || a.DataSourceTypeId == null))
                    .OrderBy(a => a.CodeF).DistinctBy(a => a.CodeF).Select(a => new DataCoreAccountPlanGetDto
                    {
                        ACCOUNT_PLAN_CODE_F = a.CodeF, ACCOUNT_PLAN_NAME_F = a.NameF,
                        DATA_SOURCE_TYPE_NAME_F = string.Join(" - ", new[] { s.DataSourceTypes.FirstOrDefault(t => t.Id == a.DataSourceTypeId)?.NameF,
                            s.DataSourceTypePos.FirstOrDefault(p => p.Code == a.PosCode)?.NameF }.OfType<string>())
                    }).ToList();
            }
        });

        app.MapPost("api/dictionary/datatype", (FilterDto f, Store s) => { lock (s.Lock) return DataType(s, f); });

        // The JPK_KR postings of a branch and month on the accounts mapped to a container (P5 "0") or to one of its elements.
        app.MapPost("api/budget/datacoreaccountplanrecordlist", (FilterDto f, Store s) => { lock (s.Lock) return Postings(s, f); });
        app.MapPost("api/budget/datacoreaccountplanrecordcsv", (FilterDto f, Store s) =>
        {
            var csv = new StringBuilder("Konto nr;Konto opis;Nr zapisu;Winien;Ma;Nazwa\n");
            lock (s.Lock)
                foreach (var r in Postings(s, f))
                    csv.Append(string.Join(";", r.ACCOUNT_PLAN_CODE_F, r.ACCOUNT_PLAN_NAME_F, r.CODE_F,
                        r.VAL_WINNIEN.ToString("0.00", CultureInfo.InvariantCulture), r.VAL_MA.ToString("0.00", CultureInfo.InvariantCulture), r.NAME_F)).Append('\n');
            return Results.File(Encoding.UTF8.GetBytes(csv.ToString()), "text/csv", "DataCoreAccountPlanRecord.csv");
        });
    }

    // A tree code g_{id}[_c_{company}[_b_{branch}]] (any case; issue 7's codes carry _r_{year} too): the id, the year and the branches it covers.
    public static (long Id, int? Year, HashSet<long> Branches) Level(Store s, string? code)
    {
        var p = (code ?? "").ToLowerInvariant().Split('_');
        long.TryParse(p.ElementAtOrDefault(1), out var id);
        long? After(string k) { int i = Array.IndexOf(p, k, 2); return i > 0 && i + 1 < p.Length && long.TryParse(p[i + 1], out var v) ? v : null; }
        long? c = After("c"), b = After("b"), y = After("r");
        return (id, (int?)y, s.Branches.Where(x => (c == null || x.CompanyId == c) && (b == null || x.BranchId == b)).Select(x => x.BranchId).ToHashSet());
    }

    // The choices of the grids in the frame pages: CpfDataGridBudget sends its filters first (P1 the tree code, then checkboxes such as
    // "containers only"), then grouping, container and view (W1-W4), no layers; the budget run's plan grid sends the tree code only
    // (the plan: the forecast, with elements).
    static FilterDto Choices(FilterDto f)
    {
        var p = new[] { f.Param1, f.Param2, f.Param3, f.Param4, f.Param5, f.Param6, f.Param7, f.Param8, f.Param9 }.TakeWhile(x => x != null).ToList();
        if (p.Count == 1) return new FilterDto { Param1 = p[0], Param2 = "False", Param3 = "0", Param4 = "W1", Param5 = "PLAN" };
        if (p.Count < 4 || p[^1] is not ("W1" or "W2" or "W3" or "W4")) return f;
        return new FilterDto { Param1 = p[0], Param2 = p.Skip(1).SkipLast(2).Contains("True") ? "True" : "False", Param3 = p[^2], Param4 = p[^1], Param5 = "L1" };
    }

    // Monthly values of a container (code null) or of its element over the branches, on one layer: 0 the year before and 1 the year itself
    // from the JPK_KR postings of the mapped accounts (credit less debit for revenue), 2 the forecast of the budget; a margin or result
    // container is the revenue less the costs of the containers above it.
    public static decimal[] Months(Store s, int year, long? header, ISet<long> br, DataSourceTypeDto t, string? code, int done)
    {
        var m = new decimal[12];
        if (t.ValType is "M" or "W")
        {
            foreach (var c in s.DataSourceTypes.Where(x => x.Nr < t.Nr && x.ValType is "P" or "K"))
            {
                var v = Months(s, year, header, br, c, null, done);
                for (int i = 0; i < 12; i++) m[i] += c.ValType == "P" ? v[i] : -v[i];
            }
        }
        else if (done == 2)
            foreach (var f in s.ProjectionForecasts.Where(f => f.H == header))
            {
                var p = s.DataSourceTypePos.First(x => x.DataSourceTypePosId == f.P);
                if (br.Contains(p.BranchId ?? 0) && p.DataSourceTypeId == t.Id && (code == null || p.Code == code))
                    for (int i = 0; i < 12; i++) m[i] += f.M[i];
            }
        else
            foreach (var r in s.JpkRecords.Where(r => r.R.DATE_YEAR == year - 1 + done && br.Contains(r.BranchId)))
            {
                var a = s.JpkAccounts.First(x => x.AccountPlanId == r.R.ACCOUNT_PLAN_ID);
                if (a.DataSourceTypeId == t.Id && (code == null || a.PosCode == code))
                    m[r.R.DATE_MONTH - 1] += t.ValType == "K" ? r.R.VAL_S : -r.R.VAL_S;
            }
        return m;
    }

    static decimal? Ratio(decimal a, decimal b) => b == 0 ? null : Math.Round(a / b, 4);

    // Report rows (notes: api.md §3.6): each container by Nr, and with P2 "False" its elements (by code over the branches); per block one row
    // per layer of P5 with MAIN_ID base, base+2, base+4; PM/PQ the months and quarters of the span, PY the total, PY12 the total of the first
    // `core` months, PY12N their average, PY4 and PY12NP the ratios to the prior-year layer. Group rows key the months PM{n}_{m}, PQ{n}_{q}.
    public static List<Dictionary<string, object?>> Report(Store s, FilterDto f, ISet<long> br, int startYear, List<(int Y, int M)> span, int core, Func<int, long?> header, bool group)
    {
        var years = span.Select(x => x.Y).Distinct().ToList();
        var lastMargin = s.DataSourceTypes.Where(x => x.ValType == "M").MaxBy(x => x.Nr);
        var blocks = s.DataSourceTypes.OrderBy(t => t.Nr)
            .Where(t => (f.Param3 ?? "0") == "0" || t.Id.ToString() == f.Param3)
            .Where(t => f.Param4 switch { "W3" => t == lastMargin, "W4" => t.ValType == "W", "W5" => t.ValType == "M", _ => true })
            .SelectMany(t => s.DataSourceTypePos.Where(p => f.Param2 == "False" && p.DataSourceTypeId == t.Id && years.Contains(p.DateYear ?? 0) && br.Contains(p.BranchId ?? 0))
                .OrderBy(p => p.PosNr).ThenBy(p => p.DataSourceTypePosId).GroupBy(p => p.Code).Select(g => g.First()).Prepend(null).Select(p => (T: t, P: p)));
        int[] layers = f.Param5 switch { "L2" => new[] { 1, 2 }, "L3" => new[] { 1 }, "PLAN" => new[] { 2 }, _ => new[] { 0, 1, 2 } };
        var rows = new List<Dictionary<string, object?>>();
        int block = 0;
        foreach (var (t, p) in blocks)
        {
            block++;
            var v = Enumerable.Range(0, 3).Select(d =>
            {
                var byYear = years.ToDictionary(y => y, y => Months(s, y, header(y), br, t, p?.Code, d));
                return span.Select(x => byYear[x.Y][x.M - 1]).ToArray();
            }).ToArray();
            int k = 0;
            foreach (var d in layers)
            {
                var m = v[d];
                var r = new Dictionary<string, object?>
                {
                    ["IDENT_ID"] = rows.Count + 1, ["SORT_ID"] = rows.Count + 1, ["MAIN_ID"] = block * 10 + 2 * k++, ["F_DONE"] = d, ["F_SEPARATOR"] = 0,
                    ["DATA_SOURCE_TYPE_ID"] = t.Id, ["DATA_SOURCE_TYPE_POS_ID"] = p?.DataSourceTypePosId, ["DATA_SOURCE_TYPE"] = t.ValType,
                    ["DATA_SOURCE_TYPE_NAME"] = p?.NameF ?? t.NameF, ["DATA_SOURCE_TYPE_NAME_DONE"] = Layers[d], ["DATA_SOURCE_TYPE_SIGN_F"] = t.ValType == "K" ? -1 : 1,
                    ["DATA_SOURCE_TYPE_NR"] = t.Nr, ["DATA_SOURCE_TYPE_POS_NR"] = p?.PosNr ?? (group ? 0 : null), ["DATA_SOURCE_TYPE_POS_CODE"] = p?.Code,
                    ["DATA_SOURCE_TYPE_POS_F_PROCENT"] = p?.FProcent, ["DATA_SOURCE_TYPE_POS_F_COMMA2"] = p?.FComma2, ["DATA_SOURCE_TYPE_F_KPI_SUM"] = t.FKpiSum,
                    ["DATA_SOURCE_TYPE_POS_F_KORP"] = p?.FKorp, ["PY"] = m.Sum(), ["PY12"] = m[..core].Sum(),
                    ["PY12N"] = core == 0 ? null : Math.Round(m[..core].Sum() / core, 2), ["PY4"] = Ratio(m.Sum(), v[0].Sum()) ?? 0m, ["PY12NP"] = Ratio(m[..core].Sum(), v[0][..core].Sum())
                };
                for (int i = 0; i < span.Count; i++)
                {
                    string n = group ? $"{span[i].Y - startYear + 1}_" : "", q = $"PQ{n}{(span[i].M + 2) / 3}";
                    r[$"PM{n}{span[i].M}"] = m[i];
                    r[q] = (decimal)(r.GetValueOrDefault(q) ?? 0m) + m[i];
                }
                rows.Add(r);
            }
        }
        return rows;
    }

    static List<DataCoreAccountPlanRecordGetDto> Postings(Store s, FilterDto f)
    {
        int.TryParse(f.Param1, out var y); int.TryParse(f.Param2, out var m); long.TryParse(f.Param3, out var b);
        long.TryParse(f.Param4, out var t); long.TryParse(f.Param5, out var p);
        var code = s.DataSourceTypePos.FirstOrDefault(x => x.DataSourceTypePosId == p)?.Code;
        return s.JpkRecords.Where(r => r.BranchId == b && r.R.DATE_YEAR == y && r.R.DATE_MONTH == m)
            .Where(r => s.JpkAccounts.Any(a => a.AccountPlanId == r.R.ACCOUNT_PLAN_ID && a.DataSourceTypeId == t && (p == 0 || a.PosCode == code)))
            .Select(r => r.R).OrderBy(r => r.ACCOUNT_PLAN_CODE_F).ThenBy(r => r.ORDER_NR).ToList();
    }

    // Title and description of a container or element (P1 DATA_SOURCE_TYPE or DATA_MONTH_TYPE, P2 its id, P3 the element id or "0").
    static SimpleResponse DataType(Store s, FilterDto f)
    {
        long.TryParse(f.Param2, out var t); long.TryParse(f.Param3, out var p);
        bool month = f.Param1 == "DATA_MONTH_TYPE";
        var c = month ? s.DataMonthTypes.Where(x => x.Id == t).Select(x => new { x.NameF, x.Code, x.ValType }).FirstOrDefault()
                      : s.DataSourceTypes.Where(x => x.Id == t).Select(x => new { x.NameF, x.Code, ValType = (string?)x.ValType }).FirstOrDefault();
        var els = month ? s.DataMonthTypePos.Where(x => x.DataMonthTypeId == t).Select(x => new { Id = x.DataMonthTypePosId, x.NameF, x.Code, x.DataSourceCategoryId, x.BranchId, x.DateYear })
                        : s.DataSourceTypePos.Where(x => x.DataSourceTypeId == t).Select(x => new { Id = x.DataSourceTypePosId ?? 0, x.NameF, x.Code, x.DataSourceCategoryId, x.BranchId, x.DateYear });
        if (c == null) return new SimpleResponse { ValueString1 = "", ValueString2 = "" };
        string kind = c.ValType switch { "P" => "przychody", "K" => "koszty", "M" => "marża", "W" => "wynik", "KPI" => "wskaźnik", _ => "pozycje dodatkowe" };
        if (els.FirstOrDefault(x => x.Id == p && p != 0) is { } e)
            return new SimpleResponse
            {
                ValueString1 = e.NameF,
                ValueString2 = $"{e.NameF} ({e.Code}): element kontenera {c.NameF}, kategoria {s.DataSourceCategories.FirstOrDefault(x => x.DataSourceCategoryId == e.DataSourceCategoryId)?.NameF}, " +
                               $"{s.Branches.FirstOrDefault(x => x.BranchId == e.BranchId)?.NameF}, rok {e.DateYear}."
            };
        var names = els.Select(x => x.NameF).Distinct().ToList();
        return new SimpleResponse
        {
            ValueString1 = c.NameF,
            ValueString2 = $"{c.NameF} ({c.Code}): kontener typu {kind}. " + (c.ValType is "M" or "W" ? "Wyliczany: przychody pomniejszone o koszty kontenerów powyżej." : "Elementy: " + string.Join(", ", names) + ".")
        };
    }
}
