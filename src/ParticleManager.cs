/*
 * Keeps one persistent registry of particle prefabs and animation templates. It instantiates them
 * at a position and tracks each spawned object in a list until DestroyParticle removes it or it is
 * destroyed along with its scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleManager : MonoBehaviour {

    [SerializeField]
    GameObject[] m_ParticlesPrefabs;
    [SerializeField]
    GameObject[] m_ParticleAnimations;

    [SerializeField]
    int m_DefaultParticle;

    List<GameObject> m_Particles = new List<GameObject>();

    static ParticleManager m_Instance;

    void Awake()
    {
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        m_Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void CreateParticleAnimation(Vector2 SpawnPosition, GameObject ParticleAnimation)
    {
        // Instantiate copies the template's active state, so the clone is activated explicitly in
        // case the template is stored inactive.
        GameObject g = Instantiate(ParticleAnimation, SpawnPosition, Quaternion.identity);

        m_Particles.Add(g);

        g.SetActive(true);
    }

    public void CreateParticle(Vector2 SpawnPosition, GameObject ParticlePrefab)
    {
        GameObject g = Instantiate(ParticlePrefab, SpawnPosition, Quaternion.identity);

        m_Particles.Add(g);
    }

    public void DestroyParticle(GameObject Particle)
    {
        m_Particles.Remove(Particle);
        Destroy(Particle);
    }

    public GameObject GetParticleAnimation(string AnimationName)
    {
        // Linear search by object name; the first match wins, and null is returned when none
        // matches.
        for (int i = 0; i < m_ParticleAnimations.Length; i++)
        {
            if (m_ParticleAnimations[i].name == AnimationName)
                return m_ParticleAnimations[i];
        }

        return null;
    }

    public GameObject DefaultParticle { get { return m_ParticlesPrefabs[m_DefaultParticle]; } }
    public GameObject[] ParticlePrefabs { get { return m_ParticlesPrefabs; } }
    public GameObject[] ParticleAnimations { get {  return m_ParticleAnimations; } }
    /// <summary>
    /// Destroyed Unity objects compare equal to null, which is what this cleanup relies on.
    /// </summary>
    public List<GameObject> ActiveParticles { get { m_Particles.RemoveAll(p => p == null); return m_Particles; } }  // Particles of a scene that was left are gone
    public static ParticleManager Instance { get { return m_Instance; } }

}
