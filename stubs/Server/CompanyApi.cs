// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
namespace Server;

public static class CompanyApi
{
    public static void Map(WebApplication app) { }
}
