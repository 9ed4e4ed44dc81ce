// Shared rigs: the stage floor, settings, camera, pool, players and health, and components added, filled and wired as a scene file holds them.
using System;
using System.Collections.Generic;
using System.Linq;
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

    internal static Health Hp(GameObject go, float hp, string body = "", string type = "", bool shield = false)
    {
        Health h = Comp<Health>(go);
        h.CurrentHp = hp;
        h.bodyType = body;
        h.typeOfCharacter = type;
        h.shieldOn = shield;
        return h;
    }

    // Fills, where still empty, what a script's scene file wires, each on a child of its own: its sounds, clip lists
    // (three clips, five with all), flag pairs, particles, animators and "...Fx" objects (inactive). With all, every
    // other reference too: clips, objects, points, texts, sprites and engine parts; lists of effects, animators and
    // points eight long, any other list empty.
    internal static T Fill<T>(T c, bool all = false) where T : Component
    {
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type t = f.FieldType;
            if (f.GetValue(c) != null || f.IsInitOnly)
            {
                continue;
            }
            if (t == typeof(AudioSource))
            {
                f.SetValue(c, Sound(f.Name, c.transform));
            }
            else if (t == typeof(List<AudioClip>))
            {
                f.SetValue(c, Many(all ? 5 : 3, i => Clip(f.Name + i)));
            }
            else if (t == typeof(bool[]))
            {
                f.SetValue(c, new bool[2]);
            }
            else if (t == typeof(ParticleSystem) || t == typeof(Animator) || t == typeof(PSMeshRendererUpdater))
            {
                f.SetValue(c, Obj(f.Name, c.transform).AddComponent(t));
            }
            else if (t == typeof(GameObject) && f.Name.EndsWith("Fx"))
            {
                f.SetValue(c, Obj(f.Name, c.transform, false));
            }
            else if (!all)
            {
                continue;
            }
            else if (t == typeof(List<ParticleSystem>) || t == typeof(List<Animator>) || t == typeof(List<Transform>))
            {
                Type e = t.GetGenericArguments()[0];
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(t);
                for (int i = 0; i < 8; i++)
                {
                    GameObject part = Obj(f.Name + i, c.transform);
                    list.Add(e == typeof(Transform) ? part.transform : part.AddComponent(e));
                }
                f.SetValue(c, list);
            }
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                f.SetValue(c, Activator.CreateInstance(t));
            }
            else if (t == typeof(AudioClip))
            {
                f.SetValue(c, Clip(f.Name));
            }
            else if (t == typeof(GameObject))
            {
                f.SetValue(c, Obj(f.Name, c.transform));
            }
            else if (t == typeof(Transform))
            {
                f.SetValue(c, Obj(f.Name, c.transform).transform);
            }
            else if (t == typeof(TMP_Text))
            {
                f.SetValue(c, Add<TextMeshProUGUI>(f.Name, c.transform));
            }
            else if (t == typeof(Sprite))
            {
                f.SetValue(c, new Sprite { name = f.Name });
            }
            else if (typeof(Component).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t)
                && !t.IsAbstract && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
            {
                f.SetValue(c, Obj(f.Name, c.transform).AddComponent(t));
            }
        }
        return c;
    }

    // The settings kept across scenes, disabled: its own Start (the menu's) loads the options file, which the
    // options test covers. For a run, also what an arcade run with both characters picked holds: the characters, lives,
    // continues and control images.
    protected static SettingsGamemanagger Settings(bool run = true)
    {
        SettingsGamemanagger s = Comp<SettingsGamemanagger>("SettingsGamemanagger", null, true, false);
        s.lenguage = "english";
        if (run)
        {
            s.typeOfControlImages = "ps4";
            s.arcadeMode = true;
            s.player1Lives = s.player2Lives = 3;
            s.p1Continues = s.p2Continues = 1;
            s.p1Character = "Ray";
            s.p1CharacterColor = "RayGreen";
            s.p2Character = "Asuna";
            s.p2CharacterColor = "AsunaRed";
        }
        return s;
    }

    // The main camera at a spot.
    protected static GameObject Camera(float x = 0, float y = 0, float z = 0)
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(x, y, z);
        Comp<Camera>(cam);
        return cam;
    }

    // The pooler, each given prefab cloned once.
    protected static ObjectPooler Pool(params GameObject[] prefabs)
    {
        ObjectPooler pool = Add<ObjectPooler>("Pool");
        pool.pooledObjects = new List<GameObject>();
        pool.itemsToPool = prefabs.Select(p => new ObjectPoolItem { objectToPool = p, amountToPool = 1, contenedor = pool.transform }).ToList();
        return pool;
    }

    // A prefab: an inactive template, named and tagged by its tag, with a trigger box where it hits by touch; given
    // a pool, the pooler clones it amount times.
    internal static GameObject Prefab(string tag, ObjectPooler pool = null, int amount = 1, bool trigger = false)
    {
        GameObject go = Obj(tag, null, false);
        go.tag = tag;
        if (trigger)
        {
            go.AddComponent<BoxCollider>().isTrigger = true;
        }
        pool?.itemsToPool.Add(new ObjectPoolItem { objectToPool = go, amountToPool = amount, contenedor = pool.transform });
        return go;
    }

    // A player as far as the bosses look at one: the tag and the components they switch, all off. With a body, also
    // a collider, its data and a shield, so hits reach it and cost nothing.
    protected static GameObject PlayerRig(int id, Vector3 pos, bool body = false)
    {
        GameObject p = Obj("Player" + (id + 1));
        p.tag = "Player";
        p.transform.position = pos;
        if (body)
        {
            p.AddComponent<BoxCollider>();
        }
        p.AddComponent<PlayerMovement>().playerId = id;
        p.AddComponent<PlayerWeapon>();
        if (body)
        {
            p.AddComponent<PlayerData>().playerId = id;
        }
        p.AddComponent<Health>().shieldOn = body;
        p.AddComponent<PlayerFixedZ>();
        foreach (MonoBehaviour m in p.GetComponents<MonoBehaviour>())
        {
            m.enabled = false;
        }
        return p;
    }

    // Placeholder objects a script switches, inactive unless said.
    protected static List<GameObject> Objs(string name, int n, Transform parent = null, bool active = false)
    {
        return Many(n, i => Obj(name + i, parent, active));
    }

    internal static List<float> Times(params float[] t)
    {
        return new List<float>(t);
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
