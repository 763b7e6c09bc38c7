// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using jalvibex.Shared.RequestResponse;

namespace Server;

public static class ConfigApi
{
    // Copy and delete by the Code the client sends (the row type's name); each area adds its codes.
    // An answer's Msg explains a refusal; a copy returns the new ids in ValueListLong.
    public static readonly Dictionary<string, Func<Store, List<long>, BaseResponse>> Copy = new(), Delete = new();

    public static void Map(WebApplication app)
    {
        app.MapPost("api/config/copyinconfiguration", (CopyInConfiguration req, Store s) => Run(Copy, s, req.Code, req.Ids));
        app.MapPost("api/config/deleteinconfiguration", (DeleteInConfiguration req, Store s) => Run(Delete, s, req.Code, req.Ids));
    }

    static BaseResponse Run(Dictionary<string, Func<Store, List<long>, BaseResponse>> table, Store s, string? code, List<long>? ids)
    {
        if (ids == null || ids.Count == 0) return new BaseResponse { Msg = "Nie wskazano pozycji" };
        if (!table.TryGetValue(code ?? "", out var run)) return new BaseResponse { Msg = $"Nieobsługiwany rodzaj danych: {code}" };
        lock (s.Lock) return run(s, ids);
    }
}
