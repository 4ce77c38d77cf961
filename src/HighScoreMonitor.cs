using UnityEngine;

/// <summary>
/// Pooled marker showing a friend's score and picture where the run reaches that score.
/// </summary>
public class HighScoreMonitor : PooledObject
{
    public UILabel scoreLabel;
    public UITexture pictureTexture;

    // A placed marker stays in the spawner's set until it is disposed, so the way to the main menu clears it.
    private void OnEnable()
    {
        FriendScoreObjectSpawner.Instance.spawnedMonitors.Add(this);
    }

    private void OnDisable()
    {
        FriendScoreObjectSpawner.Instance.spawnedMonitors.Remove(this);
    }

    public void SetScore(long score)
    {
        scoreLabel.text = score.ToString();
    }

    public void SetTexture(Texture2D texture)
    {
        pictureTexture.mainTexture = texture;
    }
}
