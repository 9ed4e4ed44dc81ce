// Stand-in for the mesh effect updater (no particles are drawn): keeps the mesh object the effect is given.
using UnityEngine;

public class PSMeshRendererUpdater : MonoBehaviour
{
    public GameObject MeshObject;

    public void UpdateMeshEffect()
    {
    }

    public void UpdateMeshEffect(GameObject go)
    {
        MeshObject = go;
    }

    // Takes the effect off the mesh; the assigned MeshObject is kept for the next UpdateMeshEffect.
    public void ResetMeshGoe()
    {
    }
}
