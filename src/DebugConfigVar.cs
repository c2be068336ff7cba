// Instances in this class are for specifying which console variables
// should be watched and shown as read-only statistics at runtime.
public abstract class WatchVar
{
    /// <summary>
    /// Returns the current value boxed as an object, so callers can read any subclass without
    /// knowing its type.
    /// </summary>
    public abstract object GetValue();

    private string _name = "Default WatchVar";

    public WatchVar(string name)
    {
        _name = name;
        // Registration uses the name given to the constructor; setting Name later changes only
        // this field.
        DebugConsole.RegisterWatchVar(_name, this);
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
}

// WatchVar holding a float value
public class WatchFloat : WatchVar
{
    /// <summary>
    /// Stays 0 until Value is assigned.
    /// </summary>
    private float _value = 0f;

    public WatchFloat(string name) : base(name) { }

    public float Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        // Boxing copies the float, so the result is a snapshot of the value at the time of the
        // call.
        return _value;
    }
}


public class WatchInt : WatchVar
{
    /// <summary>
    /// Stays 0 until Value is assigned.
    /// </summary>
    private int _value = 0;

    public WatchInt(string name) : base(name) { }

    public int Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        return _value;
    }
}


public class WatchBool : WatchVar
{
    /// <summary>
    /// Stays false until Value is assigned.
    /// </summary>
    private bool _value = false;

    public WatchBool(string name) : base(name) { }

    public bool Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public override object GetValue()
    {
        return _value;
    }
}
