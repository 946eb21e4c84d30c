/*
 * Renders a sidebar column holding a heading, a paragraph and an image, each filled straight from
 * a parameter with no defaults or checks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace CALRIRO.Registration.Web.Client.Components
{
    public class SidePage:ComponentBase
    {
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public string Details { get; set; }
        [Parameter]
        public string ImageUrl { get; set; }
        [Parameter]
        public string ImageClass { get; set; }
        [Parameter]
        public string DivClass { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "col-md-3 sidebar-div");
            builder.OpenElement(2, "div");
            // DivClass here and ImageClass below let the caller style the inner box and the image,
            // while the outer column's classes stay fixed.
            builder.AddAttribute(3, "class", DivClass);
            builder.OpenElement(4, "h1");
            // Title and Details go in through AddContent, so they show as text, and any markup in
            // them is encoded rather than parsed.
            builder.AddContent(5, Title);
            builder.CloseElement();
            builder.AddMarkupContent(6, "\r\n        ");
            builder.OpenElement(7, "p");
            builder.AddContent(8, Details);
            builder.CloseElement();
            builder.AddMarkupContent(9, "\r\n        ");
            builder.OpenElement(10, "figure");
            builder.OpenElement(11, "img");
            builder.AddAttribute(12, "src", ImageUrl);
            builder.AddAttribute(13, "class", ImageClass);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
