// The start: plays the engine's part, then turns typed lines into taps and button presses.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The identifier also names a folder under the system temp path, which is created if
        // absent and becomes the save location.
        Application.identifier = "com.example.ballstack";
        Application.persistentDataPath = Directory.CreateDirectory(Path.GetTempPath() + Application.identifier).FullName;
        StartScene();
        UIController ui = GamePlay();
        // The first pass runs an empty command that matches no method, so the opening screen
        // prints before any input is read.
        for (string line = ""; line != null && !Engine.quit; line = Console.ReadLine())
        {
            Command(line);
            Console.WriteLine(Screen(ui));
        }
    }

    public static void StartScene()
    {
        SceneManager.LoadScene("Start");
        Add<ServerController>("ServerController").gameObject.SetActive(true);
        // Frames run until something asks for a scene other than Start.
        while (SceneManager.wanted == "Start")
            Engine.Frame();
    }

    public static UIController GamePlay()
    {
        SoundManager sounds = Add<SoundManager>("SoundManager");
        sounds.BallSound = Add<AudioSource>("BallSound");
        sounds.GameOver = Add<AudioSource>("GameOver");
        sounds.LevelComplete = Add<AudioSource>("LevelComplete");
        sounds.CrystalSound = Add<AudioSource>("CrystalSound").gameObject;
        UIController ui = Add<UIController>("Canvas");
        ui.gameObject.AddComponent<UnityAdsExample>();
        ui.MainDialog = new GameObject("MainDialog");
        ui.HoldImage = new GameObject("HoldImage");
        ui.MyVideoObject = new GameObject("MyVideoObject");
        ui.GameOverDialog = new GameObject("GameOverDialog");
        ui.currentLevel = new Text();
        ui.nextLevel = new Text();
        ui.GameName = new Text();
        ui.fillImage = new Image();
        ui.image = new RawImage();
        // Every reference is assigned before these objects are activated, so their start-up code
        // finds them filled in.
        foreach (Component c in new Component[] { sounds, Add<LevelManager>("LevelManager"), Add<PlayerController>("Player"), ui })
            c.gameObject.SetActive(true);
        ui.MainDialog.SetActive(true);
        ui.HoldImage.SetActive(true);
        return ui;
    }

    /// <summary>
    /// Each call makes a new, separately named game object holding one fresh component.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static void Command(string line)
    {
        string[] words = line.Split(' ');
        // Two words, such as hold 0.5 or wait 2, run the engine for that amount, with the input
        // held only when the first word is hold; an amount that cannot be parsed throws.
        if (words.Length == 2)
        {
            Input.held = words[0] == "hold";
            Engine.Run(float.Parse(words[1]));
            Input.held = false;
            return;
        }
        // Any other line names a parameterless method, such as ReStartMyGame, to call on every
        // component that has one; the scene is copied first, so objects made during the calls are
        // skipped.
        foreach (GameObject g in GameObject.scene.ToArray())
            foreach (Component c in g.components)
                c.GetType().GetMethod(line, Type.EmptyTypes)?.Invoke(c, null);
    }

    public static string Screen(UIController ui)
    {
        // Names of active dialogs follow shown:, and the bar prints with two decimals, e.g. bar
        // 0.50.
        string shown = string.Concat(new[] { ui.MainDialog, ui.HoldImage, ui.MyVideoObject, ui.GameOverDialog }.Where(g => g.activeSelf).Select(g => " " + g.name));
        return $"level {ui.currentLevel.text} next {ui.nextLevel.text} bar {ui.fillImage.fillAmount:0.00} game {ui.GameName.text} shown:{shown}";
    }
}
