using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a process on every child of a transform; the children are listed first, so a process that
/// moves them away skips none.
/// </summary>
public class Children
{
	public static void Do(Transform parent, ChildProcess process)
	{
		List<Transform> list = new List<Transform>();
		for(int i=0;i<parent.childCount;i++)
		{
			list.Add(parent.GetChild(i));
		}
		foreach(Transform t in list)
		{
			process.ProcessChild(t);
		}
	}
}

public abstract class ChildProcess
{
	public abstract void ProcessChild(Transform t);
}
