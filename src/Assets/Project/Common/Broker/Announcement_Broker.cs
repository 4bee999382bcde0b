/*
 * Decides, on each scene change reported by the game passed to Init, whether to queue an in-app
 * purchase offer or a review prompt. Init copies settings from the game and subscribes
 * ShowAnnouncement before UpdateSceneIndex, so the checks still see the previous scene index and
 * can detect a return from the game scene to the menu. The offer is checked first. Accepting it
 * subscribes to the IAPManager purchase events, and each outcome handler removes all three.
 * PlayerPrefs flags keep each prompt from coming back once it has been answered, and a
 * ForceShowIapOfferMessage opens the offer under its own flag key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnnouncementBroker {
  // Indices
  private int   m_menuSceneIndex;
  private int   m_mainSceneIndex;

  // Strings/Texts
  private string  m_minStage;
  private string  m_reviewUsTitle;
  private string  m_reviewUsMessage;
  private string  m_promoPid;

  // Dynamic values
  private int           m_currentSceneIdx;
  private UIDialogWindow m_offerDialog;
  private string        m_offerKey;

  /// <summary>
  /// True once the stage named by m_minStage has a positive score.
  /// </summary>
  private bool _IsPastMinStage { get { return Stage.Get(m_minStage).Score > 0; } }

  /// <summary>
  /// m_currentSceneIdx still holds the scene being left, because UpdateSceneIndex runs after this
  /// check. With main 2 and menu 1, a change from scene 2 to scene 1 gives true.
  /// </summary>
  private bool IsFromInGame (int sceneIdx) {
    // Recorded lastSceneIdx == mainSceneIdx, which mean I'm in game...
    return m_currentSceneIdx == m_mainSceneIndex
      // ... and now I'm go back
      && m_menuSceneIndex == sceneIdx;
  }

  /// <summary>
  /// The "has_reviewed" flag defaults to 0, so the prompt is allowed until it is set.
  /// </summary>
  private bool IsValidForReview (int sceneIdx) {
    return IsFromInGame(sceneIdx)
      && PlayerPrefs.GetInt("has_reviewed", 0) == 0
      && _IsPastMinStage;
  }

  /// <summary>
  /// The store link is built from the app's bundle identifier. Opening it also sets the review
  /// flag.
  /// </summary>
  private void OpenPlayStore () {
    string path = "market://details?id=" + Application.bundleIdentifier;
    Application.OpenURL(path);
    MarkReviewed();
  }

  private void MarkReviewed () {
    PlayerPrefs.SetInt("has_reviewed", 1);
  }

  /// <summary>
  /// Both answers set "has_reviewed", so after either one the prompt is not queued again.
  /// </summary>
  private void ShowReviewUs () {
    Mercury.Event.Messenger.Instance.QueueMessage(new ShowReviewUsMessage {
      yesCB = OpenPlayStore, noCB = MarkReviewed
    });
  }

  /// <summary>
  /// Uses the same scene and stage rules as the review prompt, but checks the "has_offered" flag.
  /// </summary>
  private bool IsValidForOffer (int sceneIdx) {
    return IsFromInGame(sceneIdx)
      && PlayerPrefs.GetInt("has_offered", 0) == 0
      && _IsPastMinStage;
  }

  private bool IsValidForUnlockChapterOffer () {
    // Disable for now.
    return false;
  }

  /// <summary>
  /// All three handlers are removed so later purchases do not reach this broker. Only success sets
  /// the offer key and closes the stored dialog.
  /// </summary>
  private void OnPurchaseSuccess (Fentaza.IAP.IAPItemResult result) {
    IAPManager.OnPurchaseSuccess -= OnPurchaseSuccess;
    IAPManager.OnPurchaseCancelled -= OnPurchaseCancelled;
    IAPManager.OnPurchaseFailed -= OnPurchaseFailed;

    PlayerPrefs.SetInt(m_offerKey, 1);

    if (m_offerDialog != null) {
      m_offerDialog.Deactivate();
    }
    m_offerDialog = null;
  }

  /// <summary>
  /// Cancelling leaves the offer key unset, so a "has_offered" offer can appear again on a later
  /// return from the game.
  /// </summary>
  private void OnPurchaseCancelled (Fentaza.IAP.IAPItemResult result) {
    IAPManager.OnPurchaseSuccess -= OnPurchaseSuccess;
    IAPManager.OnPurchaseCancelled -= OnPurchaseCancelled;
    IAPManager.OnPurchaseFailed -= OnPurchaseFailed;
    m_offerDialog = null;
  }

  private void OnPurchaseFailed (Fentaza.IAP.IAPItemResult result) {
    IAPManager.OnPurchaseSuccess -= OnPurchaseSuccess;
    IAPManager.OnPurchaseCancelled -= OnPurchaseCancelled;
    IAPManager.OnPurchaseFailed -= OnPurchaseFailed;
    m_offerDialog = null;
  }

  /// <summary>
  /// The handlers are added before Purchase so that an outcome raised during the call is still
  /// caught. The dialog is kept so that a successful purchase can close it.
  /// </summary>
  private void AcceptOffer (UIDialogWindow offerDialog) {
    IAPManager.OnPurchaseSuccess += OnPurchaseSuccess;
    IAPManager.OnPurchaseCancelled += OnPurchaseCancelled;
    IAPManager.OnPurchaseFailed += OnPurchaseFailed;
    m_offerDialog = offerDialog;
    IAPManager.Purchase(m_promoPid);
  }

  private void DeclineOffer () {
    PlayerPrefs.SetInt(m_offerKey, 1);
  }

  /// <summary>
  /// The key stored here is the flag that the success and decline handlers set later. A forced
  /// offer can therefore track its own flag apart from "has_offered".
  /// </summary>
  private void ShowOffer (string offerKey) {
    m_offerKey = offerKey;

    IapItem item = IapItem.Get(m_promoPid);

    Mercury.Event.Messenger.Instance.QueueMessage(new ShowIapOfferMessage {
      declineTitle = Localization.Get("confirmation.decline.title"),
      declineMessage = Localization.Get("confirmation.decline.message"),
      imgUrl = Localization.Get("confirmation.offer_3000.img"),
      pidOri = "com.cookingblitz.55gold",
      pidDsc = m_promoPid,
      acceptCallback = AcceptOffer,
      declineCallback = DeclineOffer,
    });
  }

  /// Need to set has_offered as 1 once confirmation closed
  private void ShowOffer () {
    ShowOffer("has_offered");
  }

  /// <summary>
  /// The flag key comes from the forced message rather than "has_offered".
  /// </summary>
  private bool OnForceShowOffer (Mercury.Event.BaseMessage msg) {
    string offerKey = ((ForceShowIapOfferMessage)msg).offerKey;
    ShowOffer(offerKey);
    return false;
  }

  private void OnGetNews (Message.IMessageResult messageResult) {
    IList<Message.IMessageModel> data = messageResult.messages;
    if (data.Count > 0) {
      UIEvent.OpenAnnouncementWindow();
    }
  }

  /// <summary>
  /// The review prompt is tried only when the offer is not valid, so the two are never queued on
  /// the same scene change.
  /// </summary>
  private void ShowAnnouncement (int sceneIdx) {
    if (IsValidForOffer(sceneIdx)) {
      ShowOffer();
    }
    else if (IsValidForReview(sceneIdx)) {
      ShowReviewUs();
    }
  }

  private void OnOpenWorldMap () {
    UIEvent.OpenWorldMapE -= OnOpenWorldMap;
  }

  private void UpdateSceneIndex (int sceneIdx) {
    m_currentSceneIdx = sceneIdx;
  }

  /// <summary>
  /// Keep ShowAnnouncement subscribed before UpdateSceneIndex. Multicast delegates run in the order
  /// they were added, so swapping them would make IsFromInGame compare against the new scene.
  /// </summary>
  public void Init (PatternTypingGame game) {
    // Copy
    m_menuSceneIndex = game.menuSceneIndex;
    m_mainSceneIndex = game.mainSceneIndex;
    m_minStage = game.stageForReview;
    m_reviewUsTitle = game.reviewUsTitle;
    m_reviewUsMessage = game.reviewUsMessage;
    m_promoPid = game.promoPid;

    // Fire events from game!
    game.onSceneChanged += ShowAnnouncement;
    game.onSceneChanged += UpdateSceneIndex;

    UIEvent.OpenWorldMapE += OnOpenWorldMap;
    Mercury.Event.Messenger.Instance.Subscribe<ForceShowIapOfferMessage>(OnForceShowOffer);
  }

  /// <summary>
  /// Removes the messenger subscription, but only while a messenger instance still exists.
  /// </summary>
  ~AnnouncementBroker () {
    if (Mercury.Event.Messenger.Instance != null) {
      Mercury.Event.Messenger.Instance.Unsubscribe<ForceShowIapOfferMessage>(OnForceShowOffer);
    }
  }
}
