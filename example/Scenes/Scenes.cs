// The scenes the player builds in code, in place of the project's Unity scenes: each game's file
// registers its scenes (build index and name) and the prefabs its asset bundles hold. Art and sound
// are blank placeholders.
using System;
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterLauncher();
    static partial void RegisterSpaceGuard();
    static partial void RegisterMonsterHunt();
    static partial void RegisterFruit();
    static partial void RegisterEndless();
    static partial void RegisterTowerDefence();

    public static void Register()
    {
        RegisterLauncher();
        RegisterSpaceGuard();
        RegisterMonsterHunt();
        RegisterFruit();
        RegisterEndless();
        RegisterTowerDefence();
    }

    /// <summary>A new object under the parent, at a local position.</summary>
    public static GameObject Obj(string name, GameObject parent = null, Vector3 pos = default, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = pos;
        go.SetActive(active);
        return go;
    }

    /// <summary>Adds a component and sets its fields.</summary>
    public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        var c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    public static T Child<T>(GameObject parent, string name, Action<T> set = null, Vector3 pos = default, bool active = true) where T : Component =>
        Obj(name, parent, pos, active).Add(set);

    public static Texture2D Blank(string name) => new Texture2D(2, 2) { name = name };
    public static Sprite BlankSprite(string name) => new Sprite { name = name, texture = Blank(name) };
    public static AudioClip Clip(string name) => new AudioClip { name = name };

    /// <summary>The main camera (tag MainCamera) with an AudioSource, as the scripts find it.</summary>
    public static Camera MainCamera(Vector3 pos = default)
    {
        var cam = Obj("Main Camera", null, pos).Add<Camera>();
        cam.gameObject.tag = "MainCamera";
        cam.gameObject.Add<AudioSource>();
        return cam;
    }

    /// <summary>The gun's crosshair, on an NGUI root: the gun moves it in its units (1/360).</summary>
    public static GameObject GunCrosshair()
    {
        var crosshair = Obj("Crosshair", Obj("GunUI"));
        crosshair.transform.parent.localScale = Vector3.one / 360f;
        return crosshair;
    }
}
