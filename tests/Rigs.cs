// Shared rigs: the stage floor (enemy and weapon rigs) and, for the boss tests, components added and wired as a scene file holds them.
using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public abstract class SceneRig : EngineTest
{
    // The stage floor, 400 wide, its top at y 0, on the given layer.
    internal static void Floor(int layer)
    {
        GameObject floor = Obj("Floor");
        floor.tag = "Floor";
        floor.layer = layer;
        BoxCollider fb = floor.AddComponent<BoxCollider>();
        fb.center = new Vector3(0, -0.5f, 0);
        fb.size = new Vector3(400, 1, 40);
    }

    // Adds a component as a scene file holds it: list fields start empty, not null.
    protected static T Comp<T>(GameObject go, bool enabled = true) where T : Component
    {
        T c = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
            {
                f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }
        if (c is Behaviour b)
        {
            b.enabled = enabled;
        }
        return c;
    }

    protected static T Comp<T>(string name, Transform parent = null, bool active = true, bool enabled = true) where T : Component
    {
        return Comp<T>(Obj(name, parent, active), enabled);
    }

    // Wires what the scene file wires and a test need not place: each still-empty reference of
    // these kinds gets its own object (game objects start inactive), sound or clip.
    protected static T Wire<T>(T c) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object old = f.GetValue(c);
            Type t = f.FieldType;
            if (old != null && !(old is List<AudioClip> clips && clips.Count == 0) && !(old is List<float> fl && fl.Count == 0))
            {
                continue;
            }
            object v = t == typeof(GameObject) ? Off(f.Name)
                : t == typeof(Transform) ? Obj(f.Name).transform
                : t == typeof(AudioSource) ? Sound(f.Name, c.transform)
                : t == typeof(AudioClip) ? Clip(f.Name)
                : t == typeof(List<AudioClip>) ? Many(6, i => Clip(f.Name + i))
                : t == typeof(List<float>) ? new List<float> { 0.5f, 0.5f, 0.5f, 0.5f }
                : t == typeof(bool[]) ? new bool[2]
                : t == typeof(MeshRenderer) ? Rend(Color.white)
                : t == typeof(ParticleSystem) || t == typeof(Slider) || t == typeof(Image) || t == typeof(TMP_Text) || t == typeof(CanvasGroup)
                    || t == typeof(LaserScript) || t == typeof(Light) || t == typeof(BoxCollider) || t == typeof(PSMeshRendererUpdater)
                    ? Obj(f.Name).AddComponent(t == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : t)
                : (object)null;
            if (v != null)
            {
                f.SetValue(c, v);
            }
        }
        return c;
    }

    // Links the scene's other scripts: each still-empty field of a given object's type gets it.
    protected static T Link<T>(T c, params object[] refs) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object r = f.GetValue(c) == null ? Array.Find(refs, o => o.GetType() == f.FieldType) : null;
            if (r != null)
            {
                f.SetValue(c, r);
            }
        }
        return c;
    }

    protected static GameObject Off(string name, Transform parent = null)
    {
        return Obj(name, parent, false);
    }

    // A placed point (yaw ry, pitch rx).
    protected static Transform P(float x, float y, float z, float ry = 0, float rx = 0)
    {
        Transform t = Obj("Point").transform;
        t.position = new Vector3(x, y, z);
        t.rotation = Quaternion.Euler(rx, ry, 0);
        return t;
    }

    protected static List<T> Many<T>(int n, Func<int, T> make)
    {
        List<T> list = new List<T>();
        for (int i = 0; i < n; i++)
        {
            list.Add(make(i));
        }
        return list;
    }

    protected static AudioClip Clip(string name = "clip")
    {
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    protected static MeshRenderer Rend(Color c, Transform parent = null)
    {
        MeshRenderer r = Comp<MeshRenderer>("Renderer", parent);
        r.sharedMaterial = new Material(Shader.Find("Standard"));
        r.sharedMaterial.color = c;
        return r;
    }

    protected static ParticleSystem Fx()
    {
        return Comp<ParticleSystem>("Fx");
    }

    protected static Health Hp(GameObject go, float hp, string body = "", string type = "", bool shield = false)
    {
        Health h = Comp<Health>(go);
        h.CurrentHp = hp;
        h.bodyType = body;
        h.typeOfCharacter = type;
        h.shieldOn = shield;
        return h;
    }

    protected static bool Until(Func<bool> condition, float seconds)
    {
        return EngineHost.RunUntil(condition, seconds);
    }

    protected static void Run(float seconds)
    {
        EngineHost.RunSeconds(seconds);
    }

    protected static void Send(Component target, string message, object arg = null)
    {
        target.gameObject.SendMessage(message, arg);
    }
}
