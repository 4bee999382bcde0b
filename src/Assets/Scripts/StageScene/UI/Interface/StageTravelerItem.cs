/*
 * Scoreboard item for a traveler marker. It holds the player model and the photo Image, and sets
 * the photo's sprite either directly or from the model's picture.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CustomScoreBoard;

public class StageTravelerItem : MonoBehaviour, IScoreBoardItem
{
    public Image photo;
    IPlayerModel playerModel;

    public Image PlayerPhoto
    {
        get
        {
            return photo;
        }

        set
        {
            photo = value;
        }
    }

    public Text PlayerName
    {
        get
        {
            return null;
        }

        set
        {
        }
    }

    public IPlayerModel PlayerModel
    {
        get
        {
            return playerModel;
        }

        set
        {
            playerModel = value;
        }
    }

    public void SetData(IPlayerModel playerModel, Vector2 position, string currentStageId)
    {
        this.playerModel = playerModel;
    }

    public void SetData(IPlayerModel playerModel)
    {
        this.playerModel = playerModel;
    }

    public void SetImage(Sprite sprite)
    {
        photo.sprite = sprite;
    }

    /// <summary>
    /// Needs a model assigned through SetData or PlayerModel first, because it reads PlayerPicture
    /// from that model.
    /// </summary>
    public void RefreshImage()
    {
        photo.sprite = this.PlayerModel.PlayerPicture;
    }
}
