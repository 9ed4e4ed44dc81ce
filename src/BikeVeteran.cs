/*
 * Hides the rider's skinned mesh when SkinOff is called.
 */
using UnityEngine;

public class BikeVeteran : MonoBehaviour
{
    public SkinnedMeshRenderer bikerSkin;
    public BikePlayerDeath bikeDeadScript;

    public void SkinOff()
    {
        bikerSkin.enabled = false;
    }
}
