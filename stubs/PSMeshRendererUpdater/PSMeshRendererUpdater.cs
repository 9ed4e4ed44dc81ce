// Stand-in for the mesh effect updater (no particles are drawn): keeps the mesh object and which mesh the effect is attached to.
using UnityEngine;

public class PSMeshRendererUpdater : MonoBehaviour
{
    public GameObject MeshObject;

    private GameObject attachedMesh;

    // The mesh the effect currently covers, or null when it is detached.
    public GameObject AttachedMesh
    {
        get { return attachedMesh; }
    }

    public void UpdateMeshEffect()
    {
        attachedMesh = MeshObject;
    }

    public void UpdateMeshEffect(GameObject go)
    {
        MeshObject = go;
        UpdateMeshEffect();
    }

    // Takes the effect off the mesh; the assigned MeshObject is kept for the next UpdateMeshEffect.
    public void ResetMeshGoe()
    {
        attachedMesh = null;
    }
}
