/*
 * Keeps the child GFX sprite renderer showing the currently used shop item. It refreshes on Start
 * and each time the object is enabled, and does nothing while ShopSystem has no instance.
 */
using UnityEngine;

public class UpdatePlayerSprite : MonoBehaviour {

    SpriteRenderer m_Renderer;

	void Awake()
    {
        m_Renderer = transform.FindChild("GFX").GetComponent<SpriteRenderer>();
    }

    void Start () {
        UpdateSprite();
	}

    void OnEnable()
    {
        UpdateSprite();
    }

    void UpdateSprite()
    {
        if (ShopSystem.Instance == null)
        {
            return;
        }

        m_Renderer.sprite = ShopSystem.Instance.GetUsedItem().Sprite;
    }
}
