/*
 * Fills a scroll view with announcement rows. HandleAnnouncementData hides the loading item and
 * creates one prefab instance per message under ScrollViewContent. When there are no messages, the
 * loading item becomes a localized "no announcement" text instead. Awake fetches the required
 * AnnoucementUI and creates modelList. MockAnnouncement builds two fixed rows the same way.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Message;

/// <summary>
/// Because this component is required, the GetComponent call in Awake always finds one.
/// </summary>
[RequireComponent(typeof(AnnoucementUI))]
public class AnnouncementController : MonoBehaviour {
  public GameObject               AnnouncementItemPrefab;
  public GameObject               ScrollViewContent;
  public List<MessageModel>       modelList;
  public GameObject               loadingItem;
  public AnnoucementUI            announcementUI;

	/// <summary>
	/// Set true only after a non-empty result has been rendered.
	/// </summary>
	private	bool							announcementDownloaded;

	public AnnouncementController () {
	}

  public void Awake () {
		announcementDownloaded = false;

		announcementUI = GetComponent<AnnoucementUI>();
    modelList = new List<MessageModel>();
  }

	public void HandleAnnouncementData (IMessageResult messageResult) {
		if (messageResult.messages.Count > 0) {
			loadingItem.SetActive(false);
			foreach (IMessageModel model in messageResult.messages) {
				GameObject item = Instantiate(AnnouncementItemPrefab);

				AnnouncementItem uiItem = item.GetComponent<AnnouncementItem>();

				Debug.Log("<color=cyan>Message construction</color>");

				// Only messages without custom data get their text filled. The others still get a
				// row with the prefab's default text. The cast requires the concrete type
				// MessageModel.
				if (string.IsNullOrEmpty(model.CustomData)) {
					uiItem.SetData((MessageModel)model);
				}
				
				// SetParent keeps the world transform by default, which can change local scale
				// under a scaled canvas. Resetting localScale to 1 keeps rows at their prefab
				// size.
				item.transform.SetParent(ScrollViewContent.transform);
				item.transform.localScale = new Vector3(1F, 1F, 1F);
			}

			announcementDownloaded = true;
		} else {
			// On an empty result the loading item stays visible. The localizer's wordId is set
			// too, so it keeps showing the same key rather than its earlier one.
			Text txt = loadingItem.GetComponent<Text>();
			txt.text = Localization.Get("ui.no_announcement");

			UGUITextLocalizer localizer = loadingItem.GetComponent<UGUITextLocalizer>();
			localizer.wordId = "ui.no_announcement";
		}
	}

  /// <summary>
  /// Builds two in-code models and renders them the same way as real data, without calling
  /// HandleAnnouncementData.
  /// </summary>
  private void MockAnnouncement () {
    loadingItem.SetActive(false);
    
    List<MessageModel> mockData = new List<MessageModel>();
    MessageModel model01 = new MessageModel(
      string.Empty,
      "Test Mock",
      string.Empty,
      string.Empty,
      "asdjkhaskdjhasjkhdajkshjkashdjkashdjkhashdkjahsjkdhajkshkaljsdlasjk",
      DateTime.Now,
      DateTime.Now,
      "global"
      );

    MessageModel model02 = new MessageModel(
      string.Empty,
      "Test Mock",
      string.Empty,
      string.Empty,
	  "asdjkhaskdjhasasdasdasdasdasdasdasjkhdajkshjkashdjkashdjkhashdkjahsjkdhajkshkaljsdlasjk",
	  DateTime.Now,
	  DateTime.Now,
      "global"
      );

    mockData.Add(model01);
    mockData.Add(model02);

    foreach (MessageModel model in mockData) {
      GameObject item = Instantiate(AnnouncementItemPrefab);
      AnnouncementItem uiItem = item.GetComponent<AnnouncementItem>();
      uiItem.SetData(model);
      item.transform.SetParent(ScrollViewContent.transform);
      item.transform.localScale = new Vector3(1F, 1F, 1F);
    }
  }
}
