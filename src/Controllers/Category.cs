/*
 * Holds one category record as plain get/set properties: three integers, a code string and a name
 * string, with no validation.
 */
using System.Net.Http;
using System.Web.Configuration;
using System.Web.Http;
using System.Web.Http.Description;
using System.Data.SqlClient;

namespace WebAPI.Controllers
{
    public class Category
    {
        public int Category1 { get; set; }
        public int Category2 { get; set; }
        public int category3 { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
