/*
 * Adds value equality, hashing and cloning to List and Dictionary types whose values are cloneable
 * classes, passing comparison and copying to Extensions helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloneableList<T> : List<T>, ICloneable where T : class, ICloneable
{
	public CloneableList(){}

	public CloneableList(IEnumerable<T> collection):base(collection){}

	public override bool Equals (object obj)
	{
		return Extensions.ListEqual(this, obj as List<T>);
	}
	
	public override int GetHashCode ()
	{
		// The hash is seeded with Count and is order-sensitive: items hashing 2 and 5 give 2*31+2
		// = 64, then 64*31+5 = 1989.
		int hash = Count;
		foreach (T item in this)
			hash = hash * 31 + (item == null ? 0 : item.GetHashCode());
		return hash;
	}

	public object Clone() { 
		return this.CloneList();
	}
	
	public CloneableList<T> CloneList()
	{
		// The copy from Extensions.CloneList is wrapped so the result is again a CloneableList.
		return new CloneableList<T> (Extensions.CloneList (this));
	}
}

public class CloneableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ICloneable 
					where TValue : class, ICloneable
{
	public CloneableDictionary(){}

	public CloneableDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary){}

	public override bool Equals (object obj)
	{
		return Extensions.DictionaryEqual(this, obj as Dictionary<TKey, TValue>);
	}
	
	public override int GetHashCode ()
	{
		int hash = Count;
		foreach (KeyValuePair<TKey, TValue> pair in this)
			hash += Comparer.GetHashCode(pair.Key) ^ (pair.Value == null ? 0 : pair.Value.GetHashCode());
		return hash;
	}

	public object Clone() { 
		return this.CloneDictionary ();
	} 
	
	public CloneableDictionary<TKey, TValue> CloneDictionary()
	{  
		return new CloneableDictionary<TKey, TValue> (Extensions.CloneDictionary (this));
	} 
}
