/*
 * Reads a text reply field by field: NextPack cuts the next chunk up to and including a ';', then
 * NextString and NextInt read fields from that chunk split on ';' or ':'. SetStack must come first
 * and takes no null. For IN:abc; the reads give IN then abc; an empty or non-numeric field read by
 * NextInt returns 0.
 */
using UnityEngine;

public class PackStack : MonoBehaviour
{
	string stack;
	int sindex;
	int slen;

	string pack;
	int pindex;
	int plen;

	public void SetStack(string value)
	{
		stack = value;
		sindex = 0;
		slen = value.Length;
	}

	public string GetStack() { return stack; }

	public bool NextPack()
	{
		if(sindex>=slen) { return false; }

		pack = "";
		for(int i=sindex; i<slen; ++i)
		{
			char c = stack[sindex++];

			pack += c.ToString();

			if(c==';') { break; }
		}

		pindex = 0;
		plen = pack.Length;

		return true;
	}

	public string NextString()
	{
		string str = "";
		for(int i=pindex; i<plen; i++)
		{
			char c = pack[i];
			pindex++;

			if(c==';' || c==':') { break; }

			str += c.ToString();
		}
		return str;
	}

	public int NextInt()
	{
		string num = "";
		for(int i=pindex; i<plen; i++)
		{
			char c = pack[i];
			pindex++;

			if(c==';' || c==':') { break; }

			num += c.ToString();
		}

		try
		{
			return int.Parse(num);
		}
		catch(System.Exception)
		{
			return 0;
		}
	}
}
