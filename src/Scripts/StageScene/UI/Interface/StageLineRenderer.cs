/*
 * Draws a line through one holder's stage buttons by copying their world positions, in stageList
 * order, into a UILineRenderer once at Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class StageLineRenderer : MonoBehaviour
{
    public StagesHolder holder;
    public List<Vector2> pos;
    UILineRenderer lineRenderer;
	
    void Start()
    {
        lineRenderer = gameObject.GetComponent<UILineRenderer>();
        // holder.stageList must already be filled when Start runs.
        pos = new List<Vector2>();
        foreach (StageSelectItem item in holder.stageList)
        {
            pos.Add(item.GetComponent<RectTransform>().position);
        }

        lineRenderer.Points = pos.ToArray();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
