// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using System.Security.Cryptography;
using dto;
using jalvibex.Shared;
using jalvibex.Shared.RequestResponse;

namespace Server;

// Sign-in, user contexts, user log, password recovery, dictionaries and the no-op ping.
public static class UserApi
{
    const string BadLogin = "Nieprawidłowy login lub hasło";
    const string Inactive = "Konto jest nieaktywne";

    static string NewToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(32));

    public static void Map(WebApplication app)
    {
        app.MapPost("api/user/login", (LoginRequest req, Store s) =>
        {
            lock (s.Lock)
            {
                var u = s.Users.FirstOrDefault(x => string.Equals(x.Email, req.Email?.Trim(), StringComparison.OrdinalIgnoreCase));
                if (u == null || !string.Equals(u.Password, Store.HashPassword(req.Password ?? "", u.PasswordSalt ?? ""), StringComparison.OrdinalIgnoreCase))
                    return Results.Json(new LoginResponse { Error = BadLogin, Msg = BadLogin }, statusCode: 401);
                if (u.FActive != 1)
                    return Results.Json(new LoginResponse { Error = Inactive, Msg = Inactive }, statusCode: 401);
                var res = new LoginResponse
                {
                    AccessToken = NewToken(),
                    AccessExpires = DateTime.UtcNow.AddHours(8),
                    Version = "1.0",
                    UserInfo = new UserResponse { Id = u.UsersId, NameF = u.NameF, NameS = u.NameS, Login = u.Login, FActive = u.FActive, Email = u.Email, Context = u.Context }
                };
                foreach (var r in s.UserRoles.Where(x => x.UsersId == u.UsersId).Join(s.Roles, l => l.UsersRoleId, r => r.UsersRoleId, (l, r) => r))
                    res.UserRoles.Add(new RoleRes { NameF = r.NameF, Code = r.Code });
                foreach (var c in s.UserContexts.Where(x => x.UsersId == u.UsersId))
                    res.UserContexts.Add(new UserContext { UserId = (int)c.Id, AccessToken = NewToken(), Context = c.Context });
                return Results.Ok(res);
            }
        });

        app.MapGet("api/user/GetUserContexts", (HttpRequest http, Store s) =>
        {
            // Any of a user's context ids stands for that user.
            long.TryParse(http.Headers["Usercontext"].ToString(), out var contextId);
            lock (s.Lock)
                return s.UserContexts.Where(x => x.UsersId == s.UserContexts.FirstOrDefault(c => c.Id == contextId)?.UsersId)
                    .Select(x => new UserContextGetDto { USERS_ID = x.Id, CONTEXT = x.Context }).ToList();
        });

        app.MapPost("api/user/userlog", (UsersLogDto log, Store s) =>
        {
            lock (s.Lock)
            {
                log.SysDate = DateTime.Now;
                log.UsersLogId = s.NextId(s.UsersLogs, x => x.UsersLogId);
                var u = s.Users.FirstOrDefault(x => log.Login != null &&
                    (string.Equals(x.Login, log.Login, StringComparison.OrdinalIgnoreCase) || string.Equals(x.Email, log.Login, StringComparison.OrdinalIgnoreCase)));
                if (u != null) log.UsersId = u.UsersId;
                s.UsersLogs.Add(log);
                return new BaseResponse { ValueLong = log.UsersLogId };
            }
        });

        app.MapPost("api/user/recoverpassword", (ConfigRecoverPasswordEmail req, Store s, ILoggerFactory lf) =>
        {
            UserDto? u;
            lock (s.Lock)
                u = s.Users.FirstOrDefault(x => string.Equals(x.Email, req.Email?.Trim(), StringComparison.OrdinalIgnoreCase));
            if (u == null)
                return Results.Json(new BaseResponse { Error = "Nie znaleziono użytkownika o podanym adresie email" }, statusCode: 404);
            lf.CreateLogger("Server.UserApi").LogInformation("Klucz odzyskiwania hasła dla {Email}: {Key} (e-mail nie jest wysyłany)", u.Email, NewToken());
            return Results.Ok(new BaseResponse());
        });

        app.MapMethods("api/user/list", new[] { "GET", "POST" }, (Store s) =>
        {
            lock (s.Lock)
                return s.Users.Select(u => new UserDto { UsersId = u.UsersId, NameF = u.NameF, NameS = u.NameS, Login = u.Login, Context = u.Context, Photo = u.Photo, FActive = u.FActive, Email = u.Email }).ToList();
        });

        app.MapGet("api/core/donothing", () => new BaseResponse());

        // Body (an empty FilterDto) is not read.
        app.MapPost("/api/dictionary/code/{code}", (string code, Store s) =>
        {
            lock (s.Lock) return Dictionary(s, code);
        });
    }

    static List<DictionaryDto> D<T>(IEnumerable<T> items, Func<T, long?> key, Func<T, string?> value) =>
        items.Select(x => new DictionaryDto { Key = key(x), Value = value(x) }).ToList();

    static List<DictionaryDto> Dictionary(Store s, string code) => code.ToLowerInvariant() switch
    {
        "companygroup" => D(s.CompanyGroups, x => x.CompanyGroupId, x => x.NameF),
        "companies" => D(s.Companies, x => x.CompanyId, x => x.NameF),
        "branch" => D(s.Branches, x => x.BranchId, x => x.NameF),
        "datayears" => D(s.DataYears.OrderBy(x => x.DateYear), x => x.DateYear, x => x.DateYear.ToString()),
        "datasourcetype" => D(s.DataSourceTypes.OrderBy(x => x.Nr), x => x.Id, x => x.NameF),
        "datamonthtype" => D(s.DataMonthTypes.OrderBy(x => x.Nr), x => x.Id, x => x.NameF),
        "datasourcecategory" => D(s.DataSourceCategories, x => x.DataSourceCategoryId, x => x.NameF),
        "datasourcetypepos" => D(s.DataSourceTypePos, x => x.DataSourceTypePosId, x => x.NameF),
        "emailtype" => D(s.EmailTypes, x => x.EmailTypeId, x => x.NameF),
        "monthtags" => D(s.DataMonthTypePosTags, x => x.DataMonthTypePosTagId, x => x.NameF),
        "tags" => D(s.DataSourceTypePosTags, x => x.DataSourceTypePosTagId, x => x.NameF),
        _ => new List<DictionaryDto>()
    };
}
