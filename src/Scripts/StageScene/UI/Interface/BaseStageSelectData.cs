using UnityEngine;

public abstract class BaseStageSelectData : MonoBehaviour
{
    public abstract string StageID { get; set; }

    public abstract string WorldMapID { get; set; }
}

public class BaseUIItem : MonoBehaviour
{
}
