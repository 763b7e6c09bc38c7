/*
 * Holds client-wide session state, such as the user and context ids, the app bar text and the
 * breadcrumb, and wraps server calls for user contexts and dictionaries. The context list is
 * cached in a private field and loaded on first demand. Dictionary lookups are never cached.
 * Failed calls are swallowed, so callers get the previous list or an empty one. App bar text
 * reaches listeners only through the OnSetAppBarText event.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;
using dto;
using System.Net.Http.Json;
using jalvibex.Client.FrameWork.Component;
using MudBlazor;

namespace jalvibex.Client;

public class AppDataService : IAppDataService
{
    public long UserId { get; set; }
    public long UserContextId { get; set; }
    public string UserContextName { get; set; }
    public string ContextUri { get; set; }
    public string UriBeforeLogging { get; set; }
    public string AppBarText { get; set; }
    public event Action<string> OnSetAppBarText;
    public List<BreadcrumbItem> Breadcrumb { get; set; }
    /// <summary>
    /// Cache behind GetUserContextList; while it is empty, the next request triggers a fetch.
    /// </summary>
    private List<UserContextGetDto> mUserContextList = new List<UserContextGetDto>();

    public AppDataService()
    {
        UserContextName = "";
        ContextUri = "";
        UriBeforeLogging = "";
        AppBarText = "";
        Breadcrumb = new List<BreadcrumbItem>();
    }

    /// <summary>
    /// Only raises the event; the AppBarText property is left unchanged.
    /// </summary>
    public async Task SetAppBarText(String pText)
    {
        OnSetAppBarText?.Invoke(pText);
    }


    public async Task GetUserContexts(HttpClient pHttpClient)
    {
        try
        {
            var myRes = await pHttpClient.GetFromJsonAsync<List<UserContextGetDto>>("api/user/GetUserContexts");
            if (myRes != null)
            {
                // A null result or a thrown exception keeps the earlier list.
                mUserContextList = myRes;
            }
        }
        catch (Exception)
        {
        }
    }

    public async Task<List<UserContextGetDto>> GetUserContextList(HttpClient pHttpClient)
    {
        // An empty server reply leaves the list empty, so every later call fetches again.
        if (mUserContextList.Count == 0)
        {
            await GetUserContexts(pHttpClient);
        }
        return mUserContextList;
    }

    public async Task<List<DictionaryDto>> GetDictionary(HttpClient pHttpClient, String pCode)
    {
        FilterDto myFilter = new FilterDto();
        return await GetDictionary(pHttpClient, pCode, myFilter);
    }

    public async Task<List<DictionaryDto>> GetDictionary(HttpClient pHttpClient, String pCode, FilterDto pFilter)
    {
        try
        {
            var myRes = await pHttpClient.PostAsJsonAsync<FilterDto>("/api/dictionary/code/" + pCode, pFilter);
            // Any status other than 200, including other success codes, falls through to the empty
            // list below.
            if (myRes.StatusCode == HttpStatusCode.OK)
            {               
                var myDic = await myRes.Content.ReadFromJsonAsync<List<DictionaryDto>>();
                return myDic;
            }
        }
        catch (Exception)
        {
        }
        return new List<DictionaryDto>();
    }


    public async Task SetBreadcrumb(string pText, string pCode1, string pValue1)
    {
        List<BreadcrumbItem> myBreadcrumb = new List<BreadcrumbItem>
        {
            new BreadcrumbItem("Start", href: "#", disabled: false)
        };
        // Ordinal, case-sensitive check; e.g. SetBreadcrumb("Users", "CONFIG", "5") yields Start,
        // then a link to config/5, then a disabled Users item.
        if (pCode1 == "CONFIG")
        {
            myBreadcrumb.Add(new BreadcrumbItem("Konfiguracja", href: $"config/{pValue1}", disabled: false));
        }
        myBreadcrumb.Add(new BreadcrumbItem(pText, href: null, disabled: true));
        // Replaces the list instead of editing it, so earlier references keep the old trail.
        Breadcrumb = myBreadcrumb;
    }
}
