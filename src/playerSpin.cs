/*
 * Moves the object in a circle of radius m_Ausschwingung around its start position at m_SpinSpeed
 * radians per second. At angle 0 it sits one radius to the right of its start.
 */
using UnityEngine;

public class playerSpin : MonoBehaviour {

    [SerializeField]
    float m_SpinSpeed = 4;
    [SerializeField]
    float m_Ausschwingung = 1;

    Transform m_Transform;
    Vector2 m_StartPosition;
    float m_CurSpin;

	void Awake()
    {
        m_Transform = GetComponent<Transform>();
        m_StartPosition = m_Transform.position;
    }

    void Update()
    {
        m_CurSpin += m_SpinSpeed * Time.deltaTime;
        // Wraps the angle by one full turn in either direction, so negative speeds work too and
        // the value stays small.
        if (m_CurSpin >= Mathf.PI * 2)
        {
            m_CurSpin -= Mathf.PI * 2;
        }
        else if (m_CurSpin <= -Mathf.PI * 2)
        {
            m_CurSpin += Mathf.PI * 2;
        }

        m_Transform.position = m_StartPosition + new Vector2(Mathf.Cos(m_CurSpin) * m_Ausschwingung, Mathf.Sin(m_CurSpin) * m_Ausschwingung);
    }
}
