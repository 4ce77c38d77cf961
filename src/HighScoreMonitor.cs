using UnityEngine;

/// <summary>
/// Pooled marker showing a friend's score and picture where the run reaches that score.
/// </summary>
public class HighScoreMonitor : PooledObject
{
    public UILabel scoreLabel;
    public UITexture pictureTexture;

    public void SetScore(long score)
    {
        scoreLabel.text = score.ToString();
    }

    public void SetTexture(Texture2D texture)
    {
        pictureTexture.mainTexture = texture;
    }
}
