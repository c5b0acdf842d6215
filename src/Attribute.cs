using System;
using System.Collections.Generic;
using Ixvovik;

/// <summary>The largest value of one weapon attribute, for the attribute bars.</summary>
public class Attribute : SqlDataBase
{
    public int id;
    public float max_num;
    public float color;

    public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
    {
        id = Convert.ToInt32(data["id"]);
        max_num = Convert.ToSingle(data["max_num"]);
        color = Convert.ToSingle(data["color"]);
        return this;
    }
}
