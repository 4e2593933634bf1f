using UnityEngine;

/// <summary>
/// Scene singleton for the run's state: the player's HP, the hits taken and the pause flag.
/// </summary>
public class GameData : MonoBehaviour
{
    public static GameData Instance = null;

    public float HP = 100;
    public int BeHit = 0;

    public event System.Action<bool> IsPauseChangeEvent;

    bool isPause = false;
    /// <summary>
    /// IsPauseChangeEvent is raised with the new value only when the value changes.
    /// </summary>
    public bool IsPause
    {
        get { return isPause; }
        set
        {
            if (isPause == value)
                return;
            isPause = value;
            if (IsPauseChangeEvent != null)
            {
                IsPauseChangeEvent(isPause);
            }
        }
    }

    void Awake()
    {
        Instance = this;
    }
}
