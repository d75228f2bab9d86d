using UnityEngine;

/// <summary>
/// Game scene: the run state that the game sets and the SDK bridge reads.
/// </summary>
public class SkiGameManager : MonoBehaviour
{
    public static SkiGameManager Instance;

    public bool Started = false;
    public bool NotPlaying = true;
    public bool m_isShowAd_Exit = false;

    private void Awake()
    {
        Instance = this;
    }
}
