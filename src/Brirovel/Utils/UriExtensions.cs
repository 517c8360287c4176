/*
 * Appends path segments to a URI, trimming slashes at each join so "a/" plus "/b" becomes "a/b".
 */
using System;
using System.Linq;

namespace Brirovel.Utils
{
    public static class UriExtensions
    {
        public static Uri Append(this Uri uri, params string[] paths)
        {
            return new Uri(paths.Aggregate(uri.AbsoluteUri, (current, path) => string.Format("{0}/{1}", current.TrimEnd('/'), path.TrimStart('/'))));
        }
    }
}
