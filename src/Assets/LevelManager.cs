/*
 * Holds crossfade transition settings and a day-cycle time, and loads scenes by build index. Each
 * Awake overwrites the static Instance, which is null until one has woken. DayCycleTime changes
 * only through SetDayCycleTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    [Header("Transitions")]
    [SerializeField] private Animator crossfadeAnimator;
    [SerializeField] private float sleepingTransitionTime = 1f;
    [SerializeField] private float sceneTransitionTime = 1f;

    public static LevelManager Instance { get; private set; }

    public Animator CrossfadeAnimator => crossfadeAnimator;
    public float SleepingTransitionTime => sleepingTransitionTime;
    public float SceneTransitionTime => sceneTransitionTime;

    // Time of the level's day cycle, from 0 to 1
    public float DayCycleTime { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void SetDayCycleTime(float time) => DayCycleTime = time;

    public void LoadScene(int index) => SceneManager.LoadScene(index);
}
