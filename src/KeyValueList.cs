/*
 * An ordered list of KeyValue entries, looked up by a linear search on key. Adding a key that
 * already exists overwrites that entry's value and type in place, so keys added through
 * AddKeyValue stay unique. Lookups by key or index give null or -1 when nothing is found, while
 * RemoveKeyValue(int) passes the index straight to List.RemoveAt.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyValueList
{
    public List<KeyValue> pair = new List<KeyValue>();

    public KeyValueList()
    {
		pair.Clear();
	}

	public void CopyKeys(KeyValueList list)
	{
		for(int i=0;i<pair.Count;i++)
		{
			// Copies only the keys that list lacks, each as int 0; keys it already has keep their
			// values.
			if(!list.Has(pair[i].key))list.AddKeyValue(new KeyValue(pair[i].key,0));
		}
	}

	public void ClearArray()
	{
		pair.Clear();
	}

	public void RemoveKeyValue(string key)
	{
		int index = GetKeyIndex(key);
		if(index != -1)
		{
			pair.RemoveAt(index);
		}
	}

	public void RemoveKeyValue(int index)
	{
		pair.RemoveAt(index);
	}

	public void AddKeyValue(KeyValue kv)
	{
		// An existing entry keeps its slot and its object. Only its value and type change, read
		// through the incoming entry's typed getter, so kv itself is not stored.
		if(Has(kv.key))
		{
			int index=GetKeyIndex(kv.key);
			if(kv.isString)SetValue(index,kv._string);
			if(kv.isInt)SetValue(index,kv._int);
			if(kv.isBool)SetValue(index,kv._bool);
			if(kv.isFloat)SetValue(index,kv._float);
		}
		else
		{
			pair.Add(kv);
		}
	}

	public bool Has(string key)
	{
		bool has=false;
		for(int i=0;i<pair.Count;i++)
		{
			if(pair[i].key.Equals(key))
			{
				has=true;
			}
		}
		return has;
	}

	public int Count()
	{
		return pair.Count;
	}
	public void AddKeyValue(string key, string value)
	{
		if(Has(key))
		{
			int index = GetKeyIndex(key);
			SetValue(index,value);

		}
		else
		{
			pair.Add(new KeyValue(key,value));
		}
	}

	public void AddKeyValue(string key, int value)
	{
		if(Has(key))
		{
			int index = GetKeyIndex(key);
			SetValue(index,value);

		}
		else
		{
			pair.Add(new KeyValue(key,value));
		}
	}

	public void AddKeyValue(string key, bool value)
	{
		if(Has(key))
		{
			int index = GetKeyIndex(key);
			SetValue(index,value);

		}
		else
		{
			pair.Add(new KeyValue(key,value));
		}
	}

	public void AddKeyValue(string key, float value)
	{
		if(Has(key))
		{
			int index = GetKeyIndex(key);
			SetValue(index,value);
		}
		else
		{
			pair.Add(new KeyValue(key,value));
		}
	}

		
	/// <summary>
	/// Returns the position of the first matching key, or -1 when there is none.
	/// </summary>
	public int GetKeyIndex(string key)
	{
		int index=-1;
		for(int i=0;i<pair.Count;i++)
		{
			if(pair[i].key.Equals(key))
			{
				index= i;
				break;
			}
		}
		return index;
	}
	/// <summary>
	/// The key-based setters add the key when it is missing, since they forward to AddKeyValue.
	/// </summary>
	private void SetValue(string key,string value)
	{
		AddKeyValue(key,value);
	}

	private void SetValue(string key,int value)
	{
		AddKeyValue(key,value);
	}
	private void SetValue(string key,bool value)
	{
		AddKeyValue(key,value);
	}
	private void SetValue(string key,float value)
	{
		AddKeyValue(key,value);
	}
	/// <summary>
	/// The index-based setters ignore an out-of-range index and switch the entry's type to the type
	/// of value.
	/// </summary>
	private void SetValue(int index,string value)
	{
		if(ValidIndex(index))
		{
			pair[index]._string = value;
		}
	}

	private void SetValue(int index,int value)
	{
		if(ValidIndex(index))
		{
            pair[index]._int = value;
		}
	}
	private void SetValue(int index,bool value)
	{
		if(ValidIndex(index))
		{
            pair[index]._bool = value;
		}
	}
	private void SetValue(int index,float value)
	{
		if(ValidIndex(index))
		{
            pair[index]._float = value;
		}
	}

	/// <summary>
	/// Returns the stored entry itself, so changes made through it show up in the list.
	/// </summary>
	public KeyValue GetKeyValue(string key)
	{
		if(Has(key))
		{
			int index = GetKeyIndex(key);
			return pair[index];
		}
		else return null;
	}

	public KeyValue GetKeyValue(int index)
	{
		if(ValidIndex(index))
		{
			return pair[index];
		}
		else return null;
	}

	public bool ValidIndex(int index)
	{
		if(index>=0 && index<pair.Count)
		{
			return true;
		}
		return false;
	}

	public string GetKey(int index)
	{
		if(ValidIndex(index))
		{
			return pair[index].key;
		}
		return null;
	}

	public string GetValue(int index)
	{
		if(ValidIndex(index))
		{
			// Reads through AsString, which leaves the stored type as it is; an int 7 comes back
			// as "7" and stays an int.
			return pair[index].AsString();
		}
		return null;
	}

	public string GetValue(string key)
	{
		int index=GetKeyIndex(key);
		if(index == -1)
		{
			return null;
		}
		else return pair[index].AsString();
	}
}
