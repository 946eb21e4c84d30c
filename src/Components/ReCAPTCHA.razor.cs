/*
 * Hosts a reCAPTCHA widget in an empty div with a per-instance id. Initialization calls the
 * JavaScript init and render functions, passing render a reference to this component so JavaScript
 * can call the success and expiry callbacks. Each callback forwards to the parent's EventCallback
 * when one is bound, then notifies ReCaptchaContainer and re-renders. GetResponseAsync asks
 * JavaScript for the current response using the widget id that render returned.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using CALRIRO.Registration.Web.Client.Containers;
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace CALRIRO.Registration.Web.Client.Components
{
    public class ReCAPTCHA:ComponentBase, IDisposable
    {
        [Inject]
        private ReCaptchaContainer ReCaptchaContainer { get; set; }
        [Inject]
        private IJSRuntime JS { get; set; }
        [Parameter]
        public string SiteKey { get; set; }
        [Parameter]
        public EventCallback<string> OnSuccess { get; set; }
        [Parameter]
        public EventCallback OnExpired { get; set; }
        /// <summary>
        /// A fresh GUID per instance gives each widget its own div id, so several widgets on one
        /// page do not share an element.
        /// </summary>
        private string UniqueId = Guid.NewGuid().ToString();
        private int WidgetId;
        private DotNetObjectReference<ReCAPTCHA> _objectReference;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "reCAPTCHA-div");
            builder.AddAttribute(2, "id", UniqueId);
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            await JS.InvokeAsync<object>("My.reCAPTCHA.init");
            // The DotNetObjectReference lets JS call the JSInvokable callbacks below until Dispose.
            // WidgetId keeps the handle that GetResponseAsync uses.
            _objectReference = DotNetObjectReference.Create(this);
            // WidgetId holds its default 0 until this call returns.
            WidgetId = await JS.InvokeAsync<int>("My.reCAPTCHA.render", _objectReference, UniqueId, SiteKey);
        }
        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task CallbackOnSuccess(string response)
        {
            if (OnSuccess.HasDelegate)
            {
                await OnSuccess.InvokeAsync(response);
            }
            ReCaptchaContainer.NotifyStateChanged();
            StateHasChanged();
        }

        [JSInvokable]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public async Task CallbackOnExpired()
        {
            if (OnExpired.HasDelegate)
            {
                await OnExpired.InvokeAsync(null);
            }
            ReCaptchaContainer.NotifyStateChanged();
            StateHasChanged();

        }

        public ValueTask<string> GetResponseAsync()
                   => JS.InvokeAsync<string>("My.reCAPTCHA.getResponse", WidgetId);

        /// <summary>
        /// Null-conditional because the reference exists only once initialization reaches Create.
        /// </summary>
        public void Dispose() => _objectReference?.Dispose();
    }
}
