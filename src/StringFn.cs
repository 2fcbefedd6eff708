/*
 * Character-by-character string helpers used for parsing. They cut a count of characters from
 * either end, take the text around a delimiter, split text into words or fields, and test prefixes
 * and suffixes.
 */
using System.Collections.Generic;

public class StringFn
{

	public static bool Is(string s0,string s1)
	{
		if(!s0.Equals(s1))return false;
		return true;
	}

	public static string RemoveLeftChars(string value,int len)
	{
		string s="";
		for(int i=0;i<value.Length;i++)
		{
			if(i>=len)s+=value[i];
		}
		return s;
	}
		
	public static string RemoveRightChars(string value,int len)
	{
		string s="";
		int count=0;
		for(int i=value.Length-1;i>=0;i--)
		{
			// Skips the last len characters, so "abcdef" with len 2 gives "abcd"; a len at or
			// above the length gives "".
			if(count++>=len)s=value[i]+s;
		}
		return s;
	}
		
	/// <summary>
	/// Returns the text before the first del, or all of value when del is absent.
	/// </summary>
	public static string LeftSideBefore(string value,char del)
	{
		string s="";
		for(int i=0;i<value.Length;i++)
		{
			char c = value[i];
			if(c==del)break;
			s+=c;
		}
		return s;
	}
		
	public static string RightSideAfter(string value,char del)
	{
		string s="";
		// Scans from the end, so it returns the text after the last del, or the whole string when
		// del is absent.
		for(int i=value.Length-1;i>=0;i--)
		{
			char c = value[i];
			if(c==del)break;
			s=c+s;
		}
		return s;
	}
		
	public static string[] Words(string value,bool trim)
	{
		List<string>array = new List<string>();
		string s="";
		for(int i=0;i<value.Length;i++)
		{
			char c=value[i];
			if(char.IsWhiteSpace(c))
			{
				if(s !=null &&s.Length>0)array.Add(trim?s.Trim():s);
				s="";
			}
			else
			{
				s+=c;
			}
		}
		if(s != null && s.Length>0)array.Add(s);
		// Returns null rather than an empty array when value has no non-whitespace character, so
		// callers must check for null.
		if(array.Count>0)return array.ToArray();
		return null;
	}
		
	public static string Replace(string value,char from,char to)
	{
		if(value==null)return null;
		string s="";
		for(int i=0;i<value.Length;i++)
		{
			char c=value[i];
			if(c==from)s+=to;else s+=c;
		}
		return s;
	}
	
	public static string[] Split(string value,char del,bool trim)
	{
		List<string>array = new List<string>();
		string s="";
		for(int i=0;i<value.Length;i++)
		{
			char c=value[i];
			if(c==del)
			{
				// Leading, trailing and repeated delimiters make no fields, so ":a::b:" gives [a,
				// b]. Trimming happens afterwards, so a field of only spaces becomes "". With no
				// fields at all, the result is null.
				if(s.Length>0)
				{
					array.Add(trim?s.Trim():s);
					s="";
				}
			}
			else
			{
				s+=c;
			}
		}
		if(s.Length>0)array.Add(trim?s.Trim():s);
		if(array.Count>0)return array.ToArray();
		return null;
	}
		
	public static bool IsLeft(string value,string check)
	{
		// Returns false for a null value or null check instead of throwing.
		if(value==null || check==null)return false;
		if(value.Length<check.Length)return false;
		if(!Left(value,check.Length).Equals(check))return false;
		return true;
	}
		
	public static bool IsRight(string value,string check)
	{
		if(value==null || check==null)return false;
		if(value.Length<check.Length)return false;
		if(!Right(value,check.Length).Equals(check))return false;
		return true;
	}
		
	public static string Left(string value,int len)
	{
		string s="";
		if(value==null)return null;
		// A len longer than value returns value itself, and a negative len gives "".
		if(value.Length<len)return value;
		for(int i=0;i<len;i++)
		{
			s+=value[i];
		}
		return s;
	}
		
	public static string Right(string value, int len)
	{
		string s = "";
		if (value == null)
			return null;
		if (value.Length < len)
			return value;
		int index = (value.Length - len);
		for (int i = 0; i < len; i++)
		{
            s += value[index + i];
		}
		return s;
	}
}
