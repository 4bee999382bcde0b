/*
 * Holds ingredient definitions read from the "ingredient" JSON text resource, built into a static
 * id table on the first Get. In the data, each image field is an atlas name and a slice name
 * joined by a dot, and the constructor splits it. The sprite properties load that slice from
 * ResourceManager on every read. Audio and slot name are passed through as plain strings.
 */
using UnityEngine;
using System.Collections.Generic;
using Mercury.Util;

public class Ingredient : IIngredient
{

    static Dictionary<string, Ingredient> s_ingredients;
    static bool s_isInitialized;

    readonly string m_id;
    readonly string m_name;
    readonly string m_spriteAtlas;
    readonly string m_spriteString;
    readonly string m_ctrSpriteAtlas;
    readonly string m_ctrSpriteString;
    readonly string m_effectAtlas;
    readonly string m_effectString;
    readonly string m_audioString;
    readonly string m_slotName;

    /// <summary>
    /// Only the first two dot-separated parts are kept, so "atlas.slice" gives atlas "atlas" and
    /// slice "slice". A value with no dot has no index 1 and throws IndexOutOfRangeException.
    /// </summary>
    Ingredient(JSONObject data)
    {

        m_id = data["ingredient_id"].str;
        m_name = data["ingredient_name"].str;
        var tmpStr = data["img"].str.Split('.');
        m_spriteAtlas = tmpStr[0];
        m_spriteString = tmpStr[1];
        tmpStr = data["container_img"].str.Split('.');
        m_ctrSpriteAtlas = tmpStr[0];
        m_ctrSpriteString = tmpStr[1];
        tmpStr = data["effect_img"].str.Split('.');
        m_effectAtlas = tmpStr[0];
        m_effectString = tmpStr[1];
        m_audioString = data["audio"].str;
        m_slotName = data["slot_name"].str;
    }


    public static Ingredient Get(string id)
    {
        if (!s_isInitialized)
        {
            Init();
        }
        Ingredient result = null;
        s_ingredients.TryGetValue(id, out result);
        return result;
    }

    /// <summary>
    /// Rebuilds the table from scratch. A duplicate ingredient_id throws in Add before
    /// s_isInitialized is set, so Get will run Init again.
    /// </summary>
    public static void Init()
    {
        s_ingredients = new Dictionary<string, Ingredient>();
        var textAsset = ResourceManager.Load<TextAsset>("ingredient");
        JSONObject ingredients = new JSONObject(textAsset.text);
        for (int i = 0; i < ingredients.Count; i++)
        {
            Ingredient ingredient = new Ingredient(ingredients[i]);
            s_ingredients.Add(ingredient.Id, ingredient);
        }
        s_isInitialized = true;
    }


    public string Id
    {
        get { return m_id; }
    }

    public string Name
    {
        get { return m_name; }
    }

    public Sprite Image
    {
        get { return ResourceManager.LoadSpriteSlice(m_spriteAtlas, m_spriteString); }
    }

    public Sprite ContainerImage
    {
        get { return ResourceManager.LoadSpriteSlice(m_ctrSpriteAtlas, m_ctrSpriteString); }
    }

    public Sprite Effect
    {
        get { return ResourceManager.LoadSpriteSlice(m_effectAtlas, m_effectString); }
    }

    public string Audio
    {
        get { return m_audioString; }
    }

    public string SlotName
    {
        get { return m_slotName; }
    }
}
