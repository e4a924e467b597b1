/*
 * Plays sound effects through a static instance set in Awake: three audio sources play directly,
 * while the crystal sound spawns a copy of a prefab that is destroyed after one second.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource BallSound,GameOver,LevelComplete;
    public GameObject CrystalSound;
    private void Awake()
    {
        Instance = this;
    }
    public void BallTapSound()
    {
        BallSound.Play();
    }
    public void LevelCompleteSound()
    {
        
        LevelComplete.Play();
    }
    public void GameOverSound()
    {
        
        GameOver.Play();
    }
    public void PlayCrystalSound()
    {
        GameObject g = Instantiate(CrystalSound);
        Destroy(g, 1);
    }
}
