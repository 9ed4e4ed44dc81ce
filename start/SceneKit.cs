// Helpers the scene builders use to lay out objects as a scene file would: create, parent, add components.
using UnityEngine;

public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // worldPositionStays false keeps the new object's default local transform, so it
            // starts at its parent's origin.
            go.transform.SetParent(parent, false);
        }
        // Activation is set after parenting, so an object asked to be inactive is inactive
        // whatever its parent is.
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static CanvasGroup Group(string name, float alpha, Transform parent = null, bool active = true)
    {
        CanvasGroup g = Add<CanvasGroup>(name, parent, active);
        g.alpha = alpha;
        return g;
    }

    public static AudioSource Sound(string name, Transform parent = null, float seconds = 1f)
    {
        AudioSource s = Add<AudioSource>(name, parent);
        // The silent mono clip runs at 44100 Hz with seconds × 44100 samples: the default 1 s
        // gives 44100 samples.
        s.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        return s;
    }
}
