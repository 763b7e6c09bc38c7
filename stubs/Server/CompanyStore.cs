// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using dto;

namespace Server;

public record AccountPlanMap(long AccountPlanId, long DataSourceTypeId, long? DataSourceTypePosId); // accountplanmaps.json

// Company configuration: charts of accounts, their mapping to containers and postings, tag links of the elements.
public partial class Store
{
    public List<AccountPlanDto> AccountPlans = new();
    public List<AccountPlanMap> AccountPlanMaps = new();
    public List<DataCoreAccountPlanRecordGetDto> AccountPlanRecords = new();
    public List<DataSourceTypePosTagConDto> DataSourceTypePosTagCons = new();
    public List<DataMonthTypePosTagConDto> DataMonthTypePosTagCons = new();

    partial void LoadCompany()
    {
        AccountPlans = Load<AccountPlanDto>("accountplans");
        AccountPlanMaps = Load<AccountPlanMap>("accountplanmaps");
        AccountPlanRecords = Load<DataCoreAccountPlanRecordGetDto>("accountplanrecords");
        DataSourceTypePosTagCons = Load<DataSourceTypePosTagConDto>("datasourcetypepostagcons");
        DataMonthTypePosTagCons = Load<DataMonthTypePosTagConDto>("datamonthtypepostagcons");
    }
}
