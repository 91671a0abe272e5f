/*
 * Read-only view over one parsed LitJson object: each property looks up its key in the stored
 * JsonData only when read and casts it, so every field must be present with the matching JSON type
 * at that moment.
 */
using LitJson;

public class HBConfig
{
    private JsonData data;

    public HBConfig(JsonData _data)
    {
        data = _data;
    }

    public string configId
    {
        get { return (string)data["configId"]; }
    }

    public int value
    {
        get { return (int)data["value"]; }
    }

    public int videovalue
    {
        get { return (int)data["videovalue"]; }
    }

    public int sourceId//渠道
    {
        get { return (int)data["sourceId"]; }
    }
    public int type
    {
        get { return (int)data["type"]; }
    }

    public int rid
    {
        get { return (int)data["rid"]; }
    }

    public bool closeable
    {
        get { return (bool)data["closeable"]; }
    }
    public int doublevalue
    {
        get { return (int)data["doublevalue"]; }
    }
}
