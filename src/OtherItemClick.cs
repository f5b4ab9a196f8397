/*
 * Handles a shop item button, using the GameObject's own name as the ShopSystem lookup key. An
 * unbought item first shows its child Confirmation panel; Buy hides it and passes the click on,
 * while NoBuy only hides it.
 */
using UnityEngine;

public class OtherItemClick : MonoBehaviour {

	public void Clicked()
    {
            if (ShopSystem.Instance.GetOtherItemByName(transform.name).UseState == ShopSystem.UsedState.NOT_BOUGHT)
            {
                transform.Find("Confirmation").gameObject.SetActive(true);
            }
            else
            {
                ShopSystem.Instance.ClickedOtherItem(transform.name);
            }
    }

    public void NoBuy()
    {
        transform.Find("Confirmation").gameObject.SetActive(false);
    }

    public void Buy()
    {
            transform.Find("Confirmation").gameObject.SetActive(false);
            ShopSystem.Instance.ClickedOtherItem(transform.name);
    }
}
