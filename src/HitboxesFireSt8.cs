/*
 * Sweeps a hitbox left and then back right along x, starting timeMove seconds after each enable.
 * It moves left at Speed until x reaches minX, then right at speedRight while x is at most maxX.
 * On the way left it switches lowHitbox off past reactivateX, and it switches it back on once x is
 * at or beyond reactivateX again.
 */
using UnityEngine;

public class HitboxesFireSt8 : MonoBehaviour
{
    public float Speed;
    public float speedRight;
    public bool goLeft;
    public float minX, reactivateX, maxX;
    public GameObject lowHitbox;
    public bool moveObj;
    public float timeMove;

    private void OnEnable()
    {
        Invoke("StartMove", timeMove);
    }

    void StartMove()
    {
        moveObj = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (moveObj)
        {
            if (goLeft)
            {
                transform.Translate(Speed * Time.deltaTime * -1, 0, 0);

                if (transform.position.x <= reactivateX)
                {
                    lowHitbox.SetActive(false);
                }

                if (transform.position.x <= minX)
                {
                    goLeft = false;
                }
            }

            // This is a separate check, not an else, so on the frame goLeft turns false the
            // rightward step runs too.
            if (!goLeft)
            {
                if (transform.position.x <= maxX)
                {
                    transform.Translate(speedRight * Time.deltaTime, 0, 0);
                }

                if (transform.position.x >= reactivateX)
                {
                    lowHitbox.SetActive(true);
                }
            }
        }
    }
}
