/*
 * Cuts zero-based pages out of a list; a page that starts past the end gives an empty list.
 */
using System;
using System.Collections.Generic;

namespace pridelia.Helper
{
    public static class ListHelper<T>
    {
        public static List<T> GetRange(List<T> list, int page, int size)
        {
            int start = page * size;
            if (start >= list.Count)
                return new List<T>();
            // The last page is trimmed: 25 items, page 2 and size 10 give items 20 to 24.
            return list.GetRange(start, Math.Min(size, list.Count - start));
        }
    }
}
