/*
 * Builds the skin shop grid from ShopSystem's items and keeps it, the "others" panel and the money
 * display in step with ShopSystem's bought and used state. Awake registers the static Instance and
 * captures the skin content object. Start lays out one entry per item and then calls UpdateShop,
 * which is also the refresh point after any purchase or colour change. ColorPickerAccept applies a
 * picked colour to the item named in selectingColorForItem and to ColorManager's custom background
 * before refreshing. ShowCashShop and CloseCashShop swap visibility between the cash shop panel
 * and the two normal shop panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop_Manager : MonoBehaviour {

    [SerializeField]
    RectTransform m_ShopItemPrefab;
    [SerializeField]
    Transform m_ShopContent;
    [SerializeField]
    GameObject m_CashShop;
    /// <summary>
    /// Not serialized; Awake sets it to the m_ShopContent object so the cash shop toggles can hide
    /// and show the skin grid.
    /// </summary>
    GameObject m_NormalShop;
    [SerializeField]
    Color m_BoughtColor;
    [SerializeField]
    Text m_Money;
    ShopSystem m_ShopSystem;
    Transform m_Transform;
    [SerializeField]
    Color m_SelectedTabColor;
    [SerializeField]
    Color m_UnselectedTabColor;
    [SerializeField]
    Texture m_NotBought;
    [SerializeField]
    Texture m_Bought;
    [SerializeField]
    Texture m_Used;
    [SerializeField]
    Transform m_OthersObject;

    public Transform OthersObject
    {
        get
        {
            return m_OthersObject;
        }
    }

    /// <summary>
    /// Must hold the name of a child under m_OthersObject that is also an other item's name before
    /// ColorPickerAccept runs, because both lookups there use it.
    /// </summary>
    [HideInInspector]
    public string selectingColorForItem;
    public GameObject ColorPicker;

    /// <summary>
    /// Colours the selected item's preview, marks that item USED, passes its ID to
    /// CheckForUseStates and hides the picker. It then stores the colour as the custom background
    /// and refreshes the whole shop.
    /// </summary>
    public void ColorPickerAccept()
    {
        m_OthersObject.Find(selectingColorForItem).Find("Preview").GetComponent<RawImage>().color = ColorPicker.GetComponent<ColorPicker>().CurrentColor;
        ShopSystem.Instance.OtherItems[ShopSystem.Instance.GetOtherItemIDByName(selectingColorForItem)].UseState = ShopSystem.UsedState.USED;
        ShopSystem.Instance.CheckForUseStates(ShopSystem.Instance.GetOtherItemIDByName(selectingColorForItem));
        ColorPicker.SetActive(false);

        // The new colour is stored in ColorManager first, and the picker and the custom_background
        // preview are then set from that stored value.
        ColorManager.Instance.CustomBackgroundColor = ColorPicker.GetComponent<ColorPicker>().CurrentColor;
        Instance.ColorPicker.GetComponent<ColorPicker>().CurrentColor = ColorManager.Instance.CustomBackgroundColor;
        Instance.OthersObject.Find("custom_background").Find("Preview").GetComponent<RawImage>().color = ColorManager.Instance.CustomBackgroundColor;

        UpdateShop();
    }

    /// <summary>
    /// Set in Awake, so when several instances exist the last one to wake is returned.
    /// </summary>
    static Shop_Manager m_Instance;
    public static Shop_Manager Instance
    {
        get
        {
            return m_Instance;
        }
    }

	void Awake()
    {
        m_Instance = this;
        m_Transform = GetComponent<Transform>();
        m_NormalShop = m_ShopContent.gameObject;
    }

	/// <summary>
	/// Each item is placed in a grid three columns wide. xPos runs 96, 291, 486; the next step
	/// gives 681, which is over 506, so it wraps to 96 and yPos drops by 192 (-90, -282, ...).
	/// </summary>
	void Start ()
    {
        m_ShopSystem = ShopSystem.Instance;
        ShopSystem.Item[] items = m_ShopSystem.Items;
        int xPos = 96;
        int yPos = -90;
        bool isFirst = false;
        for (int i = 0; i < items.Length; i++)
        {
            isFirst = false;
            AddShopItem(items[i], xPos, yPos);
            xPos += 195;
            if (xPos > 506)
            {
                xPos = 96;
                yPos -= 192;
                isFirst = true;
            }
        }

        // If the last item filled a row, yPos already points at an empty row, so it is moved back
        // up. With 3 items the final yPos is -90 and the height is 165. With 4 items it is -282
        // and the height is 357.
        if (isFirst)
        {
            yPos += 192;
        }

        // Sets the content height to the depth of the lowest row plus a 75 unit margin, so a
        // scrolling parent can reach every entry.
        m_ShopContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0, -yPos + 75);

        ShopSystem.Instance.UpdatePlayerPrefabs();
        ColorPicker.GetComponent<ColorPicker>().CurrentColor = ColorManager.Instance.CustomBackgroundColor;
        m_OthersObject.Find("custom_background").Find("Preview").GetComponent<RawImage>().color = ColorManager.Instance.CustomBackgroundColor;

        UpdateShop();
    }

    /// <summary>
    /// The entry is named after the item because UpdateSkins finds it again by that name. The entry
    /// is scaled to 0.65.
    /// </summary>
    void AddShopItem(ShopSystem.Item Item, int xPos, int yPos)
    {
        RectTransform ShopItem = Instantiate(m_ShopItemPrefab).GetComponent<RectTransform>();
        ShopItem.SetParent(m_ShopContent);
        ShopItem.anchoredPosition = new Vector2(xPos, yPos);
        ShopItem.localScale = new Vector3(0.65f, 0.65f, 1.0f);
        ShopItem.gameObject.name = Item.Name;
        ShopItem.FindChild("BG").FindChild("Player_Sprite").GetComponent<Image>().sprite = Item.Sprite;
    }

    /// <summary>
    /// Fetches ShopSystem lazily, so this also works if it is called before Start. Owning every
    /// item triggers the WEALTHY achievement.
    /// </summary>
    public void UpdateShop()
    {
        if (m_ShopSystem == null)
        {
            m_ShopSystem = ShopSystem.Instance;
        }
        UpdateSkins();
        UpdateOthers();
        if (ShopSystem.Instance.GetBoughtItemsCount() >= ShopSystem.Instance.Items.Length)
        {
            AchievementsManager.AchieveAchievement(AchievementsManager.Achievement.WEALTHY);
        }
    }

    /// <summary>
    /// Items with no matching child under m_OthersObject are skipped. Each state sets its own icon
    /// texture, tint and label, and only NOT_BOUGHT shows the price.
    /// </summary>
    void UpdateOthers()
    {
        ShopSystem.OtherItem[] others = m_ShopSystem.OtherItems;
        foreach (ShopSystem.OtherItem oth in others)
        {
            Transform item = m_OthersObject.Find(oth.ID);
            if (item != null)
            {
                Debug.Log(item.name);
                RawImage icon = item.Find("BoughtIcon").GetComponent<RawImage>();
                switch (oth.UseState)
                {
                    case ShopSystem.UsedState.NOT_BOUGHT:
                        icon.texture = m_NotBought;
                        icon.color = Color.white;
                        item.Find("Price").GetComponent<Text>().text = oth.Price.ToString();
                        break;
                    case ShopSystem.UsedState.BOUGHT:
                        icon.texture = m_Bought;
                        icon.color = new Color(0.97f, 0.505f, 0.505f);
                        item.Find("Price").GetComponent<Text>().text = "not used";
                        break;
                    case ShopSystem.UsedState.USED:
                        icon.texture = m_Used;
                        icon.color = Color.white;
                        item.Find("Price").GetComponent<Text>().text = "used";
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Label priority is Equipped, then Bought, then the price. The Used marker is shown only on
    /// the equipped item.
    /// </summary>
    void UpdateSkins()
    {
        ShopSystem.Item[] items = m_ShopSystem.Items;
        ShopSystem.Item itemLoop;
        Transform item;
        string usedItem = m_ShopSystem.GetUsedItem().Name;
        for (int i = 0; i < items.Length; i++)
        {
            itemLoop = items[i];
            item = m_ShopContent.FindChild(itemLoop.Name);
            if (item != null)
            {
                if (usedItem == itemLoop.Name)
                {
                    item.FindChild("Banner").FindChild("Price").GetComponent<Text>().text = "Equipped";
                }
                else if (itemLoop.Bought)
                {
                    item.FindChild("Banner").FindChild("Price").GetComponent<Text>().text = "Bought";
                }
                else
                {
                    item.FindChild("Banner").FindChild("Price").GetComponent<Text>().text = itemLoop.Price.ToString();
                }
                // The bought background tint is applied here only when the item is bought.
                if (itemLoop.Bought)
                {
                    item.FindChild("BG (1)").GetComponent<Image>().color = m_BoughtColor;
                }

                item.FindChild("BG").FindChild("Used").gameObject.SetActive(itemLoop.Name == usedItem);
            }
        }
        // The money label shows the DOTS stat, or 0 if it is missing.
        m_Money.text = StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0).ToString();

        // Shows owned versus total items, for example 4/12.
        m_Transform.FindChild("Bought_Items").GetComponent<Text>().text = string.Format("{0}/{1}", ShopSystem.Instance.GetBoughtItemsCount(), items.Length);
    }

    public void OnCashShopClicked()
    {
        ShowCashShop();
    }

    /// <summary>
    /// Hides both normal shop panels. CloseCashShop reverses this.
    /// </summary>
    public void ShowCashShop()
    {
        m_NormalShop.SetActive(false);
        m_OthersObject.gameObject.SetActive(false);
        m_CashShop.SetActive(true);
    }

    public void CloseCashShop()
    {
        m_CashShop.SetActive(false);
        m_NormalShop.SetActive(true);
        m_OthersObject.gameObject.SetActive(true);
    }
}
