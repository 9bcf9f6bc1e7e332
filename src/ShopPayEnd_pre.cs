using UnityEngine;

/// <summary>The purchase-done notice, shown at once outside the alert queue.</summary>
public class ShopPayEnd_pre : ViewBase
{
    public UILabel Info;

    public void F_ShowAlert2(string Parameter, GameObject alertView)
    {
        Info.text = Parameter;
    }

    public void OnClickClose()
    {
        Destroy(gameObject);
    }
}
