/*
 * Registers no global MVC filters and leaves the collection unchanged.
 */
using System.Web;
using System.Web.Mvc;

namespace CompareProxy
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
        }
    }
}
