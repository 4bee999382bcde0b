/*
 * Runs one stage of the order-matching game. StartGame resolves the stage, builds the current
 * order, the customer view and the customer manager, and shows a blocker until the loading
 * animation ends; SubscribeEvents then hooks the message handlers and the per-frame GameLoop.
 * Player input arrives as messages that fill, clear or submit the current order, and paying
 * customers add money, which is mirrored into UIContext. Each frame GameLoop asks the subclass's
 * win and lose checks whether to end the game or, once per game, stop time and offer a revive.
 * EndGame tears down in a fixed order: screenshot, unsubscribe, depopulate, save, then result
 * messages.
 */
using UnityEngine;
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using Mercury.UI;
using ChainReaction.Util;
using System.Collections.Generic;

public abstract class PatternTypingGameMode : BaseGameMode{
    /// <summary>
    /// Layout values from min through column are copied onto the CustomerViewStatic created in
    /// PopulateData and are not read anywhere else in this class.
    /// </summary>
    public float min;
    public float max;
    public float xDelta;
    public float yBase;
    public float yDelta;
    public float jumpDelta;
    public float moveDuration;
    public int column;
    /// <summary>
    /// Passed with the stage's spawn data to CustomerManager.SetData.
    /// </summary>
    public int poolSize;

    //mode parameter
    public float maxEmptyTime;
    /// <summary>
    /// Completion ratio at which the night switch fires; zero or below disables it.
    /// </summary>
    public float timeToChange;
    public float changeDuration;

    /// <summary>
    /// Seconds between the end of the loading animation and subscribing events; zero or below
    /// subscribes at once.
    /// </summary>
    public float startGameDelay;

    public bool isRevivable = false;

    public string normalBGM;
    public string rushBGM;
    public string moneySFX;
    public string clearSFX;
    public string winSFX;
    public string loseSFX;

    /// <summary>
    /// Offset handed to every Photographer.Capture call.
    /// </summary>
    public Vector2 screenShotOffset = new Vector2(0, 0);

    //data fields
    protected IStage m_currentStage;

    protected OrderTemplate m_orderTemplate;
	protected Order m_currentOrder;

    protected CustomerView m_customerView;
    protected CustomerManager m_customerManager;

	private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt m_money = 0;
    /// <summary>
    /// Writes must go through this property so the UIContext "money" entry stays in step; assigning
    /// m_money directly skips the UI update.
    /// </summary>
    protected int _Money{
        get { return m_money; }
        set {
            m_money = value;
            UIContext.Store("money", (int)m_money);
        }
    }

    private float m_startTimeStamp;
    private bool m_eventHasSubscribed = false;
    private bool m_hasChanged = false;
    /// <summary>
    /// Set once a revive has been used; subclasses can also set it to make GameLoop end the game
    /// instead of prompting.
    /// </summary>
    protected bool m_hasRevived = false;
    /// <summary>
    /// Keeps GameLoop from queueing a second revive prompt while the first is still on screen.
    /// </summary>
    private bool m_isWaitingForRevive = false;

    /// <summary>
    /// Celebrities seen this game, without duplicates; saved in SaveData, and one of them is shown
    /// by EndGame.
    /// </summary>
    private List<Celebrity> m_detectedCelebrity;

    Photographer m_photographer;

    /// <summary>
    /// Modifiers returned by TimeManager.ForceStop, kept so the matching stop can later be removed.
    /// </summary>
    private Mercury.StatSystem.BaseModifier m_pauseHandle;
    protected Mercury.StatSystem.BaseModifier m_reviveHandle;

    protected abstract float GoalRatio { get; }
    protected abstract bool CheckLoseCondition();
    protected abstract bool CheckWinCondition();
    protected abstract void ConfirmRevive();

    public IStage CurrentStage{
        get { return m_currentStage; }
    }

    public override float CompletionRatio
    {
        get { return m_customerManager.Progress; }
    }
    
    public override string CompletionString
    {
        get { return string.Empty; }
    }

    public override string SceneName
    {
        get { return string.Empty; }
    }

    /// <summary>
    /// Fires at most once per game: with timeToChange 0.6, the first frame where progress reaches
    /// 0.6 queues the night message and switches to the rush music, then m_hasChanged blocks any
    /// repeat.
    /// </summary>
    private void CheckNightCondition(){
        if (timeToChange > 0 && CompletionRatio >= timeToChange && !m_hasChanged)
        {
            ChangeToNightMessage startMsg = ChangeToNightMessage.Obtain();
            startMsg.duration = changeDuration;
            Messenger.Instance.QueueMessage(startMsg, 0);

            AudioController.PlayMusic(rushBGM);
            m_hasChanged = true;
        }
    }

    protected virtual void UpdateContext()
    {
        UIContext.Store("game_timer", m_customerManager.RemainingTime);
        UIContext.Store("game_timer_normalized", CompletionRatio);
        UIContext.Store("game_goal_progress", GoalRatio);
        UIContext.Store("current_combo", ComboManager.Instance.CurrentMultiplier);
    }

    private void GameLoop(float dt){
        CheckNightCondition();
        UpdateContext();

        // The lose check runs first; when it is true, the win check is skipped by
        // short-circuiting, so any state the win check would set is left unchanged for that frame.
        if (CheckLoseCondition() || CheckWinCondition())
        {
            if (WinState == WinState.Win)
            {
                EndGame();
            }
            else
            {
                // A loss is turned into a revive prompt only when revives are enabled and none has
                // been used; the loop keeps running during the prompt, so the waiting flag stops
                // repeat prompts.
                if(isRevivable && !m_hasRevived)
                {
                    if(!m_isWaitingForRevive)
                    {
                        WaitForRevive();
                    }
                }
                else
                {
                    EndGame();
                }
            }
        }
    }

    private bool HandlePauseGame(BaseMessage msg)
    {
        PauseGame();
        return false;
    }

    private bool HandleResumeGame(BaseMessage msg)
    {
        ResumeGame();
        return false;
    }

    private bool HandlePutIngredient(BaseMessage msg){
        PutIngredientMessage putMsg = (PutIngredientMessage)msg;
        Ingredient ingredient = Ingredient.Get(putMsg.ingredientId);
        AudioController.Play(ingredient.Audio);
        // The receipt display is refreshed only when AddIngredient reports success.
        if(m_currentOrder.AddIngredient(ingredient)){
            UIContext.Store("displayed_receipt", m_currentOrder, true);
        }

        // Takes at most one opportunistic photo: a 50% chance per ingredient while at least two
        // customers are queued, delayed by a random 0.3 to 0.6 seconds.
        if (!m_photographer.hasCaptured && Random.value < 0.5f && m_customerManager.CustomerOnQueue >= 2)
        {
            CoroutineManager.WaitAndDo(Random.Range(0.3f, 0.6f), ()=> {
                m_photographer.Capture(m_customerView.transform, screenShotOffset);
            });
        }

        return true;
    }

    private bool HandleClearIngredient(BaseMessage msg)
    {
        m_currentOrder.Clear();
        UIContext.Store("displayed_receipt", m_currentOrder, true);
        AudioController.Play(clearSFX);
        return true;
    }

    private bool HandleSubmitIngredient(BaseMessage msg)
    {
        SubmitOrderMessage submitMsg = (SubmitOrderMessage)msg;
        CustomerBehavior customer = submitMsg.targetToServe;
        // A submission counts only if the customer is still ordering, has not finished (progress
        // below 1) and holds an order equal to the current one; on success the current order is
        // cleared, which also plays the clear sound.
        if (customer.IsOrdering && customer.Progress < 1 && customer.Order != null && customer.Order.Compare(m_currentOrder))
        {
            customer.Serve();
            HandleClearIngredient(null);
        }else{
            // Any mismatch breaks the combo and tells the target customer it got the wrong order.
            ComboManager.Instance.Clear();
            WrongOrderMessage wrongOrderMsg = WrongOrderMessage.Obtain();
            wrongOrderMsg.target = customer;
            Messenger.Instance.QueueMessage(wrongOrderMsg,0);
        }
        return true;
    }

    private bool HandleCustomerPay(BaseMessage msg){
        CustomerPayMessage payMsg = (CustomerPayMessage)msg;
        _Money += payMsg.amount;
        AudioController.Play(moneySFX);

        //Google Play Game Achivement Progress
        float totalServed = PlayerPrefs.GetFloat("TotalServedCustomer", 0);
        float progress = ++totalServed;
        Social.ReportProgress("ACHIEVEMENT_ID_SERVED_CUSTOMERS", progress * 0.1f, null);
        PlayerPrefs.SetFloat("TotalServedCustomer", totalServed);
        
        return false;
    }

    private bool HandleCelebrityDetected(BaseMessage msg)
    {
        CelebrityDetectedMessage celebrityMsg = (CelebrityDetectedMessage)msg;

        // The first celebrity detected triggers a photo unless one has already been taken.
        if (m_detectedCelebrity.Count == 0 && !m_photographer.hasCaptured)
        {
            m_photographer.Capture(m_customerView.transform, screenShotOffset);
        }
            

        if (!m_detectedCelebrity.Contains(celebrityMsg.detectedCeleb))
        {
            m_detectedCelebrity.Add(celebrityMsg.detectedCeleb);
        }
        return false;
    }

    private bool HandleConfirmRevive(BaseMessage msg)
    {
        ConfirmRevive();
        return false;
    }

    private bool HandleSkipRevive(BaseMessage msg)
    {
        SkipRevive();
        return false;
    }

    private bool HandleQuitGame(BaseMessage msg)
    {
        EndGame();
        return false;
    }

    /// <summary>
    /// parameter[0] may be a stage object or a stage id string; anything else, a failed lookup or
    /// no parameters falls back to "stage_0".
    /// </summary>
    protected virtual void ExtractParameters(object[] parameter)
    {
        m_currentStage = null;

        if (parameter != null && parameter.Length > 0)
        {
            if (parameter[0] is IStage)
            {
                m_currentStage = parameter[0] as IStage;
            }
            else if (parameter[0] is string)
            {
                m_currentStage = Stage.Get(parameter[0] as string);
            }
        }

        if (m_currentStage == null)
        {
            m_currentStage = Stage.Get("stage_0");
        }
    }

    /// <summary>
    /// Must run after ExtractParameters, because every step reads m_currentStage; it also resets
    /// all per-game flags so one component can play several games.
    /// </summary>
    protected virtual void PopulateData(){
        _Money = 0;

        // When the stage names a bundle, sprites and prefabs are loaded from that path under
        // persistentDataPath before the stage's order template is used.
        if (m_currentStage.Bundle != null)
        {
            string prefabPath = Mercury.Util.Storage.Storage.BuildPath(Application.persistentDataPath, m_currentStage.Bundle);
            Mercury.Util.ResourceManager.LoadAssetsFromBundle(prefabPath, typeof(Sprite), typeof(GameObject));
        }

        //Popluate data
        m_orderTemplate = m_currentStage.OrderTemplate;
        m_currentOrder = new Order(m_orderTemplate);

        // DontSave keeps this runtime object out of saved scenes; DepopulateData destroys it
        // explicitly.
        GameObject customerViewObj = new GameObject("CustomerView");
        customerViewObj.hideFlags = HideFlags.DontSave;
        m_customerView = customerViewObj.AddComponent<CustomerViewStatic>();
        m_customerView.min = min;
        m_customerView.max = max;
        m_customerView.xDelta = xDelta;
        m_customerView.yBase = yBase;
        m_customerView.yDelta = yDelta;
        m_customerView.jumpDelta = jumpDelta;
        m_customerView.moveDuration = moveDuration;
        m_customerView.column = column;

        // The manager is configured with spawn data and reset here but not started;
        // SubscribeEvents starts it, so customers only arrive once input is live.
        m_customerManager = new CustomerManager(m_customerView,m_orderTemplate, maxEmptyTime);
        m_customerManager.SetData(m_currentStage.Spawn, poolSize);
        m_customerManager.Reset();
        ComboManager.Instance.Clear();

        m_hasChanged = false;
        WinState = WinState.None;

        m_hasRevived = false;
        m_isWaitingForRevive = false;
        m_detectedCelebrity = new List<Celebrity>();
        m_photographer = new Photographer(Screen.width, (int)(Screen.width * 0.84615386f));


        //config UIContext
        UIContext.Store("night_ratio",timeToChange);
        // Goal markers are expressed as fractions of Star3, so the third marker is 1.
        UIContext.Store("game_goal_0", m_currentStage.Star1/m_currentStage.Star3);
        UIContext.Store("game_goal_1", m_currentStage.Star2 / m_currentStage.Star3);
        UIContext.Store("game_goal_2", 1f);

        UIContext.Store("stage_name", m_currentStage.Name);
        UIContext.Store("first_clear", false);

        // The background and serving table are set up through messages carrying the stage and its
        // order template.
        SetBackgroundMessage setBackground = SetBackgroundMessage.Obtain();
        setBackground.stage = m_currentStage;
        Messenger.Instance.TriggerMessage(setBackground);

        SetServingTableMessage servingTable = SetServingTableMessage.Obtain();
        servingTable.orderTemplate = m_orderTemplate;
        Messenger.Instance.TriggerMessage(servingTable);
    }

    /// <summary>
    /// Clears the customer pool, destroys the customer view and drops the manager and photographer;
    /// anything needing them must run before this.
    /// </summary>
    protected virtual void DepopulateData()
    {
        UIContext.Remove("night_ratio");
        UIContext.Remove("displayed_receipt");

        Customer.ClearPool();

        GameObject.Destroy(m_customerView.gameObject);
        m_customerManager = null;
        m_photographer = null;

        ComboManager.Instance.Clear();
    }

    /// <summary>
    /// One-shot: it unhooks itself so a later loading animation does not resubscribe a finished
    /// game.
    /// </summary>
    private void FinishLoadingAnimation()
    {
        LoadingUI.ExitLoadingAnimationFinished -= FinishLoadingAnimation;

        if(startGameDelay > 0){
            CoroutineManager.WaitAndDo(startGameDelay, SubscribeEvents);
        }else{
            SubscribeEvents();
        }
    }

    /// <summary>
    /// The blocker is hidden even when the method returns early, so a game that ended during the
    /// start delay does not leave input blocked.
    /// </summary>
    protected virtual void SubscribeEvents(){
        GameObject blocker = GameObjectCache.Get("blocker");
        if(blocker != null){
            blocker.SetActive(false);
        }

        // Skips subscribing if the game has already ended or events are already hooked, which
        // prevents duplicate handlers.
        if (GameState == GameState.GameOver || m_eventHasSubscribed)
        {
            return;
        }

        m_eventHasSubscribed = true;
        IsPausable = true;

        Messenger.Instance.Subscribe<PauseGameMessage>(HandlePauseGame);
        Messenger.Instance.Subscribe<ResumeGameMessage>(HandleResumeGame);
        Messenger.Instance.Subscribe<PutIngredientMessage>(HandlePutIngredient);
        Messenger.Instance.Subscribe<ClearIngredientMessage>(HandleClearIngredient);
        Messenger.Instance.Subscribe<SubmitOrderMessage>(HandleSubmitIngredient);
        Messenger.Instance.Subscribe<CustomerPayMessage>(HandleCustomerPay);
        Messenger.Instance.Subscribe<CelebrityDetectedMessage>(HandleCelebrityDetected);
        Messenger.Instance.Subscribe<ConfirmReviveMessage>(HandleConfirmRevive);
        Messenger.Instance.Subscribe<SkipReviveMessage>(HandleSkipRevive);
        Messenger.Instance.Subscribe<QuitStageMessage>(HandleQuitGame);

        // Removing before adding keeps GameLoop registered only once.
        MercuryGame.Instance.onGameUpdate -= GameLoop;
        MercuryGame.Instance.onGameUpdate += GameLoop;

        m_customerManager.Start();
    }

    /// <summary>
    /// Stops the customer manager and clears the subscribed flag so a later SubscribeEvents can
    /// hook everything again.
    /// </summary>
    protected virtual void UnsubscribeEvents()
    {
        Messenger.Instance.Unsubscribe<PauseGameMessage>(HandlePauseGame);
        Messenger.Instance.Unsubscribe<ResumeGameMessage>(HandleResumeGame);
        Messenger.Instance.Unsubscribe<PutIngredientMessage>(HandlePutIngredient);
        Messenger.Instance.Unsubscribe<ClearIngredientMessage>(HandleClearIngredient);
        Messenger.Instance.Unsubscribe<SubmitOrderMessage>(HandleSubmitIngredient);
        Messenger.Instance.Unsubscribe<CustomerPayMessage>(HandleCustomerPay);
        Messenger.Instance.Unsubscribe<CelebrityDetectedMessage>(HandleCelebrityDetected);
        Messenger.Instance.Unsubscribe<ConfirmReviveMessage>(HandleConfirmRevive);
        Messenger.Instance.Unsubscribe<SkipReviveMessage>(HandleSkipRevive);
        Messenger.Instance.Unsubscribe<QuitStageMessage>(HandleQuitGame);

        MercuryGame.Instance.onGameUpdate -= GameLoop;

        m_customerManager.Stop();
        m_eventHasSubscribed = false;
    }

    /// <summary>
    /// Elapsed time uses unscaled time, so pauses and time stops still count. Money is reported
    /// only on a win, while stars are computed from money regardless of the result.
    /// </summary>
    private void SaveData()
    {
        int gameTime = (int)(Time.unscaledTime - m_startTimeStamp);
        int money = WinState == WinState.Win ? (int)m_money : 0;
        int stars = 0;
        // Read before SetStageScore below, because that call would overwrite the stored score this
        // check depends on.
        bool isFirstTry = SaveGame.GetStageScore(m_currentStage.Id) <= 0 && WinState == WinState.Win;

        // Thresholds are checked from the top: with Star1 100, Star2 200 and Star3 400, money of
        // 250 gives 2 stars.
        if (m_money >= m_currentStage.Star3)
        {
            stars = 3;
        }
        else if (m_money >= m_currentStage.Star2)
        {
            stars = 2;
        }
        else if(m_money >= m_currentStage.Star1){
            stars = 1;
        }

        Analytics.EndContition endType = WinState == WinState.Win ? Analytics.EndContition.win :
                                            WinState == WinState.Lose ? Analytics.EndContition.lose : Analytics.EndContition.quit;

        // Auto-save is suspended while several SaveGame values change, then restored before a
        // single Save call.
        SaveGame.autoSave = false;

        if (WinState == WinState.Win)
        {
            SaveGame.money += m_money;
            SaveGame.SetStageScore(m_currentStage.Id, m_money);
            m_currentStage.SubmitScore(m_money, null);

            Achievement stageAchievement = m_currentStage.Achievement;
            if(stageAchievement != null)
            { stageAchievement.Unlock(); }

            World curWorld = m_currentStage.World;
            
            if (curWorld != null)
            {
                List<Stage> stages = curWorld.GetStages();
                // Clearing the last stage of the world's stage list unlocks the world achievement
                // and reports it at 100.
                if (stages[stages.Count-1].Id == m_currentStage.Id)
                {
                    if(curWorld.Achievement != null)
                    { curWorld.Achievement.Unlock(); }

                    Social.ReportProgress(curWorld.GPGSAchievementId, 100, null);
                }
            }


            if (m_currentStage.NextStage != null)
            {
                SaveGame.latestStage = m_currentStage.NextStage.WorldMapId;

                World toUnlock = m_currentStage.NextStage.World;
                // The next world starts unlocking only when it differs from the current one or the
                // stage has no world.
                if (curWorld == null || !curWorld.Id.Equals(toUnlock.Id))
                {
                    toUnlock.StartUnlock();
                }

                UIContext.Store("first_clear", isFirstTry);
            }
        }

        // Play count and celebrity status are updated for every ending, including losses and
        // quits.
        m_currentStage.AddPlayCount(1);

        for (int i = 0; i < m_detectedCelebrity.Count; i++)
        {
            SaveGame.SetCelebStatus(m_detectedCelebrity[i].Id, true);
        }
        
        SaveGame.autoSave = true;
        SaveGame.Save();

        World world = m_currentStage.World;
        string worldId = world != null ? world.Id : "specialStage";

        AnalyticsManager.SendEndPlay(gameTime, stars, money, SaveGame.stamina, worldId, m_currentStage.Id, isFirstTry, endType);
        if(money > 0) { AnalyticsManager.SendTransactionLog(Analytics.CurrencyType.money, money, Analytics.TransactionSource.completeStage, string.Empty); }
    }

    #region Game Lifecycle
    /// <summary>
    /// Runs only from GameOver, so calling it while a game is in progress does nothing. Input stays
    /// blocked and pausing stays disabled until the loading animation finishes and SubscribeEvents
    /// runs.
    /// </summary>
    public override void StartGame(params object[] parameter)
    {
        if (GameState == GameState.GameOver)
        {
            ExtractParameters(parameter);

            PopulateData();

            LoadingUI.ExitLoadingAnimationFinished += FinishLoadingAnimation;

            GameObject blocker = GameObjectCache.Get("blocker");
            if (blocker != null)
            {
                blocker.SetActive(true);
            }

            IsPausable = false;
            UpdateContext();
            AudioController.PlayMusic(normalBGM);

            GameState = GameState.Run;
            UIEvent.FinishLoading();

            World curWorld = m_currentStage.World;
            // The start event marks a first play when the stage's play count is still zero.
            AnalyticsManager.SendStartPlay(curWorld != null ? curWorld.Id : "specialStage", m_currentStage.Id, m_currentStage.PlayCount == 0);

            m_startTimeStamp = Time.unscaledTime;
            InvokeOnStart();
        }
    }

	/// <summary>
	/// Pausing is allowed only while running and after events are subscribed; the returned handle
	/// is what ResumeGame removes.
	/// </summary>
	public override void PauseGame(){
        if ((GameState == GameState.Run) && IsPausable)
        {
            m_pauseHandle = TimeManager.ForceStop(true);
            GameState = GameState.Pause;
            InvokeOnPause();
        }
	}
	
	public override void ResumeGame(){
        if (GameState == GameState.Pause)
        {
            TimeManager.Remove(m_pauseHandle);
            GameState = GameState.Run;
            InvokeOnResume();
        }
	}

    /// <summary>
    /// Stops time and shows the prompt; ConfirmRevive in the subclass or SkipRevive decides how the
    /// game goes on.
    /// </summary>
    protected void WaitForRevive()
    {
        Messenger.Instance.QueueMessage(ShowRevivePromptMessage.Instance, 0);
        m_isWaitingForRevive = true;
        m_reviveHandle = TimeManager.ForceStop(true);
    }

    protected void SkipRevive() {
        m_isWaitingForRevive = false;
        EndGame();
    }

    /// <summary>
    /// The GameOver guard makes repeat calls harmless, for example a quit message arriving while
    /// the revive prompt is open.
    /// </summary>
    public override void EndGame(){
		if(GameState != GameState.GameOver){
            
			GameState = GameState.GameOver;
			TimeManager.Reset();

            // The screenshot must come before DepopulateData, which destroys the customer view and
            // drops the photographer; an earlier photo is reused if there is one.
            if(!m_photographer.hasCaptured)
                m_photographer.Capture(m_customerView.transform, screenShotOffset, photo =>
                { UIContext.Store("screen_shot", photo); });
            else
                UIContext.Store("screen_shot", m_photographer.Photo);

            UnsubscribeEvents();
            DepopulateData();
            // SaveData runs after teardown but only reads the stage, money, result and celebrity
            // list, which DepopulateData leaves in place.
            SaveData();

			AudioController.StopMusic(AudioController.Instance.musicCrossFadeTime);

			FinishedState state = FinishedState.NONE;
			switch(WinState){
                case WinState.None:
                    state = FinishedState.QUIT;
                break;
                case WinState.Win:
                    state = FinishedState.CLEAR;
                    AudioController.Play(winSFX);
                break;
                case WinState.Lose:
                    state = FinishedState.FAIL;
                    AudioController.Play(loseSFX);
                break;
            }

            // The finished message carries the money score whatever the result, including a quit.
            Messenger.Instance.QueueMessage(new StageFinishedMessage{ stageId = m_currentStage.Id, score = _Money, state = state }, 0);

            if (m_detectedCelebrity.Count > 0)
            {
                ShowCelebrityMessage showCeleb = ShowCelebrityMessage.Obtain();
                // Picks a shown celebrity from the list: with 3 entries the random value falls in
                // 0 to 29 and modulo 3 gives an index from 0 to 2.
                showCeleb.shownCeleb = m_detectedCelebrity[Random.Range(0, m_detectedCelebrity.Count * 10) % m_detectedCelebrity.Count];
                Messenger.Instance.QueueMessage(showCeleb, 0);
            }

            Social.ReportProgress("ACHIEVEMENT_ID_FIRST_PLAY", 100, null);
            InvokeOnEnd();
		}
	}
    #endregion
}
