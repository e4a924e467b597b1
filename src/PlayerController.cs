/*
 * Moves the ball each frame as the stack turns at a steady rate; each bounce or smash interval
 * either taps or, while held, breaks the platform part under the ball. A dark part stops play with
 * a loss, and breaking the last platform reports a win and starts again from the first. Nothing
 * happens until ReStartMyGame is called.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;
    public static bool hold;
    /// <summary>
    /// Both are called without a null check, so handlers must be attached before the first smash.
    /// </summary>
    public static System.Action<string> UpdateLevelInfo;
    public static System.Action<float, float> UpdateLevelBar;
    public float turnSpeed = 120, bounceTime = 0.5f, smashTime = 0.1f;
    private float angle, time;
    private int broken;
    private bool playing;

    private void Awake()
    {
        Instance = this;
    }
    public void ReStartMyGame()
    {
        broken = 0;
        playing = true;
    }
    private void Update()
    {
        hold = playing && Input.GetMouseButton(0);
        angle = (angle + turnSpeed * Time.deltaTime) % 360;
        time += Time.deltaTime;
        if (!playing || time < (hold ? smashTime : bounceTime))
            return;
        time = 0;
        if (!hold)
        {
            SoundManager.Instance.BallTapSound();
            return;
        }
        var stack = LevelManager.Instance.platforms;
        bool[] parts = stack[broken];
        // At 100 degrees with 8 parts the index is 2, and because the angle stays below 360 the
        // index stays in range.
        if (parts[(int)(angle / 360 * parts.Length)])
        {
            playing = false;
            SoundManager.Instance.GameOverSound();
            UpdateLevelInfo(Const.LOSE);
            return;
        }
        SoundManager.Instance.PlayCrystalSound();
        UpdateLevelBar(++broken, stack.Count);
        if (broken == stack.Count)
        {
            broken = 0;
            SoundManager.Instance.LevelCompleteSound();
            UpdateLevelInfo(Const.WIN);
        }
    }
}
