using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from fresh PlayerPrefs and input, with the example's scene builders
/// registered, and reads what the game logged.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(Log);
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(7);
        Time.timeScale = 1;
        AudioListener.volume = 1;
        foreach (var axis in new[] { "Vertical", "Horizontal", "LookAround" }) CrossPlatformInputManager.SetAxis(axis, 0);
        Host.SetScreen(1280, 720);
        Host.Mouse(0, 0, false);
        Host.Touch();
        UI.button = null;
        UI.butt = 0;
        Heyzap.HeyzapAds.fill = true;
    }

    public void Dispose() => Console.SetOut(console);

    // Runs typed commands as the example does; returns what they showed.
    protected static string Run(params string[] lines) =>
        string.Join("\n", lines.Select(Commands.Run).Where(s => s != null));

    protected static GameObject Obj(string name) => Scenes.Named[name];
    protected static T Get<T>(string name) => Obj(name).GetComponent<T>();
    protected static Control Control => Get<Control>("Control");
    protected static GameController Game => Get<GameController>("GameController");
    protected static PlayerController Pc => Get<PlayerController>("FPSController");

    // A clone of a prefab the scene made, set on the ground.
    protected static GameObject Spawn(string prefab, float x, float z) =>
        (GameObject)UnityEngine.Object.Instantiate(Obj(prefab), new Vector3(x, 0.5f, z), Quaternion.identity);

    // Every live object of that name.
    protected static GameObject[] All(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();

    protected void City(string scene = "game1") => Run("load " + scene);

    // Stops the pedestrians, traffic and patrols, which wander into aim zones and chase at random;
    // the parked car stays.
    protected static void Quiet()
    {
        foreach (var spawner in new MonoBehaviour[] { Get<Res_Man>("res_man"), Get<Res_Car>("res_car"), Get<GenerateCops>("GenerateCops"), Get<spawnbotonwp>("spawnbotonwp") })
            spawner.enabled = false;
        foreach (var walker in UnityEngine.Object.FindObjectsOfType<Ai_Man>()) UnityEngine.Object.Destroy(walker.gameObject);
        foreach (var car in UnityEngine.Object.FindObjectsOfType<Car>().Where(c => c.name != "ParkedCar")) UnityEngine.Object.Destroy(car.gameObject);
    }

    // Ten more linked waypoints far from the player, so that a 1-in-k spawner surely places something.
    protected static void FarWaypoints()
    {
        for (int i = 0; i < 10; i++)
        {
            var far = new GameObject("FarWP") { tag = "WP" };
            far.transform.position = new Vector3(100 + 10 * i, 0, 100);
            far.AddComponent<WP>().next_wps.Add(far);
        }
    }

    protected void NoErrors() => Assert.DoesNotContain("Exception", Log.ToString());
}
