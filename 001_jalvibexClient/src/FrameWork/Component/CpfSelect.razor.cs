using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;

namespace jalvibex.Client.FrameWork.Component
{
    public partial class CpfSelect<T>
    {
        // używane do obsługi danych za pomocą interfejsu   @bind-Value="mValue" 
        [Parameter]
        public T Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // Only a new value is stored and reported through ValueChanged (without awaiting
                // the callback), so the parent's re-render with the same value reports nothing.
                if (!EqualityComparer<T>.Default.Equals(_Value, value))
                {
                    _Value = value;
                    ValueChanged.InvokeAsync(value);
                }
            }
        }
        [Parameter]
        public EventCallback<T> ValueChanged { get; set; }          

     

        [Parameter]
        public List<T>? Items                       // wartości do wybrania
        {
            get
            {
                return _Items;
            }
            set
            {
                // Visibility is decided from the incoming list before it is stored; a null list
                // throws here.
                LoadData(value);                                                               //aby od razu odświeżyć dane
                _Items = value;
            }
        }
        [Parameter]
        public T currentValue { get; set; }

        [Parameter]
        public string FieldName { get; set; }

        private bool mIsProgress = false;
        private bool mIsVisible = false;

        private T _Value = new T();
        private List<T>? _Items = new List<T>();
        

        public async Task LoadData(List<T> pList)
        {
            // An empty list leaves the select hidden, and a later empty list does not hide it
            // again.
            if (pList.Count != 0)
            {
                mIsVisible = true;               
            }
        }
    }
}
