using UnityEngine;

/// <summary>
/// Redirects onclick event to a colorpicker in the shop.
/// </summary>
public class CustomPicker : MonoBehaviour
{
    public void OnClicked()
    {
        if (ShopSystem.Instance.GetOtherItemByName(transform.parent.name).UseState == ShopSystem.UsedState.NOT_BOUGHT)
        {
            transform.parent.Find("Confirmation").gameObject.SetActive(true);
            return;
        }

        Shop_Manager.Instance.selectingColorForItem = transform.parent.name;
        Shop_Manager.Instance.ColorPicker.SetActive(true);
    }
}
