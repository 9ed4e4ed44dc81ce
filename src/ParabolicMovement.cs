using UnityEngine;

/// <summary>
/// Moves this object, or thirdCharacter when useThirdCharacter is set, along an upward arc from
/// startPoint to endPoint over duration seconds, then disables itself.
/// </summary>
public class ParabolicMovement : MonoBehaviour
{
    [Header("go Settings -----------")]
    public Transform startPoint;
    public Transform endPoint;
    public float maxHeight = 5f;
    public float duration = 2f;
    private float startTime;
    public bool go; 
    private float timeSinceStart;
    public bool takeOnce;
    public bool useThirdCharacter;
    public GameObject thirdCharacter;

    [Header("back Settings -----------")]
    public bool back;
    public float minHeight;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (go)
        {
            // takeOnce is public and never cleared here, so a second run needs it reset from
            // outside or the old startTime is kept.
            if (!takeOnce)
            {
                startTime = Time.time; // Actualizamos "startTime"
                takeOnce = true;
            }
            if (takeOnce )
            {
                timeSinceStart = Time.time - startTime;
                float percentageComplete = Mathf.Clamp01(timeSinceStart / duration);
                Vector3 start = startPoint.position;
                Vector3 end = endPoint.position;

                //Llamamos el método para calcular la siguiente posición
                Vector3 currentPosition = CalculateParabolicPosition(start, end, percentageComplete, maxHeight);
                if(!useThirdCharacter)
                {
                    transform.position = currentPosition; 
                }
                if(useThirdCharacter)
                {
                    thirdCharacter.transform.position = currentPosition;
                }
            }

            // The arc only reaches endPoint exactly at t = 1, so a moving endPoint can keep the
            // component running.
            if (!useThirdCharacter && transform.position == endPoint.position )
            {
                enabled = false;
            }
            if(useThirdCharacter &&  thirdCharacter.transform.position == endPoint.position)
            {
                enabled = false;
            }

        }
        
    }

    Vector3 CalculateParabolicPosition(Vector3 start, Vector3 end, float t, float height)
    {
        float parabola = Mathf.Sin(t * Mathf.PI);  // Esto da un valor de 0 a 1, pasa por 0.5 en la mitad del movimiento. 
                                                   //Se puede utilizar algo asi para que pase por otro porcentaje diferente por ejemplo 0.25
        return Vector3.Lerp(start, end, t) + Vector3.up * parabola * height;  // Subimos o bajamos la parabola segun la altura que definamos.
    }
}
