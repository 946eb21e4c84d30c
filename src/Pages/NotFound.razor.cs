/*
 * Renders a fixed 404 page at /notfound by writing one static markup block that holds a title and
 * three circle spans styled through CSS classes.
 */
using Microsoft.AspNetCore.Components.Rendering;

namespace CALRIRO.Registration.Web.Client.Pages;

[Microsoft.AspNetCore.Components.Route("/notfound")]
public class NotFound : Microsoft.AspNetCore.Components.ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The string is added as raw HTML under sequence number 0, so the layout and text are
        // changed only by editing this literal.
        builder.AddMarkupContent(0, "<body class=\"error-body\"><section id=\"not-found\"><div id=\"error-title\">PAGE NOT FOUND &bull; 404 Error Page</div>\r\n        <div class=\"circles\"><p>\r\n                404<br>\r\n                   <small>PAGE NOT FOUND</small></p>\r\n            <span class=\"circle big\"></span>\r\n            <span class=\"circle med\"></span>\r\n            <span class=\"circle small\"></span></div></section></body>");
    }
}
