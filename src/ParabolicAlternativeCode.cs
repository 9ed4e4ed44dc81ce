/*
 * Flies the object from _startPositionReset to target along a parabolic arc that rises arcHeight
 * above the straight line.
 */
using UnityEngine;

public class ParabolicAlternativeCode : MonoBehaviour
{
    public float speed ;
    public Vector3 target;
    public float arcHeight ;
    public Vector3 _startPositionReset;


    private Vector3 _startPosition;
    private float _stepScale;
    private float _progress;

    private void OnEnable()
    {
        // Each enable starts a new arc from _startPositionReset.
        _startPosition = _startPositionReset;
        _progress = 0f;
        float dist = Vector3.Distance(_startPosition, target);
        // Converts speed into progress per second. For example, speed 10 over a distance of 20
        // gives 0.5, so the flight takes 2 s.
        _stepScale = speed / dist;
    }


    private void Update()
    {
        _progress = Mathf.Min(_progress + Time.deltaTime * _stepScale, 1.0f);
        // The value is 0 at progress 0 and 1, and peaks at 1 when progress is 0.5, so the full
        // arcHeight is added at mid-flight.
        float parabola = 1.0f - 4.0f * (_progress - 0.5f) * (_progress - 0.5f);


        Vector3 nextPos = Vector3.Lerp(_startPosition, target, _progress);
        nextPos.y += parabola * arcHeight;

        transform.LookAt(nextPos, transform.forward);

        transform.position = nextPos;

        // Progress is clamped to exactly 1.0, so after arrival this check is true and the message
        // prints every frame.
        if (_progress == 1)
        {
            print("LLEGO");
        }
    }

    private void OnDisable()
    {
        _startPosition = _startPositionReset;
    }
}
