/*
 * Keeps named string values as fields of a JSON object.
 */
using UnityEngine;

public class UserDataMgr : JSONObject
{
    public UserDataMgr() : base()
    {
    }

    public void SetData(string name, string val)
    {
        // Dropping any existing field first lets a repeat call replace the value.
        if (GetField(name))
            RemoveField(name);
        AddField(name, val);
    }
    public string GetDataStr(string name)
    {
        // Returns null when the name is absent.
        return GetField(name) != null ? GetField(name).str : null;
    }
    public void RemoveData(string name)
    {
        RemoveField(name);
    }
}
