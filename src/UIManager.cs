using UnityEngine;

/// <summary>
/// The scene's UI: shows or hides its panels (boss hearts, stage clear, update-level notice) and
/// marks the end of the level.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }
    public GameObject UIHeart;
    public GameObject StageClear;
    public GameObject UIUpdateLevel;
    public bool EndLevel;

    void Awake()
    {
        Instance = this;
    }

    public void SetActiveUIHeart(bool active)
    {
        UIHeart.SetActive(active);
    }

    public void SetEndLevel(bool end)
    {
        EndLevel = end;
    }

    public void SetActiveStageClear(bool active)
    {
        StageClear.SetActive(active);
    }

    public void SetActiveUIUpdateLevel(bool active)
    {
        UIUpdateLevel.SetActive(active);
    }
}
