using System.Collections;
using Mercury;
using Mercury.Event;
using UnityEngine;

// The game, a component of the first scene: it opens the main menu, builds the world map when its
// scene loads, plays the stage that a PlayStageMessage names and goes back to the map when it is finished.
public class PatternTypingGame : MercuryGame
{
    public int menuSceneIndex = 1;
    public int mainSceneIndex = 2;
    public string stageForReview;
    public string reviewUsTitle;
    public string reviewUsMessage;
    public string promoPid;

    private AnnouncementBroker m_broker;
    private IStage m_stage;
    private bool m_wasCleared;
    private bool m_isRestarting;
    private bool m_toMainMenu;

    private void Start()
    {
        m_broker = new AnnouncementBroker();
        m_broker.Init(this);
        onSceneChanged += InitWorldMap;

        Messenger.Instance.Subscribe<PlayStageMessage>(HandlePlayStage);
        Messenger.Instance.Subscribe<StageFinishedMessage>(HandleStageFinished);
        UIEvent.OpenMainMenuE += HandleOpenMainMenu;

        m_toMainMenu = true;
        ChangeScene(SceneConstName.MainMenu, OpenMenu);
    }

    private void OnDestroy()
    {
        UIEvent.OpenMainMenuE -= HandleOpenMainMenu;
    }

    private void InitWorldMap(int sceneIdx)
    {
        if (sceneIdx != menuSceneIndex)
        {
            return;
        }
        MapBuilder mapBuilder = FindObjectOfType<MapBuilder>();
        mapBuilder.Init();
        FindObjectOfType<StageSelectManager>().Init(mapBuilder.GetStageHolder());
        FindObjectOfType<StageTravelerManager>().Init();
    }

    private IEnumerator OpenMenu(object[] parameter)
    {
        if (m_toMainMenu)
        {
            UIEvent.OpenMainMenu();
        }
        else
        {
            UIEvent.OpenWorldMap();
            UIEvent.ChangeTravelerPosition((bool)parameter[0], m_stage);
        }
        yield break;
    }

    private bool HandlePlayStage(BaseMessage message)
    {
        PlayStageMessage play = (PlayStageMessage)message;
        IStage stage = (IStage)Stage.Get(play.stageId) ?? SpecialStage.Get(play.stageId);

        if (SaveGame.stamina <= 0)
        {
            NotEnoughStaminaMessage notEnough = new NotEnoughStaminaMessage();
            notEnough.callback = () => Messenger.Instance.TriggerMessage(play);
            Messenger.Instance.TriggerMessage(notEnough);
            return false;
        }
        SaveGame.AddStamina(-1);

        // Played again from the pause window: the running play ends first, and the stage starts again once
        // that end is handled (HandleStageFinished).
        if (ActiveGameMode != null && ActiveGameMode.GameState != GameState.GameOver)
        {
            m_isRestarting = true;
            ActiveGameMode.EndGame();
        }

        m_stage = stage;
        m_wasCleared = stage.Score > 0;

        LoadStageMessage load = new LoadStageMessage();
        load.stageId = stage.Id;
        Messenger.Instance.TriggerMessage(load);

        if (!m_isRestarting)
        {
            ChangeScene(SceneConstName.Gameplay, StartStage, stage);
        }
        return false;
    }

    private IEnumerator StartStage(object[] parameter)
    {
        IStage stage = (IStage)parameter[0];
        BaseGameMode gameMode = Instantiate(stage.GameMode);
        ActiveGameMode = gameMode;
        gameMode.StartGame(stage);
        yield break;
    }

    // Back to menu from the pause window: the stage is quit.
    private void HandleOpenMainMenu()
    {
        if (ActiveGameMode != null && ActiveGameMode.GameState != GameState.GameOver)
        {
            m_toMainMenu = true;
            Messenger.Instance.TriggerMessage(new QuitStageMessage());
        }
    }

    private bool HandleStageFinished(BaseMessage message)
    {
        StageFinishedMessage finished = (StageFinishedMessage)message;
        if (m_isRestarting)
        {
            m_isRestarting = false;
            ChangeScene(SceneConstName.Gameplay, StartStage, m_stage);
            return false;
        }

        bool firstClear = finished.state == FinishedState.CLEAR && !m_wasCleared && m_stage.NextStage != null;
        ActiveGameMode = null;

        Messenger.Instance.TriggerMessage(new PrepareQuitStageMessage());
        if (finished.state != FinishedState.QUIT)
        {
            m_toMainMenu = false;
            Messenger.Instance.TriggerMessage(new QuitStageMessage());
        }

        PlayerTravelerController.changingPosition = firstClear && m_stage.PrevStage != null;
        ChangeScene(SceneConstName.MainMenu, OpenMenu, firstClear);
        return false;
    }
}
