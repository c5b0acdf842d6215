/*
 * Holds one decoration item a player owns. init copies the player id, prop id and count from a
 * dictionary, then looks up the matching props row to fill in type and icon.
 */
using System.Collections.Generic;
using LitJson;

//装饰物品数据
public  class DecorationData
{
    public int player_id;
    public int props_id;
    public string icon;
    public int count;
    public DecorationType type;
    public string name;

    public DecorationData() { }

    public void init(Dictionary<string, object> data)
    {
        // The direct (int) casts throw InvalidCastException unless each boxed value is exactly an
        // int. The prop id is read from the "prop_id" key.
        player_id = (int)data["player_id"];
        props_id = (int)data["prop_id"];
        count = (int)data["count"];

        Ixvovik.Props pr=Ixvovik.DAO<Ixvovik.Props>.GetById (props_id);

        // If no props row matches, type and icon keep their earlier values. name is never set
        // here.
        if (pr != null)
        {
            type = (DecorationType)pr.sub_type;
            icon = pr.icon;
        }

    }
}
