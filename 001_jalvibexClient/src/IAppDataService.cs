/*
 * Contract for shared client state and server lookups, implemented by AppDataService. The header
 * handler depends on it to read UserContextId. Both GetDictionary overloads return a list, and the
 * shorter form posts a default filter.
 */
using jalvibex.Client.FrameWork.Component;
using dto;
using MudBlazor;
using System.Collections.Generic;

namespace jalvibex.Client;

public interface IAppDataService
{
    public long UserId { get; set; }
    public long UserContextId { get; set; }
    public string UserContextName { get; set; }
    public string ContextUri { get; set; }
    public string UriBeforeLogging { get; set; }
    public string AppBarText { get; set; }
    public event Action<String> OnSetAppBarText;
    /// <summary>
    /// Raises OnSetAppBarText so subscribers receive the new text.
    /// </summary>
    Task SetAppBarText(string pText);
    public Task GetUserContexts(HttpClient pHttpClient);
    public Task<List<UserContextGetDto>> GetUserContextList(HttpClient pHttpClient);
    public Task<List<DictionaryDto>> GetDictionary(HttpClient pHttpClient, string pCode);
    public List<BreadcrumbItem> Breadcrumb { get; set; }
    public Task SetBreadcrumb(string pText, string pCode1, string pValue1);
    public Task<List<DictionaryDto>> GetDictionary(HttpClient pHttpClient, string pCode, FilterDto pFilter);
}
