// Stand-in for the application's absent server: a plain in-memory server for the client (the sign-in service is a plain stand-in).
using dto;

namespace Server;

// The configuration's own records (the /config tree); the shared master data is in Store.cs.
public partial class Store
{
    public List<AccountTypeDto> AccountTypes = null!;
    public List<EmailBodyDto> EmailBodies = null!;
    public List<EmailSloganDto> EmailSlogans = null!;
    public List<GateDto> Gates = null!;
    public List<GateTaskDto> GateTasks = null!;

    partial void LoadConfig()
    {
        AccountTypes = Load<AccountTypeDto>("accounttypes");
        EmailBodies = Load<EmailBodyDto>("emailbodies");
        EmailSlogans = Load<EmailSloganDto>("emailslogans");
        Gates = Load<GateDto>("gates");
        GateTasks = Load<GateTaskDto>("gatetasks");
    }
}
