/*
 * Hands each scroll index from an InfiniteScroll to the Item under the reused row. The parent
 * ScrollRect is set to unrestricted, so scrolling never stops at an end.
 */
using UnityEngine;
 
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerInfinite
    : UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup 
{
    public void OnPostSetupItems()
    {
        // The listener is added only once setup is done, so every update raised after that fills
        // its row's Item.
        GetComponent<InfiniteScroll>().onUpdateItem.AddListener(OnUpdateItem);
        GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Unrestricted;
    }
 
    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        Item item = obj.GetComponentInChildren<Item>();
        item.UpdateItem(itemCount);
    }
}
