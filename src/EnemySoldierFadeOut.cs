/*
 * Plays a timed death sequence: Start shows the infestor object and schedules ExplotionInfestor
 * after timeExplode seconds. That method hides every skinned object and the infestor, shows the
 * explosion, and schedules Offf, which deactivates this GameObject timeOff seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySoldierFadeOut : MonoBehaviour
{
    public string myTypeOfEnemy;

    public List<GameObject> SkinnedObjects;

    public GameObject infestorPrefab;

    public GameObject explotionInfestor;
    public float timeExplode;
    public float timeOff;

    void Start()
    {
        infestorPrefab.SetActive(true);
        Invoke("ExplotionInfestor", timeExplode);
    }

    void ExplotionInfestor()
    {
        foreach (GameObject obj in SkinnedObjects)
        {
            obj.SetActive(false);
        }

        explotionInfestor.SetActive(true);
        infestorPrefab.SetActive(false);

        Invoke("Offf", timeOff);
    }

    void Offf()
    {
        gameObject.SetActive(false);
    }
}
