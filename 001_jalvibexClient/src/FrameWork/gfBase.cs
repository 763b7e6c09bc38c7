/*
 * Shared service, built from a local-storage service and an HttpClient, that wraps browser local
 * storage for string values. It caches the stored "loginResponse" session and posts user log
 * entries to "api/user/userlog". The entries are filled from that cached session, so LSGetSession
 * must have loaded it first; otherwise the property access throws inside the try and nothing is
 * posted. It also holds isDarkMode, which frmBase.CellStyleFunc reads.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Utilities;
using System.Net.Http.Json;
using System.Text.Json;
using jalvibex.Shared.RequestResponse;
using jalvibex.Client.FrameWork;

namespace jalvibex.Client.FrameWork
{
  public class gfBase
  {
    private MudThemeProvider _mudThemeProvider = default!;
    private ILocalStorageService _localStorageService = default!;

    private LoginResponse _loginResponse = default!;
    private HttpClient _httpClient = default!;

    public string _myGlobalString = default!;
    public object _myGlobalObject = default!;

    public bool isDarkMode { get; set; } = false;

    public gfBase(ILocalStorageService localStorageService, HttpClient pHttpClient)
    {
      this._localStorageService = localStorageService;
      this._httpClient = pHttpClient;
    }

    /// <summary>
    /// A missing key returns pDefault without reading storage.
    /// </summary>
    public async Task<string> LSGet(string pKey, string pDefault = "")
    {
      string myValue = pDefault;
      if (await _localStorageService.ContainKeyAsync(pKey))
      {
        myValue = await _localStorageService.GetItemAsync<string>(pKey);
      }
      return myValue;
    }

    //jeżeli !pRefresh to nie ma odpytania do wyszukiwarki
    //jeżeli  pRefresh to plus odpytanie do wyszukiwarki
    public async Task<LoginResponse> LSGetSession(bool pRefresh)
    {
      // The first call, and any call with pRefresh true, reads from storage; later calls return
      // the cached object. If nothing is stored, the cache stays null, so the next call reads
      // again.
      if (_loginResponse == null || pRefresh == true)
      {
        _loginResponse = await _localStorageService.GetItemAsync<LoginResponse>("loginResponse");
      }
      return _loginResponse;
    }

    public async Task LSSet(string pKey, string pData)
    {
      await _localStorageService.SetItemAsStringAsync(pKey, pData);
    }

    /// <summary>
    /// Removing a missing key does nothing.
    /// </summary>
    public async Task LSRemove(string pKey)
    {
      if (await _localStorageService.ContainKeyAsync(pKey))
      {
        await _localStorageService.RemoveItemAsync(pKey);
      }
    }

    /// <summary>
    /// This one parse message is logged with an empty description, while its original text is still
    /// passed as the fourth argument. All other messages pass through unchanged before delegating
    /// to the status-based overload.
    /// </summary>
    public async Task LogAdd(Exception pEx, string pContext = "")
    {
      try
      {
        string myDescrition = pEx?.Message;
        switch (pEx?.Message)
        {
          case ("'<' is an invalid start of a value. Path: $ | LineNumber: 0 | BytePositionInLine: 0."):
            myDescrition = "";
            break;
        }
        this.LogAdd(enumLogStatus.Error, myDescrition, pContext, pEx.Message);
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// The entry is stamped with local DateTime.Now. myIsSuccess becomes true only when the HTTP
    /// status succeeds and the body reports Success, and any exception leaves it false.
    /// </summary>
    public async Task LogAdd(enumLogStatus pLogStatus, string pDescrition, string pContext = "", string pDescritionTech = "")
    {
      bool myIsSuccess = false;
      string myMsg = "";
      try
      {
        dto.UsersLogDto userLog = new dto.UsersLogDto()
        {
          Login = _loginResponse.UserInfo.Login,
          NameF = _loginResponse.UserInfo.NameF,
          NameS = _loginResponse.UserInfo.NameS,

          UserDate = DateTime.Now,
          Status = pLogStatus.ToString(),
          Context = pContext,
          Descrition = pDescrition,
        };
        var myRes = await _httpClient.PostAsJsonAsync("api/user/userlog", userLog);
        if (myRes.IsSuccessStatusCode)
        {
          BaseResponse? res = await myRes.Content.ReadFromJsonAsync<BaseResponse>();
          myIsSuccess = res.Success;
        }
      }
      catch (Exception)
      {
      }
      if (myIsSuccess == false)
      {
      }
    }
  }
}
