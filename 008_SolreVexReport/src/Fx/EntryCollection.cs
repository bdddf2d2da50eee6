/*
 * A list-backed collection of entries that reports each added entry to an optional OnAdd callback.
 */
using System.Collections;
using System.Collections.Generic;

 

using System;
namespace SolreVex.Report.Fx {
public class EntryCollection : ICollection<Entry> {
/// <summary>
/// Can be set from outside but is read only by Add.
/// </summary>
public System.Action<Entry> OnAdd { private get; set; }

private List<Entry> _entries;
public EntryCollection() {
_entries = new List<Entry>();
}
public int Count { get { return _entries.Count; } }
public bool IsReadOnly { get { return ((ICollection<Entry>)_entries).IsReadOnly; } }

public void Add(Entry item) {
_entries.Add(item);
if (OnAdd != null) OnAdd(item);
}

/// <summary>
/// Goes through Add, so the callback fires once per item, in order.
/// </summary>
public void AddRange(ICollection<Entry> items) {
foreach (Entry item in items)
Add(item);
}

/// <summary>
/// Neither Clear nor Remove invokes OnAdd or any other notification.
/// </summary>
public void Clear() {
_entries.Clear();
}
public bool Contains(Entry item) {
return _entries.Contains(item);
}
public void CopyTo(Entry[] array, int arrayIndex) {
_entries.CopyTo(array, arrayIndex);
}
public bool Remove(Entry item) {
return _entries.Remove(item);
}

IEnumerator<Entry> IEnumerable<Entry>.GetEnumerator() {
return _entries.GetEnumerator();
}
IEnumerator IEnumerable.GetEnumerator() {
return _entries.GetEnumerator();
}
}
}
