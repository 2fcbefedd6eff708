/*
 * A string cursor over an encoded sequence. The Put methods append to s, and the Get methods read
 * from a shared index in the same order. Ints and floats are read as 8 characters decoded by Hex,
 * and strings as such an int length followed by that many characters.
 */
using UnityEngine;

public class Stack
{
	public string s="";
	int index=0;
	public bool end=false;

	public Stack()
	{
	}

	public Stack(string s)
	{
		index=0;
		end=false;
		this.s=s;
	}

	public void End()
	{
		end=true;
	}

	public string Get(int len)
	{
		string data="";
		for(int i=0;i<len;i++)
		{
			if(index<s.Length)
			{
				data+=s[index++];
			}
			else
			{
				// Reading past the end sets end, leaves index one past the text and returns only
				// the characters that were available.
				index++;
				end=true;
				break;
			}
		}
		if(index>=s.Length)end=true;
		return data;
	}

	public int GetInt()
	{
		return Hex.HexToInt(Get(8));
	}

	public float GetFloat()
	{
		return Hex.HexToFloat(Get(8));
	}

	public string GetString()
	{
		int len = GetInt();
		return Get(len);
	}

	public void PutInt(int value)
	{
		s+=Hex.IntToHex(value);
	}

	public void PutFloat(float value)
	{
		s+=Hex.FloatToHex(value);
	}

	public void PutString(string value)
	{
		s+=Hex.IntToHex(value.Length);
		s+=value;
	}

	public string GetStack()
	{
		return s;
	}
}
