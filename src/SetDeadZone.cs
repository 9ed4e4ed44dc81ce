/*
 * Declares an empty MonoBehaviour; attaching it adds no behavior.
 */
using Rewired;
using UnityEngine;

public class SetDeadZone : MonoBehaviour
{
}
