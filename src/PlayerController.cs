using UnityEngine;

/// <summary>
/// Lets the player hop from sphere to sphere: a tap launches him straight up, gravity pulls him back down.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public static bool isTutorial = false;  // Set by the game manager when this round is the tutorial

    [SerializeField]
    private float m_JumpSpeed = 15f;  // Upwards speed the tap gives the player

    [SerializeField]
    private float m_Gravity = 20f;  // How fast the player's pulled down

    private Transform m_Transform;  // Cashed reference to the transform component of this object
    private gameManager m_GameManager;  // Reference to the game manager
    private Transform m_LastScheibe;  // The sphere the player jumped off, he can't land on it again
    private bool m_Flying;  // Whether or not the player's in the air
    private float m_Velocity;  // Current upwards speed

    private void Awake()
    {
        m_Transform = transform;
    }

    private void Start()
    {
        m_GameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<gameManager>();
    }

    private void Update()
    {
        if (!m_Flying && Input.GetMouseButtonDown(0))
        {
            // Leave the sphere we sit on
            m_LastScheibe = m_Transform.parent;
            m_Transform.parent = null;
            m_Velocity = m_JumpSpeed;
            m_Flying = true;
        }

        if (!m_Flying)
        {
            return;
        }

        m_Velocity -= m_Gravity * Time.deltaTime;
        m_Transform.position += new Vector3(0, m_Velocity * Time.deltaTime, 0);

        // Land on the first sphere we touch
        GameObject[] Scheiben = GameObject.FindGameObjectsWithTag("Scheibe");
        for (int i = 0; i < Scheiben.Length; i++)
        {
            Transform Scheibe = Scheiben[i].transform;

            if (Scheibe != m_LastScheibe && Vector3.Distance(Scheibe.position, m_Transform.position) <= (Scheibe.lossyScale.x + m_Transform.lossyScale.x) * .5f)
            {
                m_Flying = false;
                m_Transform.parent = Scheibe;
                m_GameManager.Score++;
                m_GameManager.earnedDots++;
                break;
            }
        }
    }
}
