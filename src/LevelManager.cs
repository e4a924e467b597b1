/*
 * Builds the current level from the saved level number as a stack of platforms, each a ring of
 * parts with random dark ones.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;
    public int parts = 8;
    public List<bool[]> platforms;
    private System.Random random = new();

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        InstantiateLevel();
    }
    // a platform is a ring of parts, true for a dark one
    public void InstantiateLevel()
    {
        int level = PlayerPrefs.GetInt(Const.CURRENT_LEVEL, Const.LEVEL_COUNT);
        platforms = new List<bool[]>();
        // Level 1 gives 6 platforms with no dark parts; level 3 gives 10, each with at most 2 dark
        // parts, fewer when a random pick repeats.
        for (int i = 0; i < 4 + level * 2; i++)
        {
            bool[] platform = new bool[parts];
            for (int dark = 1; dark < level && dark <= parts / 2; dark++)
                platform[random.Next(parts)] = true;
            platforms.Add(platform);
        }
    }
}
