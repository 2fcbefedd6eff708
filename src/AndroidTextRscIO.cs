using System.IO;
using UnityEngine;

/// <summary>
/// Reads a TextAsset's text line by line through In.
/// </summary>
public class AndroidTextRscIO
{
	public StringReader In;

	public bool OpenFileForRead(TextAsset asset)
	{
		if(asset == null) return false;
		In = new StringReader(asset.text);
		return true;
	}

	public void CloseFile()
	{
		if(In != null) In.Close();
		In = null;
	}
}
