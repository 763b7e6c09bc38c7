using System.ComponentModel;
using System.Net.Http.Json;
using System.Reflection;
using System.Text.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace jalvibex.Client.FrameWork.Component;

public partial class CpfForm<T> where T: new()
{
    bool success;
    private bool mIsVisible = false;
    private bool mIsProgress = false;

    string _RequestUri="";

    [Inject]
    public gfBase _gfBase { get; set; }

    [Inject]
    public HttpClient _httpClient { get; set; }

    [Parameter]
    public string RequestUri
    {
        get
        {
            return _RequestUri;
        }
        set
        {
            // Only a new URI loads the form, so a re-render of the parent keeps the user's edits.
            // The load starts before _RequestUri is stored and is not awaited, so it runs until
            // its first await while the old URI is still current.
            if (value != _RequestUri)
            {
                LoadData(value);                                                               //aby od razu odświeżyć dane
            }
            _RequestUri = value;
        }

    }

    [Parameter]
    public EventCallback<object> OnValidSubmit { get; set; }

    [Parameter]
    public List<FormContent>? MyFormContent { get; set; }

    //model dla formularza musi być nie nullable
    T model= new T();

    public async Task LoadData(string pRequestUri)
    {
        mIsVisible = false;

        // An empty URI skips the load entirely and leaves the form hidden.
        if (pRequestUri != "")
        {
            try
            {
                mIsProgress = true;

                model = await _httpClient.GetFromJsonAsync<T>(pRequestUri);

                // Each field's text is taken from the model property named by Field; a missing
                // property or a null value gives a null text.
                foreach (FormContent myContent in MyFormContent)
                {
                    PropertyInfo? propertyInfo = model.GetType().GetProperty(myContent.Field);
                    myContent.Value = propertyInfo?.GetValue(model)?.ToString();
                }

                // The form is shown only after a successful load; on failure it stays hidden and
                // the error is logged.
                mIsVisible = true;
            }
            catch (Exception ex)
            {
                _gfBase.LogAdd(ex,"LoadDataForm: "+ pRequestUri);
            }

            mIsProgress = false;

            StateHasChanged();
        }
    }

    private async Task myOnValidSubmit(EditContext context)
    {
        foreach (FormContent myContent in MyFormContent)
        {
            PropertyInfo? propertyInfo = model.GetType().GetProperty(myContent.Field);
            // Each text is converted back to its property's type; a name the model lacks is skipped.
            propertyInfo?.SetValue(model, myContent.Value == null ? null : TypeDescriptor.GetConverter(propertyInfo.PropertyType).ConvertFromString(myContent.Value), null);
        }
    }
}
