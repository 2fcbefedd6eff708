using System.IO;

/// <summary>
/// One text file open at a time, for reading through In or writing through Out.
/// </summary>
public class FileIO
{
	public StreamReader In;
	public StreamWriter Out;

	public bool OpenFileForRead(string path)
	{
		if(!File.Exists(path)) return false;
		In = new StreamReader(path);
		return true;
	}

	public bool OpenFileForWrite(string path)
	{
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			Out = new StreamWriter(path);
			return true;
		}
		catch(IOException)
		{
			return false;
		}
	}

	public void CloseFile()
	{
		if(In != null) In.Close();
		if(Out != null) Out.Close();
		In = null;
		Out = null;
	}
}
