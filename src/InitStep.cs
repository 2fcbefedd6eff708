/// <summary>
/// Step counter from 0 for work spread over several frames.
/// </summary>
public class InitStep
{
	int step = 0;

	public bool Is(int value)
	{
		return step == value;
	}

	public void Next()
	{
		step++;
	}
}
