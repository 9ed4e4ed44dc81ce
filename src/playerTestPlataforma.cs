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
        float vertical = controller.isGrounded ? 0f : moveDir.y;
        moveDir = new Vector3(Input.GetAxis("Horizontal"), vertical,0);
        if (Input.GetKeyDown(KeyCode.Space))
        {
            moveDir.y = jumpForce;
        }
        // Gravity accumulates on the vertical velocity over time, reset while grounded.
        moveDir.y -= gravity * Time.deltaTime;
    }
    private void FixedUpdate()
    {
        // Scaled by deltaTime, so the move is per second rather than per physics step.
        controller.Move(new Vector3(moveDir.x * moveSpeed, moveDir.y, 0) * Time.deltaTime);
    }
}
