/*
 * Wraps each API response in a JSON envelope with status, errorMessage and data fields. The
 * constructors set any subset of them, and Data is left out of the JSON when null. A data-only
 * result still writes status as the enum's default value and errorMessage as null.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Web;

namespace WebAPI
{
    public class ApiResult
    {
        public ApiResult() { }

        public ApiResult(ApiStatusCode status, String errorMessage, JToken data)
        {
            this.Status = status;
            this.ErrorMessage = errorMessage;
            this.Data = data;
        }

        public ApiResult(ApiStatusCode status, String errorMessage)
        {
            this.Status = status;
            this.ErrorMessage = errorMessage;
        }

        public ApiResult(JToken data)
        {
            this.Data = data;
        }

        [JsonProperty(PropertyName = "status")]
        public ApiStatusCode Status { get; set; }

        [JsonProperty(PropertyName = "errorMessage")]
        public String ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "data", NullValueHandling = NullValueHandling.Ignore)]
        public JToken Data { get; set; }
    }
}
