/*
 * Renders the business-type choice page inside an EditForm bound to the registration model held in
 * RegisterStateContainer. OnInitialized takes that model before the first render, so the form has
 * a model when BuildRenderTree runs. Clicking a choice calls ChangeBusinessType, which for the
 * corporate option clears OriginalPersonId and turns off the Nafath timer display, then navigates
 * to the business-info page for the same code. The home option is omitted for four codes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using CALRIRO.Registration.Models.ViewModels;
using CALRIRO.Registration.Web.Client.Components;
using CALRIRO.Registration.Web.Client.Containers;

namespace CALRIRO.Registration.Web.Client.Pages
{
    /// <summary>
    /// The {code} route segment binds to Code, which decides whether the home option is shown and
    /// forms part of the next URL.
    /// </summary>
    [Route("/businesstype/{code}")]
    public class BusinessType : ComponentBase
    {
        [Inject] private IStringLocalizer<App> Localizer { get; set; }
        [Inject] private RegisterStateContainer StateContainer { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }

        [Parameter] public string Code { get; set; }
        [Parameter] public string Type { get; set; }
        /// <summary>
        /// Assigned in OnInitialized, which Blazor runs before the first BuildRenderTree; EditForm
        /// requires either a Model or an EditContext and throws if both are null.
        /// </summary>
        public RegisterVm Model { get; set; }
        private string _businessInfoUrl = "";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The form has no submit handler; it supplies the EditContext that
            // DataAnnotationsValidator needs, and the choices navigate away instead of submitting.
            builder.OpenComponent<EditForm>(0);
            builder.AddAttribute(1, "Model", Model);
            // The EditContext argument is ignored; the body is built by BuildFormContent into the
            // builder Blazor passes to the fragment, so its sequence numbers start again at 0.
            builder.AddAttribute(2, "ChildContent", (RenderFragment<EditContext>)(context => content => BuildFormContent(content)));
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals per call site so the renderer can match elements
            // between renders; the conditional block keeps its numbers 21 to 29 whether or not it
            // is emitted.
            builder.OpenElement(0, "section");
            builder.AddAttribute(1, "class", "page-one");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "container");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "row");

            builder.OpenComponent<SidePage>(6);
            builder.AddAttribute(7, "Title", Localizer["SidePage1Title"].Value);
            builder.AddAttribute(8, "Details", Localizer["SidePage1Text"].Value);
            builder.AddAttribute(9, "ImageUrl", "images/banner.png");
            builder.AddAttribute(10, "DivClass", "page-one-left-content");
            builder.CloseComponent();

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-md-8 home-business-content");
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "page-one-right-content");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "page-one-right-inner");

            builder.OpenElement(17, "h2");
            builder.AddContent(18, Localizer["SelectBusiness"].Value);
            builder.CloseElement();

            builder.OpenElement(19, "ul");
            // Renders no markup of its own; it attaches data-annotation validation to the form's
            // EditContext.
            builder.OpenComponent<DataAnnotationsValidator>(20);
            builder.CloseComponent();

            // For BHR, ARE, JOR and KWT only the corporate option appears; any other code,
            // including null, also gets the home option, which carries the "active" class.
            if (Code != "BHR" &&
                Code != "ARE" &&
                Code != "JOR" &&
                Code != "KWT")
            {
                builder.OpenElement(21, "li");
                builder.AddAttribute(22, "class", "active");
                builder.AddAttribute(23, "id", "newi");
                // Creating the callback with this as receiver makes Blazor re-render this
                // component after the handler runs.
                builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ChangeBusinessType("homeBusiness")));
                builder.OpenElement(25, "a");
                builder.AddMarkupContent(26, "<img src=\"images/home.png\">");
                builder.OpenElement(27, "p");
                builder.AddAttribute(28, "class", "img-home");
                builder.AddContent(29, Localizer["HomeBusiness"].Value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            builder.OpenElement(30, "li");
            builder.AddAttribute(31, "id", "newibc");
            builder.AddAttribute(32, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => ChangeBusinessType("corporateBusiness")));
            builder.OpenElement(33, "a");
            builder.AddMarkupContent(34, "<img src=\"images/building.png\">");
            builder.OpenElement(35, "p");
            builder.AddAttribute(36, "class", "img-building");
            builder.AddContent(37, Localizer["CorporateBusiness"].Value);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // Seven closes unwind, from the inside out, the ul, the three inner divs, the row, the
            // container and the section.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            Model = StateContainer.RegisterModel;
            _businessInfoUrl = "/businessinfo/" + Code + "/1";
        }

        private void ChangeBusinessType(string type)
        {
            // Only the corporate path clears OriginalPersonId to an empty string and hides the
            // Nafath timer; the home path leaves both unchanged.
            if (type == "corporateBusiness")
            {
                StateContainer.OriginalPersonId = "";
                StateContainer.SetDisplayNafathAuthorizationTimer(false);
            }
            // For example, Code "SAU" with "homeBusiness" gives "/businessinfo/SAU/homeBusiness".
            _businessInfoUrl = "/businessinfo/" + Code + "/" + type;
            NavigationManager.NavigateTo(_businessInfoUrl);
        }
    }
}
