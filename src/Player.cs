using UnityEngine;

/// <summary>
/// Turns with the horizontal axis, moves along its own forward axis and jumps only when grounded.
/// </summary>
public class Player : MonoBehaviour
{
    public string horizontalAxis = "Horizontal";
    public string verticalAxis = "Vertical";
    public string jumpButton = "Jump";

    private Rigidbody m_rigidbody;


    float inputHorizontal, inputVertical;
    void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        // Update the input axes to the Player's local variables.
        inputHorizontal = SimpleInput.GetAxis(horizontalAxis);
        inputVertical = SimpleInput.GetAxis(verticalAxis);

        // Rotate based on the Horizontal input value.
        transform.Rotate(0.0f, inputHorizontal * 2, 0.0f, Space.Self);

  
        if (SimpleInput.GetButtonDown(jumpButton) && IsGrounded())
        {
            
            m_rigidbody.AddForce(0, 10, 0, ForceMode.Impulse);
        }


    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so full input moves
        // PlayerSpeed units per second.
        transform.Translate(new Vector3(0.0f, 0.0f, inputVertical) * Time.deltaTime * GameManager.PlayerSpeed);
    }



    // Defining the Collision behaviour.
    void OnCollisionEnter(Collision collision)
    {

        // Only contact with another Player-tagged object knocks back.
        if (collision.gameObject.CompareTag("Player"))
        {
            // Knock back.
            m_rigidbody.AddForce(collision.contacts[0].normal * 10f, ForceMode.Impulse);

        }
    }

    // Indicate that we're grounded when there is ground just below.
    bool IsGrounded()
    {
        // Ground must lie within 1.75 units below the pivot.
        return Physics.Raycast(transform.position, -Vector3.up, 1.75f);

    }

}
