/*
 * Runs a player bomb: after two timed particle stages and a sound it arms itself, while go flies
 * it (or thirdCharacter) on a raised arc to endPoint. Once armed and resting at endPoint for
 * timeBlow seconds, it swaps itself for a pooled explosion. OnDisable resets particles and flags
 * for pooled reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerBombShip : MonoBehaviour
{
    public ParabolicMovement moveScript;
    public List<GameObject> particlesAdd;
    public AudioSource bombSound;

    public float timeIncrease;
    public float timeIncreaseB;
    public float timeBlow;
    private float elapsedBlowTime;

    private bool goingBlow;

    [Header("go Settings -----------")]
    public Vector3 startPoint;
    public Vector3 endPoint;
    public float maxHeight = 5f;
    public float duration = 2f;
    private float startTime;
    public bool go;
    private float timeSinceStart;
    public bool takeOnce;

    public bool useThirdCharacter;
    public GameObject thirdCharacter;

    public string explotionObjectTag;


    private void OnEnable()
    {
        elapsedBlowTime = 0;
        // elapsedBlowTime is zeroed and the coroutine is restarted on each activation, since
        // disabling the object stops its coroutines.
        StartCoroutine("BombIncreasing");               
    }

    private void Update()
    {
        // The blow timer runs only while armed and at endPoint; with useThirdCharacter set, this
        // object is not moved by the flight code below.
        if(goingBlow && gameObject.transform.position == endPoint)
        {
            elapsedBlowTime += Time.deltaTime;
            if (elapsedBlowTime >= timeBlow)
            {
                goingBlow = false;
                ExplotionSetting();
            }
        }

        if (go)
        {
            if (!takeOnce)
            {
                // The flight clock starts on the first frame go is seen; OnDisable clears
                // takeOnce, while go keeps its value.
                startTime = Time.time;
                takeOnce = true;
            }

            if (takeOnce)
            {
                timeSinceStart = Time.time - startTime;
                // Example: with duration 2, one second after launch gives t 0.5; t holds at 1
                // after arrival.
                float t = Mathf.Clamp01(timeSinceStart / duration);


                Vector3 newPosition = CalculateParabolicPosition(startPoint, endPoint, t, maxHeight);

                if (!useThirdCharacter){gameObject.transform.position = newPosition;}
                if(useThirdCharacter){thirdCharacter.transform.position = newPosition;}
            }         
        }
    }

    IEnumerator BombIncreasing()
    {
        yield return new WaitForSeconds(timeIncrease);
        particlesAdd[0].SetActive(true);
        yield return new WaitForSeconds(timeIncreaseB);
        particlesAdd[1].SetActive(true);
        bombSound.Play();
        goingBlow = true;
    }

    /// <summary>
    /// Example: t 0.5 gives sine 1, so the result is maxHeight above the start–end midpoint; at t 0
    /// and 1 the lift is about zero, giving start and end.
    /// </summary>
    Vector3 CalculateParabolicPosition(Vector3 start, Vector3 end, float t, float height)
    {
        // Calculate the sine wave curve 
        float sine = Mathf.Sin(t * Mathf.PI);

        // Calculate the linear position between start and end
        Vector3 linearPosition = Vector3.Lerp(start, end, t);

        // Calculate the y-axis offset using sine
        Vector3 offset = Vector3.up * sine * height;

        // Combine linear position with sine wave offset
        return linearPosition + offset;
    }

    void ExplotionSetting()
    {
        GameObject explotion = ObjectPooler.SharedInstance.GetPooledObject(explotionObjectTag);
        if (explotion != null)
        {
            // The explosion takes the bomb's position, and the bomb deactivates only when the pool
            // returned an object.
            explotion.transform.position = transform.position;
            explotion.SetActive(true);
            gameObject.SetActive(false);
        }
       
    }

    private void OnDisable()
    {
        foreach (GameObject obj in particlesAdd)
        {
            obj.SetActive(false);
        }
        goingBlow = false;
        takeOnce = false;
    }
}
