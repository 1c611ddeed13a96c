/*
 * Gives a read-only view over a Dictionary<long, T>. Data stores the dictionary in the one static
 * instance for each T and returns that instance, so each call re-points every reference handed out
 * earlier to the new dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReadonlyDictionary<T>: IEnumerable, IEnumerable<KeyValuePair<long, T>>
{
	Dictionary<long, T> datas;
	ReadonlyDictionary(){}
	static ReadonlyDictionary<T> s_instance = new ReadonlyDictionary<T>();

	IEnumerator IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	public static ReadonlyDictionary<T> Data(Dictionary<long, T> datas)
	{
		s_instance.datas = datas;
		return s_instance;
	}
	
	public T this[long key]
	{
		get
		{
			return datas[key];
		}
	}

	public int Count
	{
		get
		{
			return datas.Count;
		}
	}

	public bool ContainsKey(long key)
	{
		return datas.ContainsKey ( key );
	}

	public IEnumerable<T> Values
	{
		get
		{
			return datas.Values;
		}
	}

	public IEnumerator<KeyValuePair<long, T>> GetEnumerator()
	{
		// Yields straight from the wrapped dictionary, so changing that dictionary mid-loop makes
		// the enumeration throw.
		foreach( var item in datas)
		{
			yield return item;
		}
	}

}
