/*
 * Renders a fixed strip of four numbered step buttons, all disabled, inside a wrapper whose class
 * comes from the Active parameter.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace CALRIRO.Registration.Web.Client.Components
{
    public class Steps: ComponentBase
    {
        [Parameter]
        public string Code { get; set; }
        [Parameter]
        public string Type { get; set; }
        [Parameter]
        public string Active{ get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-1 steps");
            builder.OpenElement(2, "div");
            // The Active class on this wrapper is the only part that varies. The list below is
            // constant markup that gives each item a lettered class from a to d.
            builder.AddAttribute(3, "class", Active);
            builder.AddMarkupContent(4, "<ul class=\"pageNumber\"><li class=\"a\"><button disabled type=\"button\">1</button></li>\r\n            <li class=\"b\"><button disabled type=\"button\">2</button></li>\r\n            <li class=\"c\"><button disabled type=\"button\">3</button></li>\r\n            <li class=\"d\"><button disabled type=\"button\">4</button></li></ul>");
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
