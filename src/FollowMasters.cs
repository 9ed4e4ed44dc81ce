using UnityEngine;

/// <summary>
/// Copies origChest's rotation to fakeChest every frame.
/// </summary>
public class FollowMasters : MonoBehaviour
{

    public GameObject origChest;
    public GameObject fakeChest;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        fakeChest.transform.rotation = origChest.transform.rotation;
    }
}
