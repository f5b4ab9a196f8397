using UnityEngine;
using System;

/// <summary>
/// Manages in-game camera, hence the name.
/// </summary>
public class CameraManager : MonoBehaviour
{
    [SerializeField]
    private float m_DefaultSpeed = 0.2f;  // Default movement speed of the camera
    [SerializeField]
    private float m_MaxDefaultSpeed = 0.8f;  // The maximum camera movement speed allowed, neede cause the def speed gets incremented based on time playing

    [SerializeField]
    private float m_FastSpeed = 0.8f; // The speed that is used, when the player goes out of defined bounds

    [SerializeField]
    private bool m_MovingEnabled = true;  // Whether or not the camera's moving

    [SerializeField]
    private Transform m_Player; // The player object

    [SerializeField]
    private bool m_UseStaticOnPlatformMovementSpeed;  // Whether or not to use def speed when the player's on a platform

    [SerializeField]
    private float m_MoveOnPlatformSpeed = 24f;  // Speed for when the player's on a platfrom

    [SerializeField]
    private int m_MaxParticles;  // Max amount of particles on the screen, could've been combined to be set when the scene starts

    [SerializeField]
    private int m_SpawnChance = 30;  // The bigger this is the less frequent the particles get spawned

    private gameManager m_GameManager;  // Reference to the game manager
    private ParticleManager m_ParticleManager;  // Reference to the particle manager
    private Transform m_Transform;  // Cashed reference to the transform component of this object
    private Vector2 m_MinScreenDimensions;  // Bottom left corner of the camera
    private Vector2 m_MaxScreenDimensions;  // Top right corner of the camera

    // Variables used for camera shake
    private float _shakeIntensity;
    private float _shakeDecay;
    private Vector3 _originPosition;
    private Quaternion _originRotation;
    private Quaternion _shakingQuaternion;

    private static CameraManager m_Instance;  // Singleton for accesing this script easier from outside

    private void Awake()
    {
        m_Instance = this;

        _originPosition = new Vector3(0.0f, 0.0f, 0.0f);
        _originRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);
        _shakingQuaternion = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

        // These could also be moved to the start, they're only needed in the update and never used in awake
        m_MaxScreenDimensions = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)); // Set max left/right point
        m_MinScreenDimensions = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)); // Set min left/right point
    }

    private void Start () 
    {
        m_Transform = transform;

        // Check if we need it or not
        if (GameObject.FindGameObjectWithTag("GameController") != null)
        {
            m_GameManager = GameObject.FindGameObjectWithTag("GameController").GetComponent<gameManager>();
        }

        m_ParticleManager = ParticleManager.Instance;
        GetComponent<Camera>().backgroundColor = ColorManager.Instance.CameraColor;
    }
    
    private void Update()
    {
        // Check if the player's in bounds to either stop the camera or to move it faster
        m_MaxScreenDimensions = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0)); // Set max left/right point
        m_MinScreenDimensions = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)); // Set min left/right point

        // Check if we can add a particle to the scene and will create a random vector2 in screen dimensions
        if (UnityEngine.Random.Range(1, m_SpawnChance) == 1)
        {
            if (m_ParticleManager.ActiveParticles.Count < m_MaxParticles)
            {
                Vector3 ParticlePosition = new Vector2(UnityEngine.Random.Range(m_MinScreenDimensions.x, m_MaxScreenDimensions.x), UnityEngine.Random.Range(m_MinScreenDimensions.y, m_MaxScreenDimensions.y));
                m_ParticleManager.CreateParticle(ParticlePosition, m_ParticleManager.ParticlePrefabs[0]);
            }
        }

        // Don't make the camera go up
        if (m_MovingEnabled == false || ((m_GameManager != null && !m_Player.gameObject.activeInHierarchy) || (m_Player.gameObject.activeInHierarchy && m_Player.position.y == -5f)))
        {
            return;
        }

        float CameraUpperLimit = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height * .5f, 0)).y;

        if (m_Player.position.y >= CameraUpperLimit)  // If player went too high -> increase in speed
        {
            if (m_GameManager != null)
            {
                m_GameManager.CreateNewScheibe();
            }

            m_Transform.Translate(0, m_FastSpeed * 2 * Time.deltaTime, 0);
            return;
        }

        if (m_Player.parent) // If on the platform, move up with the speed of it
        {
            float PreloadPosition = m_Player.parent.position.y - m_Player.parent.localScale.y * .5f - 2; // Find the position for beginning to move up faster
            float CameraBottomLimit = Camera.main.ScreenToWorldPoint(Vector3.zero).y;

            if (CameraBottomLimit < PreloadPosition) // Move up faster
            {
                m_Transform.Translate(0, m_FastSpeed * Time.deltaTime, 0);
            }
            else if (m_UseStaticOnPlatformMovementSpeed == false) // If the player's on the platform: move up with normal speed or if settings specified: move up with platform's speed
            {
                m_Transform.Translate(0, m_DefaultSpeed * Time.deltaTime, 0);
                m_DefaultSpeed = Mathf.Clamp(m_DefaultSpeed + 0.08f * Time.deltaTime, 0, m_MaxDefaultSpeed);
            }
            else
            {
                m_Transform.Translate(0, m_MoveOnPlatformSpeed * Time.deltaTime, 0);
            }
        }
        else // Move up with normal speed
        {
            m_Transform.Translate(0, m_DefaultSpeed * Time.deltaTime, 0);
        }
    }

    private void LateUpdate() // Needs to be in late update cause the camera movements need to be already processed in update, if fragments show up move the player inside the update func 
    {
        if (_shakeIntensity > 0)
        {
            updateOriginPosition();

            m_Transform.position = _originPosition + UnityEngine.Random.insideUnitSphere * _shakeIntensity;

            _shakingQuaternion.x = _originRotation.x;
            _shakingQuaternion.y = _originRotation.y;
            _shakingQuaternion.z = _originRotation.z + (UnityEngine.Random.Range(-_shakeIntensity, _shakeIntensity) * .2f);
            _shakingQuaternion.w = _originRotation.w + (UnityEngine.Random.Range(-_shakeIntensity, _shakeIntensity) * .2f);

            m_Transform.rotation = _shakingQuaternion;

            _shakeIntensity -= _shakeDecay * Time.deltaTime;
        }
    }

    public void ShakeCamera(float shakeIntensity, float shakeDecay = 0.002f)
    {
        updateOriginPosition();
        updateOriginRotation();

        _shakeIntensity = shakeIntensity;
        _shakeDecay = shakeDecay * 40;
    }

    private void updateOriginPosition()
    {
        _originPosition.x = m_Transform.position.x;
        _originPosition.y = m_Transform.position.y;
        _originPosition.z = m_Transform.position.z;
    }

    private void updateOriginRotation()
    {
        _originRotation.x = m_Transform.rotation.x;
        _originRotation.y = m_Transform.rotation.y;
        _originRotation.z = m_Transform.rotation.z;
        _originRotation.w = m_Transform.rotation.w;
    }

    /// <summary>
    /// Cashed min screen dimensions of the camera.
    /// </summary>
    public Vector2 MinScreenDimensions
    {
        get
        {
            return m_MinScreenDimensions;
        }
    }

    /// <summary>
    /// Cashed max screen dimensions of the camera.
    /// </summary>
    public Vector2 MaxScreenDimensions
    {
        get
        {
            return m_MaxScreenDimensions;
        }
    }

    /// <summary>
    /// Singleton.
    /// </summary>
    public static CameraManager Instance
    {
        get
        {
            return m_Instance;
        }
    }
}
