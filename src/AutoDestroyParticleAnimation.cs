/*
 * Once the attached particle system has no live particles, hands its parent (or itself, if it has
 * none) to ParticleManager for destruction.
 */
using UnityEngine;

public class AutoDestroyParticleAnimation : MonoBehaviour {

    ParticleSystem m_System;

    void Awake()
    {
        m_System = GetComponent<ParticleSystem>();
    }

	void Update () {
        if (!m_System.IsAlive())
            ParticleManager.Instance.DestroyParticle(transform.parent == null ? gameObject : transform.parent.gameObject);
	}
}
