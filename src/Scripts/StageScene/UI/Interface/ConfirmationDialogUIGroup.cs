using Mercury.Event;
using UnityEngine;

// The selected stage's dialog: the buy view while the stage can be bought, else the play view.
public class ConfirmationDialogUIGroup : UIDialogWindow
{
    public GameObject buyGroup;
    public GameObject playGroup;

    public bool ShowCanBuy;

    private string m_stageId;

    private void OnEnable()
    {
        Messenger.Instance.Subscribe<StageSelectedMessage>(HandleStageSelected);
    }

    private void OnDisable()
    {
        if (Messenger.Instance != null)
        {
            Messenger.Instance.Unsubscribe<StageSelectedMessage>(HandleStageSelected);
        }
    }

    private bool HandleStageSelected(BaseMessage message)
    {
        m_stageId = ((StageSelectedMessage)message).stageId;
        return false;
    }

    public override void Activate()
    {
        buyGroup.SetActive(ShowCanBuy);
        playGroup.SetActive(!ShowCanBuy);
        base.Activate();
    }

    public void BuyStage()
    {
        if (Stage.Get(m_stageId).Buy())
        {
            UIEvent.StagePurchased(m_stageId);
            ShowCanBuy = false;
            Activate();
        }
    }
}
