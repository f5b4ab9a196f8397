using UnityEngine;

/// <summary>
/// Spins a sphere and, in the extreme mode, moves it from side to side.
/// </summary>
public class drehBehaviour : MonoBehaviour
{
    [SerializeField]
    private float m_MoveSpeed = 1.5f;  // Sideways speed, used when the sphere's moving

    private float m_DrehSpeed;  // Degrees a second about z, the sign says the direction
    private bool m_IsMoving;  // Whether or not the sphere moves sideways
    private Transform m_Transform;  // Cashed reference to the transform component of this object

    private void Awake()
    {
        m_Transform = transform;
    }

    private void Update()
    {
        m_Transform.Rotate(0, 0, m_DrehSpeed * Time.deltaTime);

        if (m_IsMoving)
        {
            Vector3 Position = m_Transform.position;
            float Radius = m_Transform.localScale.x * .5f;

            // Turn back at the screen's edges
            if (Position.x + Radius >= CameraManager.Instance.MaxScreenDimensions.x)
            {
                m_MoveSpeed = -Mathf.Abs(m_MoveSpeed);
            }
            else if (Position.x - Radius <= CameraManager.Instance.MinScreenDimensions.x)
            {
                m_MoveSpeed = Mathf.Abs(m_MoveSpeed);
            }

            m_Transform.position = new Vector3(Position.x + m_MoveSpeed * Time.deltaTime, Position.y, Position.z);
        }
    }

    /// <summary>
    /// Degrees a second about z, the sign says the direction; 0 keeps the sphere still.
    /// </summary>
    public float DrehSpeed { get { return m_DrehSpeed; } set { m_DrehSpeed = value; } }

    /// <summary>
    /// Whether or not the sphere also moves sideways.
    /// </summary>
    public bool IsMoving { get { return m_IsMoving; } set { m_IsMoving = value; } }
}
