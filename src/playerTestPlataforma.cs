using UnityEngine;

/// <summary>
/// Test controller for riding platforms.
/// </summary>
public class playerTestPlataforma : MonoBehaviour
{
    //movimiento
    public float moveSpeed = 6f;
    public float gravity = 20f;
    public float jumpForce = 8f;
    public Vector3 moveDir = Vector3.zero;
    
    private CharacterController controller;
    // Start is called before the first frame update
    void Start()
    {
       controller = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        moveDir = new Vector3(Input.GetAxis("Horizontal"), 0,0);
        if (Input.GetKeyDown(KeyCode.Space))
        {
            moveDir.y = jumpForce;
        }
        // Gravity is subtracted once per frame from a fresh vector, so after a jump press y ends
        // as jumpForce - gravity.
        moveDir.y -= gravity;
    }
    private void FixedUpdate()
    {
        // Not scaled by deltaTime, so the move is moveSpeed units per physics step.
        controller.Move(moveDir * moveSpeed );
    }
}
