/*
 * A read-only, indexable sequence that raises collection-change notifications. Because T is
 * covariant, a collection of derived items can be used as one of base items.
 */
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ValviRa.Controls
{
    public interface IObservableReadOnlyCollection<out T> : IEnumerable<T>, INotifyCollectionChanged
    {
        T this[int i] { get; }
    }
}
