// Stand-in for the NuGet package BindingListView (Equin.ApplicationFramework, not served here):
// a filterable, sortable view over a list that a DataGridView binds to, showing T's properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Equin.ApplicationFramework
{
    public class BindingListView<T> : IBindingListView, ITypedList, IEnumerable<T>
    {
        private readonly IList source;
        private readonly List<T> view = new List<T>();
        private Predicate<T> filter;
        private ListSortDescriptionCollection sorts = new ListSortDescriptionCollection();

        /// <summary>A view of the items of <paramref name="list"/>, read again at each filter or sort.</summary>
        public BindingListView(IList list)
        {
            source = list ?? throw new ArgumentNullException(nameof(list));
            Refresh();
        }

        public event ListChangedEventHandler ListChanged;

        /// <summary>Keeps only the items for which <paramref name="includeItem"/> is true.</summary>
        public void ApplyFilter(Predicate<T> includeItem)
        {
            filter = includeItem ?? throw new ArgumentNullException(nameof(includeItem));
            Refresh();
        }

        public void RemoveFilter() { filter = null; Refresh(); }

        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
            => ApplySort(new ListSortDescriptionCollection(new[] { new ListSortDescription(property, direction) }));

        public void ApplySort(ListSortDescriptionCollection sorts) { this.sorts = sorts ?? new ListSortDescriptionCollection(); Refresh(); }

        public void RemoveSort() => ApplySort((ListSortDescriptionCollection)null);

        public int Count => view.Count;
        public object this[int index] { get => view[index]; set => throw new NotSupportedException(); }
        public bool IsSorted => sorts.Count > 0;
        public ListSortDescriptionCollection SortDescriptions => sorts;
        public PropertyDescriptor SortProperty => IsSorted ? sorts[0].PropertyDescriptor : null;
        public ListSortDirection SortDirection => IsSorted ? sorts[0].SortDirection : ListSortDirection.Ascending;

        private void Refresh()
        {
            view.Clear();
            foreach (T item in source)
                if (filter == null || filter(item)) view.Add(item);
            if (IsSorted)
            {
                var ordered = new List<KeyValuePair<int, T>>();
                for (int i = 0; i < view.Count; i++) ordered.Add(new KeyValuePair<int, T>(i, view[i]));
                ordered.Sort((a, b) =>
                {
                    foreach (ListSortDescription sort in sorts)
                    {
                        int c = Comparer.Default.Compare(sort.PropertyDescriptor.GetValue(a.Value), sort.PropertyDescriptor.GetValue(b.Value));
                        if (c != 0) return sort.SortDirection == ListSortDirection.Descending ? -c : c;
                    }
                    return a.Key.CompareTo(b.Key);
                });
                view.Clear();
                foreach (var pair in ordered) view.Add(pair.Value);
            }
            ListChanged?.Invoke(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        public int Find(PropertyDescriptor property, object key)
            => view.FindIndex(item => Equals(property.GetValue(item), key));
        public bool Contains(object value) => value is T item && view.Contains(item);
        public int IndexOf(object value) => value is T item ? view.IndexOf(item) : -1;
        public void CopyTo(Array array, int index) => ((ICollection)view).CopyTo(array, index);
        public IEnumerator<T> GetEnumerator() => view.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => view.GetEnumerator();

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
            => listAccessors == null || listAccessors.Length == 0
                ? TypeDescriptor.GetProperties(typeof(T))
                : ListBindingHelper.GetListItemProperties(listAccessors[listAccessors.Length - 1].PropertyType);
        public string GetListName(PropertyDescriptor[] listAccessors) => typeof(T).Name;

        // The view shows the list's items; adding or removing goes through the list itself.
        public bool AllowNew => false;
        public bool AllowEdit => true;
        public bool AllowRemove => false;
        public bool SupportsChangeNotification => true;
        public bool SupportsSearching => true;
        public bool SupportsSorting => true;
        public bool SupportsAdvancedSorting => true;
        public bool SupportsFiltering => false;
        public string Filter { get => null; set => throw new NotSupportedException("Use ApplyFilter."); }
        public bool IsReadOnly => true;
        public bool IsFixedSize => false;
        public bool IsSynchronized => false;
        public object SyncRoot => this;
        public void AddIndex(PropertyDescriptor property) { }
        public void RemoveIndex(PropertyDescriptor property) { }
        public object AddNew() => throw new NotSupportedException();
        public int Add(object value) => throw new NotSupportedException();
        public void Insert(int index, object value) => throw new NotSupportedException();
        public void Remove(object value) => throw new NotSupportedException();
        public void RemoveAt(int index) => throw new NotSupportedException();
        public void Clear() => throw new NotSupportedException();
    }
}
