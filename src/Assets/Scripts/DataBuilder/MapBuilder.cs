/*
 * Builds the world map by creating one map prefab per World under mapParent and sizing each one.
 * It then hands out their stage holders in that same order for stage setup.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapBuilder : MonoBehaviour
{
    public List<MapItem> MapItems;
    public RectTransform mapParent;


    public void Init()
    {
        MapItems = new List<MapItem>();
        World[] worlds = World.GetAll();
        // Walks the worlds from last to first, so MapItems and GetStageHolder list them in the
        // reverse of World.GetAll order.
        for (int i = worlds.Length - 1; i >= 0; i--)
        {
            GameObject mapGO = Instantiate(worlds[i].Prefab);
            mapGO.transform.SetParent(mapParent);
            MapItem item = mapGO.GetComponent<MapItem>();
            MapItems.Add(item);
            item.SetData(worlds[i].Height);   
        }
    }

    public List<StagesHolder> GetStageHolder()
    {
        List<StagesHolder> stagesHolder = new List<StagesHolder>();
        foreach (MapItem mapItem in MapItems)
        {
            stagesHolder.Add(mapItem.holder);
        }
        return stagesHolder;
    }
}
