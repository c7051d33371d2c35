using System;
using System.Collections.Generic;

namespace PowerSeries.Core.Mvvm.Extensions
{
    /// <summary>
    /// ForEach over any sequence, as the code calls it on collections that are not List&lt;T&gt;.
    /// </summary>
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs <paramref name="action"/> on each item of <paramref name="sequence"/> in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            foreach (T item in sequence)
            {
                action(item);
            }
        }
    }
}
