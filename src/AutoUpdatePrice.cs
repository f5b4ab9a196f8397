using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Automatically updates all the price tags on our in-game shop.
/// </summary>
public class AutoUpdatePrice : MonoBehaviour
{
    [SerializeField]
    private string ObjectID = string.Empty;  // Product ID

    private bool m_WorkedOnce;
    private Text m_Text;

    private string m_defaultText;

    private void Awake()
    {
        m_Text = GetComponent<Text>();
        m_defaultText = m_Text.text;
        m_WorkedOnce = false;
    }

    private void Update()
    {
        if (m_WorkedOnce)
        {
            return;
        }

        try
        {
            // Fucking magic
            Product ProductById = Purchaser.Instance.getProduct(ObjectID);
            m_Text.text = string.Format(m_defaultText, ProductById.metadata.localizedTitle.Substring(0, ProductById.metadata.localizedTitle.Length - 16), ProductById.metadata.localizedPrice.ToString(), ProductById.metadata.isoCurrencyCode.ToString());
            m_WorkedOnce = true;
        }
        catch
        {
            // Happens when the product wasn't found or we just didn't load it yet and there are no internet connections
            m_Text.text = "NOT AVAILABLE";
        }
    }
}
