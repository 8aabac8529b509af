// Stand-in for the Web Parts manager of a host page (SharePoint, or ASP.NET with a WebPartManager).
// Mono's System.Web has none, so no page here is governed by one and none is found.
namespace System.Web.UI.WebControls.WebParts
{
    public class WebPartManager
    {
        /// <summary>
        /// Always null in this stub; ASP.NET returns the page's manager if it has one.
        /// </summary>
        public static WebPartManager GetCurrentWebPartManager(Page page)
        {
            return null;
        }
    }
}
