/// <summary>
/// Holds one named value that is a string, int, bool or float, with the is- flags marking which.
/// Each typed constructor and setter sets exactly one flag. The As methods convert from the stored
/// type and leave it unchanged, while the _string, _int, _bool and _float getters convert and also
/// switch the stored type to the one that was read. With no flag set, as after the parameterless
/// constructor, conversions give 0, false or null.
/// </summary>
public class KeyValue
{
    public string key;

    private string value_string;
    private int value_int;
    private bool value_bool;
    private float value_float;

    /// <summary>
    /// A typed constructor or setter makes exactly one of these true; the parameterless constructor
    /// leaves all four false.
    /// </summary>
    public bool isString, isInt, isBool, isFloat;

    public KeyValue()
    {

    }

    public KeyValue(string key, string value)
    {
        reset();
        isString = true;
        this.key = key;
        value_string = value;
    }

    public KeyValue(string key, int value)
    {
        reset();
        isInt = true;
        this.key = key;
        value_int = value;
    }

    public KeyValue(string key, bool value)
    {
        reset();
        isBool = true;
        this.key = key;
        value_bool = value;
    }

    public KeyValue(string key, float value)
    {
        reset();
        isFloat = true;
        this.key = key;
        value_float = value;
    }

    private void reset()
    {
        isString = false;
        isInt = false;
        isBool = false;
        isFloat = false;
    }

    public int AsInt()
    {
        try
        {
            // A null string parses as 0. Text that is not an integer makes int.Parse throw
            // FormatException, which this catch, which only takes NullReferenceException, lets
            // through.
            if (isString) return int.Parse(value_string != null ? value_string : "0");
            if (isInt) return value_int;
            if (isBool) return (value_bool) ? 1 : 0;
            // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
            if (isFloat) return (int)value_float;
        } catch(System.NullReferenceException e)
        {
            return 0;
        }
        return 0;
    }

    public string AsString()
    {
        try
        {
            if (isString) return value_string;
            if (isInt) return value_int.ToString();
            if (isBool) return (value_bool) ? "true" : "false";
            // float.ToString uses the current culture, so the decimal separator in the result
            // depends on system settings.
            if (isFloat) return value_float.ToString();
        } catch(System.NullReferenceException e)
        {
            return null;
        }
        return null;
    }

    public bool AsBool()
    {
        try
        {
            if (isString)
            {
                // Text counts as true only for "true" in any letter case or for "1". A null string
                // throws on ToUpper, and the catch turns that into false.
                if (value_string.ToUpper().Equals("TRUE") || value_string.Equals("1")) return true;
                return false;
            }
            if (isInt) return value_int != 0;
            if (isBool) return value_bool;
            if (isFloat) return value_float != 0.0f;
        } catch(System.NullReferenceException e)
        {
            return false;
        }
        return false;
    }

    public float AsFloat()
    {
        try
        {
            // float.Parse also uses the current culture, so a string written with one decimal
            // separator may not parse under another.
            if (isString) return float.Parse(value_string != null ? value_string : "0");
            if (isInt) return value_int;
            if (isBool) return (value_bool) ? 1.0f : 0.0f;
            if (isFloat) return value_float;
        }catch(System.NullReferenceException e)
        {
            return 0.0f;
        }
        return 0.0f;
    }

    /// <summary>
    /// The convert overloads reuse the public As methods. With convert set, the result replaces the
    /// stored value and its flag, so later reads of that type take the direct path.
    /// </summary>
    private string AsString(bool convert)
    {
        if (isString) return value_string;
        string temp = AsString();
        if (convert)
        {
            value_string = temp;
            isString = true;
            isInt = false;
            isBool = false;
            isFloat = false;
        }
        return temp;
    }

    private int AsInt(bool convert)
    {
        if (isInt) return value_int;
        int temp = AsInt();
        if (convert)
        {
            value_int = temp;
            isString = false;
            isInt = true;
            isBool = false;
            isFloat = false;
        }
        return temp;
    }

    private bool AsBool(bool convert)
    {
        if (isBool) return value_bool;
        bool temp = AsBool();
        if (convert)
        {
            value_bool = temp;
            isString = false;
            isInt = false;
            isBool = true;
            isFloat = false;
        }
        return temp;
    }

    private float AsFloat(bool convert)
    {
        if (isFloat) return value_float;
        float temp = AsFloat();
        if (convert)
        {
            value_float = temp;
            isString = false;
            isInt = false;
            isBool = false;
            isFloat = true;
        }
        return temp;
    }

    public string _string
    {
        set
        {
            isString = true;
            isInt = false;
            isBool = false;
            isFloat = false;
            value_string = value;
        }

        get
        {
            if (isString) return value_string;
            // A read here changes the stored type for good. For example, a KeyValue built from int
            // 5 returns "5" and is a string from then on, so a later _int read parses that text.
            return AsString(true);
        }
    }

    public int _int
    {
        set
        {
            isString = false;
            isInt = true;
            isBool = false;
            isFloat = false;
            value_int = value;
        }

        get
        {
            if (isInt) return value_int;
            return AsInt(true);
        }
    }

    public bool _bool
    {
        set
        {
            isString = false;
            isInt = false;
            isBool = true;
            isFloat = false;
            value_bool = value;
        }

        get
        {
            if (isBool) return value_bool;
            return AsBool(true);
        }
    }

    public float _float
    {
        set
        {
            isString = false;
            isInt = false;
            isBool = false;
            isFloat = true;
            value_float = value;
        }

        get
        {
            if (isFloat) return value_float;
            return AsFloat(true);
        }
    }
}
