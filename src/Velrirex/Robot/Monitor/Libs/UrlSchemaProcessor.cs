/*
 * Handles a URL given to the monitor. The constructor stores it for Execute, the regex matches
 * paths containing packages/, two more segments and execute with an optional query, and
 * QueryParamsToData turns a query string into an object of type T through JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Velrirex.Robot.Monitor.State;
using SharedResources;

namespace Velrirex.Robot.Monitor.Libs
{
    public class UrlSchemaProcessor
    {
        private static readonly VelrirexLogger Log = VelrirexLogger.GetLogger<UrlSchemaProcessor>();
        private readonly string _url;
        private static readonly Regex PackageExecutePath = new Regex(@"packages/(.)+/(.)+/execute[?]*(.)*");

        public UrlSchemaProcessor(string url)
        {
            _url = url;
        }

        public void Execute()
        {
            
        }

        /// <summary>
        /// Takes the text after the last '?', or the whole url if there is none, and reads each
        /// '&amp;'-separated pair. Keys are lower-cased, and a later duplicate overwrites an
        /// earlier one. Pairs without '=' are skipped, and text after a second '=' is dropped. Each
        /// value is unescaped and parsed as JSON, so a=1&amp;B=%22x%22 gives {"a":1,"b":"x"}, which
        /// Json.NET then maps onto T. A bare word such as a=x is not valid JSON and throws. If no
        /// pair is usable, the result is null.
        /// </summary>
        private static T QueryParamsToData<T>(string url) where T : class
        {
            var strParams = url.Split('?').LastOrDefault();
            if (strParams == null)
            {
                return default;
            }

            var parameters = new Dictionary<string, object>();
            strParams.Split('&').ToList().ForEach((p) =>
            {
                var param = p.Split('=');
                if (param.Length < 2)
                {
                    return;
                }
                parameters[param[0].ToLower()] = JsonConvert.DeserializeObject(Uri.UnescapeDataString(param[1]));
            });

            if (parameters == null || !parameters.Any())
            {
                return default;
            }
            
            var paramStr = JsonConvert.SerializeObject(parameters);

            Log.Debug("converted query params: {0}", paramStr);

            return JsonConvert.DeserializeObject<T>(paramStr);
        }
    }
}
