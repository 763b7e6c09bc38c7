// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using dto;

namespace Server;

public record JpkAccount(long AccountPlanId, long CompanyId, string CodeF, string NameF, long? DataSourceTypeId, string? PosCode); // jpkaccounts.json
public record JpkEntries(long A, long B, int Y, string Nr, string Name, bool Wn, decimal[] M);  // jpkentries.json, one amount per month
public record JpkRecord(long BranchId, DataCoreAccountPlanRecordGetDto R);
public record ProjectionForecast(long H, long P, decimal[] M);                                   // projectionforecasts.json

// Budgets and their reports: projection headers, group headers, forecasts, JPK_KR accounts and postings.
public partial class Store
{
    public List<ProjectionHeaderDto> ProjectionHeaders = new();
    public List<ProjectionHeaderGroupDto> ProjectionHeaderGroups = new();
    public List<ProjectionForecast> ProjectionForecasts = new();
    public List<JpkAccount> JpkAccounts = new();
    public List<JpkRecord> JpkRecords = new();

    partial void LoadBudget()
    {
        ProjectionHeaders = Load<ProjectionHeaderDto>("projectionheaders");
        ProjectionHeaderGroups = Load<ProjectionHeaderGroupDto>("projectionheadergroups");
        ProjectionForecasts = Load<ProjectionForecast>("projectionforecasts");
        JpkAccounts = Load<JpkAccount>("jpkaccounts");
        // Each month's amount becomes one posting, numbered within its branch, year and month.
        foreach (var e in Load<JpkEntries>("jpkentries"))
        {
            var a = JpkAccounts.First(x => x.AccountPlanId == e.A);
            for (int m = 1; m <= 12; m++)
            {
                decimal v = e.M[m - 1];
                if (v == 0) continue;
                JpkRecords.Add(new JpkRecord(e.B, new DataCoreAccountPlanRecordGetDto
                {
                    DATA_CORE_ACCOUNT_PLAN_RECORDS_ID = JpkRecords.Count + 1, DATE_YEAR = e.Y, DATE_MONTH = m, ACCOUNT_PLAN_ID = a.AccountPlanId,
                    ORDER_NR = JpkRecords.Count(r => r.BranchId == e.B && r.R.DATE_YEAR == e.Y && r.R.DATE_MONTH == m) + 1,
                    CODE_F = $"{e.Nr}/{m:00}/{e.Y}/{e.B}", NAME_F = e.Name, VAL = v, SIGN_F = e.Wn ? 1 : -1, VAL_S = e.Wn ? v : -v,
                    VAL_WINNIEN = e.Wn ? v : 0, VAL_MA = e.Wn ? 0 : v, ACCOUNT_PLAN_CODE_F = a.CodeF, ACCOUNT_PLAN_NAME_F = a.NameF
                }));
            }
        }
    }
}
