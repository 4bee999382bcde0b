using CustomScoreBoard;
using UnityEngine;
using UnityEngine.UI;

public interface IPlayerProfile : IPlayerModel
{
    void LoadToImage(Image image, string url);
}

// The player who has not signed in: the stage reached is the score, the photo a local picture.
public class GuestPlayerProfile : IPlayerProfile
{
    public string ID { get { return string.Empty; } }

    public string PlayerName { get { return "Guest"; } }

    public int Score { get { return SaveGame.latestStage; } }

    public string PhotoURL { get { return "DummyPlayer/Image/photo_guest"; } }

    public Sprite PlayerPicture { get { return Resources.Load<Sprite>(PhotoURL); } }

    public void LoadToImage(Image image, string url)
    {
        image.sprite = Resources.Load<Sprite>(url);
    }
}
