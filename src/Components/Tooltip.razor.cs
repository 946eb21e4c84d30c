/*
 * Wraps caller content in a tooltip-wrapper div and puts Text in a tooltip-span ahead of
 * ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace CALRIRO.Registration.Web.Client.Components
{
    public class Tooltip:ComponentBase
    {
        [Parameter]
        public RenderFragment ChildContent { get; set; }
        [Parameter]
        public string Text { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "tooltip-wrapper");
            builder.OpenElement(2, "span");
            builder.AddAttribute(3, "class", "tooltip-span");
            // Text is added as plain text, while ChildContent renders as the caller's own
            // fragment.
            builder.AddContent(4, Text);
            builder.CloseElement();
            builder.AddMarkupContent(5, "\r\n    ");
            builder.AddContent(6, ChildContent);
            builder.CloseElement();
        }
    }
}
