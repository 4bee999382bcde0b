/*
 * One stage button on the map. Awake derives its stage id from the lowercased object name. SetData
 * and the lock methods then set its display number, world-map id, sprite and label, and decide
 * whether pressing it sends a StageSelectedMessage.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectItem : BaseStageSelectData
{
    public int DisplayID;

    [SerializeField] string stageID;

    [SerializeField] string worldMapID;

    [SerializeField]
    public Text text;

    [SerializeField]
    bool isUnlocked;

    Button selectButton;

    public Sprite Locked;
    public Sprite ZeroStar;
    public Sprite OneStar;
    public Sprite TwoStars;
    public Sprite ThreeStars;

    public Image image;

    public int Stars;

    public override string StageID
    {
        get
        {
            return stageID;
        }

        set
        {
            stageID = value;
        }
    }

    public override string WorldMapID
    {
        get
        {
            return worldMapID;
        }

        set
        {
            worldMapID = value;
        }
    }

    void Awake()
    {
        selectButton = GetComponent<Button>();
        // The lowercased object name always replaces any serialized stageID; an object named
        // "Stage_4" gets "stage_4".
        stageID = gameObject.name.ToLower();

        if (text == null)
        {
            // Falls back to a child Text until StageSelectManager hands over the placed label
            // through SetText.
            text = GetComponentInChildren<Text>();
        }

        GetComponent<CanvasRenderer>().EnableRectClipping(Camera.main.pixelRect);
    }

    public void SetData(int displayID, string worldMapID)
    {

        this.DisplayID = displayID;
        text.text = string.Empty;
        this.WorldMapID = worldMapID;
    }

    public void SetText(Text instantiatedText)
    {
        text = instantiatedText;
    }

    public void UnlockStage(int starCount)
    {
        Stars = starCount;
        isUnlocked = true;
        selectButton.interactable = true;
        // Counts 0 to 3 each pick a sprite. Any other count leaves the current sprite unchanged,
        // while Stars, the button and the label still update.
        switch (starCount)
        {
            case 0:
                image.sprite = ZeroStar;
                break;
            case 1:
                image.sprite = OneStar;
                break;
            case 2:
                image.sprite = TwoStars;
                break;
            case 3:
                image.sprite = ThreeStars;
                break;
        }

        this.text.text = this.DisplayID.ToString();
    }

    public void LockStage(bool canBuy)
    {
        // A buyable stage counts as unlocked and clickable with the zero-star sprite, so a press
        // can reach the buy option. Otherwise the stage is locked, not interactable and unlabeled.
        if(canBuy)
        {
            isUnlocked = true;
            selectButton.interactable = true;
            image.sprite = ZeroStar;
            this.text.text = this.DisplayID.ToString();
        } else
        {
            isUnlocked = false;
            selectButton.interactable = false;
            image.sprite = Locked;
            this.text.text = string.Empty;
        }
    }

    void OnBecameVisible()
    {
        Debug.Log("Visible");
        text.gameObject.SetActive(true);
    }

    void OnBecameInvisible()
    {
        Debug.Log("Invisible");
        text.gameObject.SetActive(false);
    }

    public void OnPressed()
    {
        // Locked stages ignore presses. Unlocked ones broadcast their stageID, which
        // StageSelectUImanager and StartGameConfirmationDialog handle.
        if (isUnlocked)
        {
            Mercury.Event.StageSelectedMessage data = new Mercury.Event.StageSelectedMessage();
            data.stageId = stageID;
            Mercury.Event.Messenger.Instance.TriggerMessage(data);
        }
    }
  
}
