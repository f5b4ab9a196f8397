/*
 * Holds the shop's two catalogs: player skins, which are bought once and worn one at a time, and
 * other items, which move between not bought, bought and used. Both are kept in sync with
 * comma-separated lists stored through StatsHandler. Start rebuilds the state from those lists,
 * restores the custom background color into ColorManager and the shop UI, and makes sure at least
 * one other item is in use. Purchases deduct dots, append to the stored lists and refresh
 * Shop_Manager, and wearing a skin swaps the GFX sprite on scene players and on player prefabs.
 */
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.UI;

class ShopSystem : MonoBehaviour
{
    [Serializable]
    public struct Item
    {
        public string Name;
        public Sprite Sprite;

        public int Price;

        public bool Bought;
    }

    [Serializable]
    public struct OtherItem
    {
        public string ID;

        public int Price;

        public UsedState UseState;
    }

    /// <summary>
    /// Numbering starts at 1, so a default OtherItem, whose field is 0, matches none of these
    /// states.
    /// </summary>
    public enum UsedState
    {
        NOT_BOUGHT = 1,
        BOUGHT,
        USED
    }

    [SerializeField]
    Item[] m_Items;

    [SerializeField]
    OtherItem[] m_OtherItems;

    [SerializeField]
    Transform[] m_PlayerPrefabs;

    static ShopSystem m_Instance;

    void Awake()
    {
        if (m_Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(this);
        m_Instance = this;
    }

    void Start()
    {
        // The first other item counts as owned before the stored lists are applied.
        m_OtherItems[0].UseState = UsedState.BOUGHT;

        // An empty stored string splits into one empty entry, which simply matches no item name.
        string[] BoughtItems = StatsHandler.Instance.GetString(StatsHandler.KEYS.BOUGHT, string.Empty).Split(new char[] { ',' });

        for (int i = 0; i < BoughtItems.Length; i++)
        {
            for (int j = 0; j < m_Items.Length; j++)
            {
                if (m_Items[j].Name == BoughtItems[i])
                {
                    m_Items[j].Bought = true;
                    break;
                }
            }
        }

        string[] BoughtOtherItems = StatsHandler.Instance.GetString(StatsHandler.KEYS.BOUGHTOTHERITEMS, string.Empty).Split(new char[] { ',' });

        for (int i = 0; i < BoughtOtherItems.Length; i++)
        {
            for (int j = 0; j < m_OtherItems.Length; j++)
            {
                if (m_OtherItems[j].ID == BoughtOtherItems[i])
                {
                    m_OtherItems[j].UseState = UsedState.BOUGHT;
                    break;
                }
            }
        }

        // Used items are applied after bought ones, so USED overrides BOUGHT for any ID that
        // appears in both lists.
        string[] UsedOtherItems = StatsHandler.Instance.GetString(StatsHandler.KEYS.USEDOTHERITEMS, string.Empty).Split(new char[] { ',' });

        for (int i = 0; i < UsedOtherItems.Length; i++)
        {
            for (int j = 0; j < m_OtherItems.Length; j++)
            {
                if (m_OtherItems[j].ID == UsedOtherItems[i])
                {
                    m_OtherItems[j].UseState = UsedState.USED;
                    break;
                }
            }
        }

        // The fallback text parses because float.Parse accepts spaces around each number: "1, 1,
        // 1" splits into "1", " 1" and " 1", which gives white.
        string[] _ccol = StatsHandler.Instance.GetString(StatsHandler.KEYS.CUSTOMBACKGROUNDCOLOR, "1, 1, 1").Split(new char[] { ',' });

        // Assigning the property also writes the value back to storage and recolors the camera.
        ColorManager.Instance.CustomBackgroundColor = new Color(float.Parse(_ccol[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat), float.Parse(_ccol[1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat), float.Parse(_ccol[2], System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
        Shop_Manager.Instance.ColorPicker.GetComponent<ColorPicker>().CurrentColor = ColorManager.Instance.CustomBackgroundColor;
        Shop_Manager.Instance.OthersObject.Find("custom_background").Find("Preview").GetComponent<RawImage>().color = ColorManager.Instance.CustomBackgroundColor;

        // This runs after both lists are applied, so the fallback to default_pack only happens
        // when nothing stored is in use.
        CheckForOneUsed();

        Shop_Manager.Instance.UpdateShop();
    }

    public void DeleteInstance()
    {
        Destroy(gameObject);
        m_Instance = null;
    }

    #region OtherItems
    /// <summary>
    /// A click moves the item one step. A not-bought item is purchased and put in use with the
    /// color picker opened, a bought item is put in use, and a used item goes back to bought.
    /// </summary>
    public void ClickedOtherItem(string ItemName)
    {
        // An unknown name resolves to index 0, so it acts on the first item.
        int ItemID = GetOtherItemIDByName(ItemName);

        if (m_OtherItems[ItemID].UseState == UsedState.NOT_BOUGHT)
        {
            int Dots = StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0);

            if (Dots < m_OtherItems[ItemID].Price)
            {
                SoundManager.Instance.PlaySound("shopfail");
                return;
            }

            Dots -= m_OtherItems[ItemID].Price;
            StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, Dots);

            m_OtherItems[ItemID].UseState = UsedState.USED;

            // Settles the default_pack/custom_background conflict and stores only this ID as the
            // used list.
            CheckForUseStates(ItemID);

            Shop_Manager.Instance.selectingColorForItem = m_OtherItems[ItemID].ID;
            Shop_Manager.Instance.ColorPicker.SetActive(true);

            Shop_Manager.Instance.ColorPicker.GetComponent<ColorPicker>().FirstTime = true;

            Shop_Manager.Instance.UpdateShop();

            SoundManager.Instance.PlaySound("shopsuccess");

            string s = StatsHandler.Instance.GetString(StatsHandler.KEYS.BOUGHTOTHERITEMS, string.Empty);

            if (s.Length != 0)
                s += ",";

            s += m_OtherItems[ItemID].ID;

            StatsHandler.Instance.SetString(StatsHandler.KEYS.BOUGHTOTHERITEMS, s);
        }
        else if (m_OtherItems[ItemID].UseState == UsedState.BOUGHT)
        {
            m_OtherItems[ItemID].UseState = UsedState.USED;

            CheckForUseStates(ItemID);

            Shop_Manager.Instance.UpdateShop();

            switch (m_OtherItems[ItemID].ID)
            {
                case "default_pack":
                case "custom_background":
                    ColorManager.Instance.UpdateColors();
                    break;
            }

            // The used list is rebuilt from every USED item here, replacing the single ID that
            // CheckForUseStates just stored.
            string s1 = string.Empty;

            for (int i = 0; i < m_OtherItems.Length; i++)
            {
                if (m_OtherItems[i].UseState == UsedState.USED)
                {
                    if (s1.Length != 0)
                        s1 += ",";

                    s1 += m_OtherItems[i].ID;
                }
            }

            Debug.Log("USING ITEMS: " + s1);

            StatsHandler.Instance.SetString(StatsHandler.KEYS.USEDOTHERITEMS, s1);
        }
        else if (m_OtherItems[ItemID].UseState == UsedState.USED)
        {
            m_OtherItems[ItemID].UseState = UsedState.BOUGHT;

            // If this was the only item in use, the check clicks default_pack again. For example,
            // turning off default_pack while nothing else is in use puts it straight back to USED.
            CheckForOneUsed();

            Shop_Manager.Instance.UpdateShop();
        }
    }

    /// <summary>
    /// custom_background and default_pack cannot both be in use. Choosing custom_background sets
    /// default_pack to BOUGHT, and choosing default_pack demotes custom_background only when
    /// custom_background is USED.
    /// </summary>
    public void CheckForUseStates(int otherItem)
    {
        if (m_OtherItems[otherItem].ID == "custom_background")
            m_OtherItems[GetOtherItemIDByName("default_pack")].UseState = UsedState.BOUGHT;
        else if (m_OtherItems[otherItem].ID == "default_pack")
        {
            if (m_OtherItems[GetOtherItemIDByName("custom_background")].UseState == UsedState.USED)
                m_OtherItems[GetOtherItemIDByName("custom_background")].UseState = UsedState.BOUGHT;
        }

        StatsHandler.Instance.SetString(StatsHandler.KEYS.USEDOTHERITEMS, m_OtherItems[otherItem].ID);
        CheckForOneUsed();
    }

    public void CheckForOneUsed()
    {
        bool flag = false;

        // flag holds the state of the item checked last, and the loop stops at the first USED one,
        // so flag ends true exactly when some item is in use.
        for (int i = 0; i < m_OtherItems.Length; i++)
        {
            flag = m_OtherItems[i].UseState == UsedState.USED;

            if (flag) break;
        }

        if (!flag)
        {
            // The recursion ends here: when default_pack is BOUGHT, its click marks it USED before
            // CheckForUseStates calls back into this method.
            this.ClickedOtherItem("default_pack");
            return;
        }
    }

    public int GetOtherItemIDByName(string ItemName)
    {
        for (int i = 0; i < m_OtherItems.Length; i++)
        {
            if (m_OtherItems[i].ID == ItemName) return i;
        }

        // Returns 0, not -1, on a miss, so callers cannot tell a missing name from the first item.
        return 0;
    }

    public OtherItem GetOtherItemByName(string ItemName)
    {
        for (int i = 0; i < m_OtherItems.Length; i++)
        {
            if (m_OtherItems[i].ID == ItemName) return m_OtherItems[i];
        }

        // On a miss, the returned struct has a null ID and a UseState of 0.
        return default(OtherItem);
    }
    #endregion

    #region Items
    public bool BuyItem(string ItemName)
    {
        int ItemID = getItemID(ItemName);

        // getItemID returns -1 for an unknown name, which is reported as a failed purchase.
        return ItemID < 0 ? false : BuyItem(ItemID);
    }

    public bool BuyItem(int ItemID)
    {
        if (m_Items[ItemID].Bought)
            return true;

        int Dots = StatsHandler.Instance.GetInt(StatsHandler.KEYS.DOTS, 0);

        if (Dots < m_Items[ItemID].Price)
        {
            SoundManager.Instance.PlaySound("shopfail");
            return false;
        }

        // For example, 120 dots and a price of 50 store 70.
        Dots -= m_Items[ItemID].Price;
        StatsHandler.Instance.SetInt(StatsHandler.KEYS.DOTS, Dots);

        m_Items[ItemID].Bought = true;

        string s = StatsHandler.Instance.GetString(StatsHandler.KEYS.BOUGHT, string.Empty);

        if (s.Length != 0)
            s += ",";

        // Names are appended in purchase order, and Start reads them back by splitting on commas.
        s += m_Items[ItemID].Name;

        StatsHandler.Instance.SetString(StatsHandler.KEYS.BOUGHT, s);

        Shop_Manager.Instance.UpdateShop();

        SoundManager.Instance.PlaySound("shopsuccess");

        return true;
    }

    public bool UseItem(string ItemName)
    {
        int ItemID = getItemID(ItemName);

        return ItemID < 0 ? false : UseItem(ItemID);
    }

    public bool UseItem(int ItemID)
    {
        if (!m_Items[ItemID].Bought) return false;

        // Only one skin is worn at a time, so its name replaces the stored value.
        StatsHandler.Instance.SetString(StatsHandler.KEYS.USED, m_Items[ItemID].Name);
        Shop_Manager.Instance.UpdateShop();

        UpdatePlayerPrefabs();

        return true;
    }

    public Item GetItemByName(string ItemName)
    {
        for (int i = 0; i < m_Items.Length; i++)
        {
            if (m_Items[i].Name == ItemName) return m_Items[i];
        }

        return default(Item);
    }

    public int GetBoughtItemsCount()
    {
        int c = 0;

        for (int i = 0; i < m_Items.Length; i++)
        {
            if (m_Items[i].Bought) c++;
        }

        return c;
    }

    public void UpdatePlayerPrefabs()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // Looked up once so every player and prefab gets the same sprite, which is null if the
        // stored name matches no item.
        Sprite usedSprite = GetUsedItem().Sprite;

        for (int i = 0; i < players.Length; i++)
        {
            players[i].transform.FindChild("GFX").GetComponent<SpriteRenderer>().sprite = usedSprite;
        }

        for (int i = 0; i < m_PlayerPrefabs.Length; i++)
        {
            if (m_PlayerPrefabs[i] && m_PlayerPrefabs[i].FindChild("GFX"))
            {
                m_PlayerPrefabs[i].FindChild("GFX").GetComponent<SpriteRenderer>().sprite = usedSprite;
            }
        }
    }

    int getItemID(string ItemName)
    {
        for (int i = 0; i < m_Items.Length; i++)
        {
            if (m_Items[i].Name == ItemName) return i;
        }

        return -1;
    }

    public Item GetUsedItem()
    {
        for (int i = 0; i < m_Items.Length; i++)
        {
            // The stored name falls back to Default when nothing has been worn yet.
            if (m_Items[i].Name == StatsHandler.Instance.GetString(StatsHandler.KEYS.USED, "Default")) return m_Items[i];
        }

        return default(Item);
    }
    #endregion

    public Item[] Items { get { return m_Items; } }
    public OtherItem[] OtherItems { get { return m_OtherItems; } }
    public static ShopSystem Instance { get { return m_Instance; } }
}
