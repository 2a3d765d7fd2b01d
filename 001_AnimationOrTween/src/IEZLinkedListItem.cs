/*
 * Generic prev and next links for items chained in a list.
 */
using UnityEngine;

public interface IEZLinkedListItem<T>
{
	T prev { get; set; }
	T next { get; set; }
}
