using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Scene singleton of the player's UI: the injured overlay.
/// </summary>
public class GamePlayerUIControllor : MonoBehaviour
{
    public static GamePlayerUIControllor Instance = null;

    public Image injuredImage;
    public float injuredShowTime = 0.3f;

    void Awake()
    {
        Instance = this;
    }

    public void ShowGetInjuredEffect()
    {
        StartCoroutine(IEShowInjured());
    }

    IEnumerator IEShowInjured()
    {
        injuredImage.gameObject.SetActive(true);
        yield return new WaitForSeconds(injuredShowTime);
        injuredImage.gameObject.SetActive(false);
    }
}
