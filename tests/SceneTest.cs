// Base of the tests: a fresh engine, prefs and game statics, the log captured, and objects built as
// a scene file builds them, under an inactive root that Play activates.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    protected readonly StringWriter log = new();
    protected GameObject root;

    protected SceneTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Finel.hit = Finel1.hit = GamePlay.env = UI_Manager.car = UI_Manager.bike = Parking.Success = TimeController.parktest = false;
        Console.SetOut(log);
        Open(0);
    }

    /// <summary>Makes scene index the active one and starts an empty root for its objects.</summary>
    protected void Open(int index)
    {
        SceneManager.LoadScene(index);
        Engine.Frame();
        root = new GameObject("root");
        root.SetActive(false);
    }

    protected void Play()
    {
        root.SetActive(true);
        Engine.Frame();
    }

    protected GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var o = new GameObject(name);
        o.transform.SetParent((parent ?? root).transform);
        o.SetActive(active);
        return o;
    }

    protected T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() => Obj(name, parent, active).AddComponent<T>();

    protected int Logged(string line) => log.ToString().Split('\n').Count(l => l.Trim() == line);
}
