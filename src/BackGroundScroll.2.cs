using UnityEngine;
/// <summary>
/// movement or backgournd
/// </summary>
public class BackGroundScroll : MonoBehaviour
{
    /// <summary>
    /// Moves along local Y at speed units per second; a negative speed scrolls the other way.
    /// </summary>
    public float speed;
    private void Update()
    {
        transform.Translate(0, speed * Time.deltaTime, 0);
    }
}
