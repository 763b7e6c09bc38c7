// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using dto;

namespace Server;

public record JournalRule(long HeaderId, long BranchId, long TypeId, long? PosId, int FDone, decimal Base, decimal Step, int Cycle);   // reportvalues.json
public record JournalValue(long HeaderId, long BranchId, long TypeId, long? PosId, int FDone, DateTime Date, decimal Value);
public record DataCoreRun(long DataCoreId, long DataMonthPlanHeaderId, string NameF, int DateYear, DateTime DateAdd, bool FActive); // reportjpkruns.json

// Journal plan headers with their daily values (FDone 1 actual, 2 plan) and the JPK_KR runs.
public partial class Store
{
    public List<DataMonthPlanHeaderDto> DataMonthPlanHeaders = new();
    public List<JournalValue> JournalValues = new();
    public List<DataCoreRun> DataCoreRuns = new();

    // Each rule gives a value for every day of its header's year.
    partial void LoadReport()
    {
        DataMonthPlanHeaders = Load<DataMonthPlanHeaderDto>("reportheaders");
        DataCoreRuns = Load<DataCoreRun>("reportjpkruns");
        foreach (var r in Load<JournalRule>("reportvalues"))
        {
            var year = DataMonthPlanHeaders.First(h => h.DataMonthPlanHeaderId == r.HeaderId).DateYear;
            for (var d = new DateTime(year, 1, 1); d.Year == year; d = d.AddDays(1))
                JournalValues.Add(new JournalValue(r.HeaderId, r.BranchId, r.TypeId, r.PosId, r.FDone, d, r.Base + r.Step * (d.DayOfYear % r.Cycle)));
        }
    }
}
