// Stand-in for <Link> of the package Microsoft.AspNetCore.Components.Web.Extensions, which no
// registry here serves. It hands on to the framework's HeadContent: a <link> element in the
// document head, with every attribute the caller gives passed through.
using System.Collections.Generic;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Microsoft.AspNetCore.Components.Web.Extensions.Head
{
    public class Link : ComponentBase
    {
        [Parameter(CaptureUnmatchedValues = true)]
        public IDictionary<string, object> Attributes { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<HeadContent>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(head =>
            {
                head.OpenElement(0, "link");
                head.AddMultipleAttributes(1, Attributes);
                head.CloseElement();
            }));
            builder.CloseComponent();
        }
    }
}
