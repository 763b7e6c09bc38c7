using dto;
using MudBlazor;
using System.Net.Http.Json;

namespace jalvibex.Client
{
    /// <summary>
    /// Application state contract. Every server call takes the caller's HttpClient rather than one
    /// held by the service.
    /// </summary>
    public interface IAppDataService
    {
        public long UserId { get; set; }
        public long UserContextId { get; set; }
        public string UserContextName { get; set; }
        public string ContextUri { get; set; }
        public string UriBeforeLogging { get; set; }
        public string AppBarText { get; set; }
        /// <summary>
        /// Subscribers receive the new app bar text as a string argument.
        /// </summary>
        event Action<string> OnSetAppBarText;
        Task SetAppBarText(string pText);
        Task GetUserContexts(HttpClient pHttpClient);
        Task<List<UserContextGetDto>> GetUserContextList(HttpClient pHttpClient);
        Task<List<DictionaryDto>> GetDictionary(HttpClient pHttpClient, string pCode);
        /// <summary>
        /// This overload narrows the dictionary lookup by code with an additional filter.
        /// </summary>
        Task<List<DictionaryDto>> GetDictionary(HttpClient pHttpClient, string pCode, FilterDto pFilter);
        Task SetBreadcrumb(string pText, string pCode1, string pValue1);
        /// <summary>
        /// Holds MudBlazor breadcrumb items, settable as a whole list.
        /// </summary>
        List<BreadcrumbItem> Breadcrumb { get; set; }
    }
}
