/*
 * While enabled, listens for stage selections and fills the dialog with that stage's goal, price,
 * name and stars. It then hands a PlayStageMessage for the same stage to messageSender.
 */
using Mercury.Event;
using UnityEngine;
using UnityEngine.UI;

public class StartGameConfirmationDialog : MonoBehaviour
{
    public Text highScoreText;
    public MessageSender messageSender;
    public Text StagePrice;
    public Text StagePriceButtonText;
    public Text StageNamePlay;
    public Text StageNameUnlock;
    public GameObject[] Stars;

    void OnEnable()
    {
        // The subscription lasts only while the dialog is enabled, so a disabled dialog does not
        // update on presses.
        Messenger.Instance.Subscribe<StageSelectedMessage>(HandleStageSelected);
    }

    void OnDisable()
    {
        if (Messenger.Instance != null)
        {
            Messenger.Instance.Unsubscribe<StageSelectedMessage>(HandleStageSelected);
        }
    }

    bool HandleStageSelected(BaseMessage message)
    {
        Mercury.Event.StageSelectedMessage parsedMessage =
            (Mercury.Event.StageSelectedMessage)message;

        string stageId = parsedMessage.stageId;
        Stage stage = Stage.Get(stageId);

        highScoreText.text = stage.Goal.ToString();
        StagePrice.text = stage.Price.ToString();
        StagePriceButtonText.text = stage.Price.ToString();
        StageNamePlay.text = stage.Name;
        StageNameUnlock.text = stage.Name;

        PrepareMessage(parsedMessage);
        DisplayStars(stage.TotalStar);
        return false;
    }

    /// <summary>
    /// Turns on the first starCount objects and turns off the rest. With three objects and
    /// starCount 2, Stars[0] and Stars[1] show and Stars[2] hides. A count above the array length
    /// shows all; zero or less shows none.
    /// </summary>
    void DisplayStars(int starCount)
    {
        for (int i = 1; i <= Stars.Length; i++)
        {
            if (i <= starCount)
            {
                Stars[i - 1].SetActive(true);
            }
            else
            {
                Stars[i - 1].SetActive(false);
            }
        }
    }

    void PrepareMessage(StageSelectedMessage parsedMessage)
    {
        PlayStageMessage sentMessage = new PlayStageMessage();
        sentMessage.stageId = parsedMessage.stageId;
        // The message is only stored here; nothing in this class sends it.
        messageSender.messageToSend = sentMessage;
    }

}
