// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using dto;
using jalvibex.Shared.RequestResponse;

namespace Server;

// Monthly journal reports (api/report/*) and the main lists of the journal plan headers and the JPK_KR runs.
public static class ReportApi
{
    public static void Map(WebApplication app)
    {
        BudgetApi.MainLists["DATA_MONTH_SHOW"] = (s, f) => s.DataMonthPlanHeaders
            .Where(h => (f.Param2 != "True" || h.FActive) && (string.IsNullOrEmpty(f.Param3) || h.DateYear.ToString() == f.Param3))
            .OrderByDescending(h => h.DateYear).ThenBy(h => h.DateYearVer)
            .Select(h => new MainListGetDto { MAIN_ID = h.DataMonthPlanHeaderId, DATE_YEAR = h.DateYear, DATE_YEAR_VER = h.DateYearVer, NAME_F = h.NameF, F_ACTIVE = h.FActive, DATE_ADD = h.DateAdd });
        BudgetApi.MainLists["DATA_CORE"] = (s, f) => s.DataCoreRuns.OrderByDescending(r => r.DateYear)
            .Select(r => new MainListGetDto { MAIN_ID = r.DataCoreId, DATE_YEAR = r.DateYear, NAME_F = r.NameF, F_ACTIVE = r.FActive, DATE_ADD = r.DateAdd });

        app.MapGet("api/report/getdatamonthplanheader/{id:long}", (long id, Store s) =>
        {
            lock (s.Lock) return Header(s, id) is { } hv ? Results.Ok(hv.Header) : Results.NotFound();
        });
        app.MapGet("api/report/getdatamonthtype", (Store s) =>
        {
            lock (s.Lock) return s.DataMonthTypes.OrderBy(t => t.Nr).ToList();
        });
        app.MapGet("api/report/GetDataMonthTypeName/{id:long}", (long id, Store s) =>
        {
            lock (s.Lock) return new SimpleResponse { ValueString = s.DataMonthTypes.FirstOrDefault(t => t.Id == id)?.NameF ?? "" };
        });
        app.MapPost("api/report/reportlist", (FilterDto f, Store s) =>
        {
            lock (s.Lock) return ReportList(s, f);
        });
    }

    // A journal plan header, or a JPK_KR run shown as one (its id, name and year) over its plan header's values.
    static (DataMonthPlanHeaderDto Header, long ValuesId)? Header(Store s, long id)
    {
        var h = s.DataMonthPlanHeaders.FirstOrDefault(x => x.DataMonthPlanHeaderId == id);
        if (h != null) return (h, id);
        var r = s.DataCoreRuns.FirstOrDefault(x => x.DataCoreId == id);
        h = s.DataMonthPlanHeaders.FirstOrDefault(x => x.DataMonthPlanHeaderId == r?.DataMonthPlanHeaderId);
        if (r == null || h == null) return null;
        return (new DataMonthPlanHeaderDto { DataMonthPlanHeaderId = r.DataCoreId, Code = h.Code, NameF = r.NameF, DateYear = r.DateYear, DateYearVer = h.DateYearVer,
            DateAdd = r.DateAdd, AddUsersId = h.AddUsersId, Descript = h.Descript, FActive = r.FActive }, h.DataMonthPlanHeaderId);
    }

    // Param1 level g_{id}[_c_{company}[_b_{branch}]], Param2 "True" = containers only, Param3 container id or "0",
    // Param4 month "RM{n}", Param5 view: rw1 the whole month, rw2 the current week when the month is the current one.
    // A pair of rows (actual, then plan) per container and, when grouped, per element (same code over the branches).
    static List<DataMonthShowGetDto> ReportList(Store s, FilterDto f)
    {
        var rows = new List<DataMonthShowGetDto>();
        var code = (f.Param1 ?? "").ToLowerInvariant().Split('_');
        if (code.Length < 2 || code[0] != "g" || !long.TryParse(code[1], out var id) || Header(s, id) is not { } hv) return rows;
        var (h, valuesId) = hv;
        long? company = code.Length > 3 && code[2] == "c" ? long.Parse(code[3]) : null;
        long? branch = code.Length > 5 && code[4] == "b" ? long.Parse(code[5]) : null;
        var branches = s.Branches.Where(b => (company == null || b.CompanyId == company) && (branch == null || b.BranchId == branch)).Select(b => b.BranchId).ToHashSet();
        int month = int.Parse((f.Param4 ?? "RM1")[2..]);
        long.TryParse(f.Param3, out var type);

        var days = Enumerable.Range(1, DateTime.DaysInMonth(h.DateYear, month)).ToList();
        var today = DateTime.Today;
        if (f.Param5 == "rw2" && month == today.Month)
        {
            var monday = today.AddDays(-(((int)today.DayOfWeek + 6) % 7));
            days = days.Intersect(Enumerable.Range(0, 7).Select(i => monday.AddDays(i)).Where(d => d.Month == month).Select(d => d.Day)).ToList();
        }
        var vals = s.JournalValues.Where(v => v.HeaderId == valuesId && branches.Contains(v.BranchId) && v.Date.Month == month && days.Contains(v.Date.Day)).ToList();

        foreach (var t in s.DataMonthTypes.Where(t => type == 0 || t.Id == type).OrderBy(t => t.Nr))
        {
            Pair(rows, t, null, vals.Where(v => v.TypeId == t.Id), days, company, h.DateYear, month);
            if (f.Param2 != "False") continue;
            foreach (var g in s.DataMonthTypePos.Where(p => p.DataMonthTypeId == t.Id && p.DateYear == h.DateYear && branches.Contains(p.BranchId ?? 0))
                         .GroupBy(p => p.Code).OrderBy(g => g.Min(p => p.PosNr)))
            {
                var ids = g.Select(p => (long?)p.DataMonthTypePosId).ToHashSet();
                Pair(rows, t, g.First(), vals.Where(v => ids.Contains(v.PosId)), days, company, h.DateYear, month);
            }
        }
        return rows;
    }

    // PD{day} and their sum PM per layer; on the actual row PM4 = actual / plan, PMRP = actual less plan up to today,
    // PME = the month's estimate: actual up to today plus plan for the days after it.
    static void Pair(List<DataMonthShowGetDto> rows, DataMonthTypeDto t, DataMonthTypePosDto? p, IEnumerable<JournalValue> vals, List<int> days, long? company, int year, int month)
    {
        var sums = vals.GroupBy(v => (v.FDone, v.Date.Day)).ToDictionary(g => g.Key, g => g.Sum(v => v.Value));
        decimal Sum(int fDone, Func<int, bool> day) => days.Where(day).Sum(d => sums.GetValueOrDefault((fDone, d)));
        bool Past(int d) => new DateTime(year, month, d) <= DateTime.Today;
        var pair = new[] { 1, 2 }.Select(fDone =>
        {
            var r = new DataMonthShowGetDto
            {
                IDENT_ID = rows.Count + fDone, SORT_ID = rows.Count + fDone, MAIN_ID = rows.Count / 2 + 1, F_DONE = fDone, F_SEPARATOR = 0,
                DATA_MONTH_TYPE_ID = t.Id, DATA_MONTH_TYPE_POS_ID = p?.DataMonthTypePosId, DATA_MONTH_TYPE = t.ValType ?? "", DATA_MONTH_TYPE_NAME = p?.NameF ?? t.NameF,
                DATA_MONTH_TYPE_NAME_DONE = fDone == 1 ? "Wykonanie" : "Plan", DATA_MONTH_TYPE_NR = t.Nr, DATA_MONTH_TYPE_POS_NR = p?.PosNr,
                DATA_MONTH_TYPE_POS_CODE = p?.Code ?? "", COMPANY_ID = company, PM = Sum(fDone, _ => true)
            };
            foreach (var d in days) typeof(DataMonthShowGetDto).GetProperty("PD" + d)!.SetValue(r, sums.GetValueOrDefault((fDone, d)));
            return r;
        }).ToArray();
        pair[0].PM4 = pair[1].PM == 0 ? 0 : Math.Round(pair[0].PM!.Value / pair[1].PM!.Value, 4);
        pair[0].PMRP = Sum(1, Past) - Sum(2, Past);
        pair[0].PME = Sum(1, Past) + Sum(2, d => !Past(d));
        rows.AddRange(pair);
    }
}
