/*
 * Wraps any sequence in a new ObservableCollection, copying its items at call time so later source
 * changes don't appear.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FreshRelease.Extensions
{
    public static class ExtensionMethods
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> enumerable)
        {
            return new ObservableCollection<T>(enumerable);
        }
    }

}
