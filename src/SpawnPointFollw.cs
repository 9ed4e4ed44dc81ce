/*
 * Unparents itself at start, then each frame copies origPos's position. It turns about the y axis
 * toward 270 degrees when the movement script reports lookLeft, and toward 90 degrees otherwise,
 * at no more than ZtoNeutralSpeed × 100 degrees per second.
 */
using UnityEngine;
/// <summary>
/// follows the ship position and turns it to face left or right.
/// </summary>
public class SpawnPointFollw : MonoBehaviour
{
    public Transform origPos;
    public float ZupRotationSpeed;
    public float ZdownRotationSpeed;
    public float ZtoNeutralSpeed;
    public float rotOnlyXSpeed;
    public bool lookUp;
    public bool lookDown;
    public PlayerMovement moveScript;
    public bool lookleft;
    public bool lookCamera;
    public Quaternion resultRotationX;
    public float Xvalue;
    public float Zvalue;
    private void Start()
    {
        // After detaching, the position comes only from the copy in Update and no rotation is
        // inherited from a parent.
        gameObject.transform.parent = null;
    }
    void Update()
    {
        transform.position = origPos.position;
        lookleft = moveScript.lookLeft;
        lookCamera = moveScript.lookCamera;
        lookUp = moveScript.LookUp;
        //facing direction
        if (lookleft)
        {
            Xvalue = 270;
        }
        else
        {
            Xvalue = 90;
        }
        //rotacion de nave
        float step = ZtoNeutralSpeed * 100 * Time.deltaTime;
        resultRotationX = Quaternion.Euler(new Vector3(0, Xvalue, 0));
        transform.rotation = Quaternion.RotateTowards(transform.rotation, resultRotationX, step);
    }
}
