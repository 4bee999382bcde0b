/*
 * Map section that takes its layout height from SetData and caches the first StagesHolder found on
 * itself or its children.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LayoutElement))]
public class MapItem : MonoBehaviour
{

    public float spriteHeight;
    public StagesHolder holder;

    public void SetData(float spriteHeight)
    {
        GetComponent<LayoutElement>().minHeight = spriteHeight;
        holder = GetComponentInChildren<StagesHolder>();
    }


}
