/*
 * Drives a shop skin button and the preview copy it spawns. Tapping a skin that is not owned
 * clones m_Prefab under the shop's PreviewParent and shows the price, while tapping an owned skin
 * wears it. On the preview, holding the tap fills the background image. Once the image is nearly
 * full, the skin is bought and worn, or, if the player cannot afford it, failure feedback plays
 * and the cash shop opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class shopItemClicked : MonoBehaviour {

    string m_ItemName;
    Transform m_PreviewObject;

    [SerializeField]
    GameObject m_Prefab;
    [SerializeField]
    Text m_Price;
    [SerializeField]
    Color m_NotEnoughMoneyColor;
    bool m_Buyable = true;

    Image m_MyImage;
    Image m_FillImage;

    bool m_Holding;
    float m_FillSpeed = 1.0f;

    void Start()
    {
        m_ItemName = gameObject.name;
        m_PreviewObject = GameObject.Find("UI").transform.FindChild("Shop").FindChild("PreviewParent");
        m_MyImage = transform.FindChild("BG").FindChild("Player_Sprite").GetComponent<Image>();
        m_FillImage = transform.FindChild("BG").GetComponent<Image>();
    }

    public void OnButtonClicked()
    {
        ShopSystem.Item item = ShopSystem.Instance.GetItemByName(m_ItemName);

        if (!item.Bought)
        {
            GameObject g = Instantiate(m_Prefab, m_PreviewObject);

            shopItemClicked s = g.GetComponent<shopItemClicked>();
            // Renaming the clone matters: ShowPreview looks the item up by this name, and the
            // clone's own Start later copies it into m_ItemName for Update.
            s.name = m_ItemName;
            s.ShowPreview(m_MyImage.sprite);
        }
        else
            ShopSystem.Instance.UseItem(m_ItemName);
    }

    public void ShowPreview(Sprite icon)
    {
        // ShowPreview is called right after Instantiate, before the clone's Start has run, so the
        // image is fetched here when it is still missing.
        if (m_MyImage == null)
            m_MyImage = transform.FindChild("BG").FindChild("Player_Sprite").GetComponent<Image>();

        ShopSystem.Item item = ShopSystem.Instance.GetItemByName(gameObject.name);

        m_Price.text = item.Price.ToString();

        if (item.Price > StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0))
        {
            transform.FindChild("BG").GetComponent<Image>().color = m_NotEnoughMoneyColor;

            // Doubling the speed makes a failing hold finish sooner: at 1 per second the fill
            // takes about a second, and at 2 about half a second.
            m_FillSpeed *= 2.0f;
            m_Buyable = false;
        }

        m_MyImage.sprite = icon;

		GetComponent<Animation> ().Play ("ItemBigger");
    }

    public void CloseImage()
    {
        Destroy(gameObject);
    }

    public void OnTapBegin()
    {
        m_Holding = true;
    }

    public void OnTapEnd()
    {
        m_Holding = false;
    }

    void Update()
    {
        // Holding fills the image at m_FillSpeed per second, and releasing drains it at the same
        // rate.
        m_FillImage.fillAmount += (m_Holding ? m_FillSpeed : -m_FillSpeed) * Time.deltaTime;

        if (m_FillImage.fillAmount >= 0.98f)
        {
            if (m_Buyable)
            {
                ShopSystem.Instance.BuyItem(m_ItemName);
                ShopSystem.Instance.UseItem(m_ItemName);
            }
            else
            {
                SoundManager.Instance.PlaySound("shopfail");
                UIController.Instance.PlayAnimation("CannotBuy");
                Shop_Manager.Instance.ShowCashShop();
            }

            Destroy(gameObject);
        }
    }
}
