// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using System.Collections.Concurrent;
using System.Text.Json;
using dto;
using jalvibex.Shared.RequestResponse;

namespace Server;

public static class ConfigApi
{
    // Copy and delete by the Code the client sends (the row type's name); each area adds its codes.
    // An answer's Msg explains a refusal; a copy returns the new ids in ValueListLong.
    public static readonly ConcurrentDictionary<string, Func<Store, List<long>, BaseResponse>> Copy = new(), Delete = new();

    public static void Map(WebApplication app)
    {
        app.MapPost("api/config/copyinconfiguration", (CopyInConfiguration req, Store s) => Run(Copy, s, req.Code, req.Ids));
        app.MapPost("api/config/deleteinconfiguration", (DeleteInConfiguration req, Store s) => Run(Delete, s, req.Code, req.Ids));

        // The lists of the /config tree (its grids post a FilterDto without filters: every row).
        List(app, "companygrouplist", s => s.CompanyGroups);
        List(app, "datasourcecategorylist", s => s.DataSourceCategories);
        List(app, "datayearslist", s => s.DataYears.OrderBy(x => x.DateYear));
        List(app, "containerslist", s => s.DataMonthTypes.OrderBy(x => x.Nr));
        List(app, "containerelementtagslist", s => s.DataMonthTypePosTags);
        List(app, "budgetcontainerslist", s => s.DataSourceTypes.OrderBy(x => x.Nr));
        List(app, "budgetcontainerstagslist", s => s.DataSourceTypePosTags);
        List(app, "accounttypelist", s => s.AccountTypes);
        List(app, "emailtypelist", s => s.EmailTypes);
        List(app, "emailbodylist", s => s.EmailBodies);
        List(app, "emailsloganlist", s => s.EmailSlogans.OrderBy(x => x.DayF));
        List(app, "gatelist", s => s.Gates);
        List(app, "gatetasklist", s => s.GateTasks);
        List(app, "userrolelist", s => s.Roles);
        // Users as AppConfigDto: I1 id, V1 login, V2 name, V3 initials, V4 their contexts.
        List(app, "userslist", s => s.Users.Select(u => new AppConfigDto { I1 = u.UsersId, V1 = u.Login, V2 = u.NameF, V3 = u.NameS,
            V4 = string.Join(", ", s.UserContexts.Where(c => c.UsersId == u.UsersId).Select(c => c.Context)) }));

        // The records with an editor.
        Edit(app, "companygroup", s => s.CompanyGroups, x => x.CompanyGroupId, (x, id) => x.CompanyGroupId = id);
        Edit(app, "datasourcecategory", s => s.DataSourceCategories, x => x.DataSourceCategoryId, (x, id) => x.DataSourceCategoryId = id);
        Edit(app, "datayears", s => s.DataYears, x => x.DataYearsId, (x, id) => x.DataYearsId = id);
        Edit(app, "emailtype", s => s.EmailTypes, x => x.EmailTypeId, (x, id) => x.EmailTypeId = id);
        Edit(app, "emailbody", s => s.EmailBodies, x => x.EmailSchemaBodyId, (x, id) => x.EmailSchemaBodyId = id);
        Edit(app, "emailslogan", s => s.EmailSlogans, x => x.EmailSloganId, (x, id) => x.EmailSloganId = id);

        // Copy and delete of the /config tree's rows (the users' rows are AppConfigDto); a record still in use is not deleted.
        Rows("CompanyGroupDto", s => s.CompanyGroups, x => x.CompanyGroupId, (x, id) => x.CompanyGroupId = id,
            (s, id) => s.Companies.Any(c => c.CompanyGroupId == id) ? "Grupa kapitałowa ma spółki" : null);
        Rows("DataSourceCategoryDto", s => s.DataSourceCategories, x => x.DataSourceCategoryId, (x, id) => x.DataSourceCategoryId = id,
            (s, id) => s.DataSourceTypePos.Any(p => p.DataSourceCategoryId == id) || s.DataMonthTypePos.Any(p => p.DataSourceCategoryId == id) ? "Kategoria jest używana przez elementy" : null);
        Rows("DataYearDto", s => s.DataYears, x => x.DataYearsId, (x, id) => x.DataYearsId = id);
        Rows("DataMonthTypeDto", s => s.DataMonthTypes, x => x.Id, (x, id) => x.Id = id,
            (s, id) => s.DataMonthTypePos.Any(p => p.DataMonthTypeId == id) ? "Kontener ma elementy" : null);
        Rows("DataMonthTypePosTagDto", s => s.DataMonthTypePosTags, x => x.DataMonthTypePosTagId ?? 0, (x, id) => x.DataMonthTypePosTagId = id);
        Rows("DataSourceTypeDto", s => s.DataSourceTypes, x => x.Id, (x, id) => x.Id = id,
            (s, id) => s.DataSourceTypePos.Any(p => p.DataSourceTypeId == id) ? "Kontener ma elementy" : null);
        Rows("DataSourceTypePosTagsDto", s => s.DataSourceTypePosTags, x => x.DataSourceTypePosTagId ?? 0, (x, id) => x.DataSourceTypePosTagId = id);
        Rows("AccountTypeDto", s => s.AccountTypes, x => x.AccountPlanTypeId, (x, id) => x.AccountPlanTypeId = id);
        Rows("EmailTypeDto", s => s.EmailTypes, x => x.EmailTypeId, (x, id) => x.EmailTypeId = id,
            (s, id) => s.EmailBodies.Any(b => b.EmailTypeId == id) ? "Typ ma treści wiadomości" : null);
        Rows("EmailBodyDto", s => s.EmailBodies, x => x.EmailSchemaBodyId, (x, id) => x.EmailSchemaBodyId = id);
        Rows("EmailSloganDto", s => s.EmailSlogans, x => x.EmailSloganId, (x, id) => x.EmailSloganId = id);
        Rows("GateDto", s => s.Gates, x => x.GateId, (x, id) => x.GateId = id);
        Rows("GateTaskDto", s => s.GateTasks, x => x.GateTaskId, (x, id) => x.GateTaskId = id);
        // A user's roles and contexts go with the user; a role's links with the role.
        Rows("AppConfigDto", s => s.Users, x => x.UsersId, (x, id) => x.UsersId = id, null, (s, id, copy) =>
        {
            if (copy == null) { s.UserRoles.RemoveAll(l => l.UsersId == id); s.UserContexts.RemoveAll(l => l.UsersId == id); return; }
            s.UserRoles.AddRange(s.UserRoles.Where(l => l.UsersId == id).Select(l => l with { UsersId = copy.Value }).ToList());
            foreach (var l in s.UserContexts.Where(l => l.UsersId == id).ToList()) // the own context takes the new user's id
                s.UserContexts.Add(l with { Id = l.Id == id ? copy.Value : s.NextId(s.UserContexts, c => c.Id), UsersId = copy.Value });
        });
        Rows("UsersRoleDto", s => s.Roles, x => x.UsersRoleId, (x, id) => x.UsersRoleId = id, null,
            (s, id, copy) => { if (copy == null) s.UserRoles.RemoveAll(l => l.UsersRoleId == id); });
    }

    static void List<T>(WebApplication app, string name, Func<Store, IEnumerable<T>> rows) =>
        app.MapPost($"api/config/{name}", (Store s) => { lock (s.Lock) return rows(s).ToList(); });

    // GET returns the record; POST saves it: an empty id segment inserts with a new id, an id updates; ValueLong = the id.
    static void Edit<T>(WebApplication app, string name, Func<Store, List<T>> list, Func<T, long> key, Action<T, long> setKey)
    {
        app.MapGet($"api/config/{name}/{{id:long}}", (long id, Store s) =>
        {
            lock (s.Lock) return Found(list(s).FirstOrDefault(x => key(x) == id));
        });
        app.MapPost($"api/config/{name}/{{id:long?}}", (long? id, T model, Store s) =>
        {
            lock (s.Lock) return Save(s, list(s), id, model, key, setKey);
        });
    }

    // Registers the copy (new ids in ValueListLong) and delete of a row type; inUse tells why a record may not be deleted,
    // links copies (new id) or deletes (null) what hangs on the record.
    static void Rows<T>(string code, Func<Store, List<T>> list, Func<T, long> key, Action<T, long> setKey,
        Func<Store, long, string?>? inUse = null, Action<Store, long, long?>? links = null)
    {
        Copy[code] = (s, ids) =>
        {
            var l = list(s);
            var res = new BaseResponse { ValueListLong = new List<long>() };
            foreach (var x in ids.Select(id => l.FirstOrDefault(x => key(x) == id)).ToList())
            {
                if (x == null) { res.Msg = "Nie znaleziono pozycji"; continue; }
                var copy = Clone(x);
                setKey(copy, s.NextId(l, key));
                l.Add(copy);
                links?.Invoke(s, key(x), key(copy));
                res.ValueListLong.Add(key(copy));
            }
            return res;
        };
        Delete[code] = (s, ids) =>
        {
            var res = new BaseResponse();
            foreach (var id in ids)
            {
                var why = inUse?.Invoke(s, id) ?? (list(s).RemoveAll(x => key(x) == id) == 0 ? "Nie znaleziono pozycji" : null);
                if (why != null) res.Msg = why; else links?.Invoke(s, id, null);
            }
            return res;
        };
    }

    internal static T Clone<T>(T x) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(x))!;
    internal static IResult Found<T>(T? x) => x == null ? Results.NotFound() : Results.Ok(x);

    // Inserts (no id: a new id) or replaces the record with that id; answers its id in ValueLong.
    internal static IResult Save<T>(Store s, List<T> list, long? id, T m, Func<T, long> key, Action<T, long> setKey)
    {
        if (id == null) { setKey(m, s.NextId(list, key)); list.Add(m); }
        else
        {
            var i = list.FindIndex(x => key(x) == id);
            if (i < 0) return Refused("Nie znaleziono pozycji");
            setKey(m, id.Value); list[i] = m;
        }
        return Results.Ok(new BaseResponse { ValueLong = key(m) });
    }

    // A refused save: 200 with Success false and the reason, which the client's save shows.
    internal static IResult Refused(string why) => Results.Ok(new BaseResponse { Success = false, Msg = why });

    static BaseResponse Run(ConcurrentDictionary<string, Func<Store, List<long>, BaseResponse>> table, Store s, string? code, List<long>? ids)
    {
        if (ids == null || ids.Count == 0) return new BaseResponse { Msg = "Nie wskazano pozycji" };
        if (!table.TryGetValue(code ?? "", out var run)) return new BaseResponse { Msg = $"Nieobsługiwany rodzaj danych: {code}" };
        lock (s.Lock) return run(s, ids);
    }
}
