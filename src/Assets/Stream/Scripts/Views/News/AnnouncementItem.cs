/*
 * Shows one announcement row: SetData copies a MessageModel's title and description into the
 * assigned Text fields, and a click only logs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Message {
  public class AnnouncementItem : MonoBehaviour {
    public Text   Title;
    public Text   Description;
    public Image  Background;

    public AnnouncementItem () { }

    public void SetData (MessageModel model) {
      Title.text = model.Title;
      Description.text = model.Description;
    }

    public void OnClick () {
      Debug.Log("Announcement item on click");
    }
  }
}
