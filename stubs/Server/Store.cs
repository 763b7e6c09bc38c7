// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using dto;

namespace Server;

public record UserRoleLink(long UsersId, long UsersRoleId);      // userroles.json
public record UserContextLink(long Id, long UsersId, string Context);     // usercontexts.json

// Everything the stand-in knows, in memory. Areas add their own collections in ConfigStore.cs, BudgetStore.cs, ReportStore.cs.
public partial class Store
{
    static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

    public readonly object Lock = new();
    public readonly string DataDir;

    public readonly List<UserDto> Users;
    public readonly List<UsersRoleDto> Roles;
    public readonly List<UserRoleLink> UserRoles;
    public readonly List<UserContextLink> UserContexts;
    public readonly List<UsersLogDto> UsersLogs;
    public readonly List<CompanyGroupDto> CompanyGroups;
    public readonly List<CompanyDto> Companies;
    public readonly List<BranchDto> Branches;
    public readonly List<DataYearDto> DataYears;
    public readonly List<DataSourceCategoryDto> DataSourceCategories;
    public readonly List<DataSourceTypeDto> DataSourceTypes;
    public readonly List<DataSourceTypePosDto> DataSourceTypePos;
    public readonly List<DataMonthTypeDto> DataMonthTypes;
    public readonly List<DataMonthTypePosDto> DataMonthTypePos;
    public readonly List<DataSourceTypePosTagsDto> DataSourceTypePosTags;
    public readonly List<DataMonthTypePosTagDto> DataMonthTypePosTags;
    public readonly List<EmailTypeDto> EmailTypes;

    public Store(string? dataDir = null)
    {
        DataDir = dataDir ?? Path.Combine(AppContext.BaseDirectory, "data");
        Users = Load<UserDto>("users");
        Roles = Load<UsersRoleDto>("roles");
        UserRoles = Load<UserRoleLink>("userroles");
        UserContexts = Load<UserContextLink>("usercontexts");
        UsersLogs = Load<UsersLogDto>("userslogs");
        CompanyGroups = Load<CompanyGroupDto>("companygroups");
        Companies = Load<CompanyDto>("companies");
        Branches = Load<BranchDto>("branches");
        DataYears = Load<DataYearDto>("datayears");
        DataSourceCategories = Load<DataSourceCategoryDto>("datasourcecategories");
        DataSourceTypes = Load<DataSourceTypeDto>("datasourcetypes");
        DataSourceTypePos = Load<DataSourceTypePosDto>("datasourcetypepos");
        DataMonthTypes = Load<DataMonthTypeDto>("datamonthtypes");
        DataMonthTypePos = Load<DataMonthTypePosDto>("datamonthtypepos");
        DataSourceTypePosTags = Load<DataSourceTypePosTagsDto>("datasourcetypepostags");
        DataMonthTypePosTags = Load<DataMonthTypePosTagDto>("datamonthtypepostags");
        EmailTypes = Load<EmailTypeDto>("emailtypes");
        LoadConfig();
        LoadBudget();
        LoadReport();
        LoadCompany();
    }

    partial void LoadConfig();
    partial void LoadBudget();
    partial void LoadReport();
    partial void LoadCompany();

    // Reads data/{name}.json (a JSON array, // comments allowed, names case-insensitive); a missing file gives an empty list.
    public List<T> Load<T>(string name)
    {
        var path = Path.Combine(DataDir, name.EndsWith(".json") ? name : name + ".json");
        if (!File.Exists(path)) return new List<T>();
        return JsonSerializer.Deserialize<List<T>>(File.ReadAllText(path), Json) ?? new List<T>();
    }

    public long NextId<T>(IEnumerable<T> items, Func<T, long> id) => items.Select(id).DefaultIfEmpty(0).Max() + 1;

    // Password = upper-case hex SHA-256 of UTF-8 (salt + password).
    public static string HashPassword(string password, string salt) =>
        Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + password)));
}
