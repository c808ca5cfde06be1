/*
 * Sends an HTTP HEAD request through Request and turns the response headers into a new dictionary
 * for each response.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public static partial class ObservableWWWHead
    {
        /// <summary>HTTP HEAD request.</summary>
        /// <param name="url">Uniform Resource Identifier</param>
        /// <returns>A dictionary object that contain Response Headers (read-only)</returns>
        public static IObservable<Dictionary<string, string>> Head(string url)
        {
            return
                Request(url, "HEAD")
                .Select(responce => {
                    var d = new Dictionary<string, string>();

                    foreach (var key in responce.Headers)
                    {
                        // Each header name is looked up again in the collection and stored under
                        // its string form, so a repeated name keeps the last value assigned.
                        d[key.ToString()] = responce.Headers[key.ToString()];
                    }

                    return d;
                });
        }
    }
}
