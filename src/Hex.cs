/// <summary>
/// Upper-case hex text for the map-file format: ints and floats as 8 digits.
/// </summary>
public class Hex
{
	public static string IntToHex(int value)
	{
		return value.ToString("X8");
	}

	/// <summary>
	/// An empty string gives 0.
	/// </summary>
	public static int HexToInt(string value)
	{
		uint result = 0;
		for(int i=0;i<value.Length;i++)
		{
			result = (result << 4) + (uint)System.Convert.ToInt32(value[i].ToString(), 16);
		}
		return unchecked((int)result);
	}

	public static string FloatToHex(float value)
	{
		return IntToHex(System.BitConverter.SingleToInt32Bits(value));
	}

	public static float HexToFloat(string value)
	{
		return System.BitConverter.Int32BitsToSingle(HexToInt(value));
	}

	public static string ByteToHex(int value, int digits)
	{
		return value.ToString("X" + digits);
	}
}
