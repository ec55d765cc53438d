/*
 * Sets the parent ScrollRect to unrestricted once InfiniteScroll setup is done. Items are only
 * filled by updates that arrive before that point, so rows keep the indices they got at setup
 * while they loop.
 */
using UnityEngine;
 
[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLoop
    : UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup
{
    private bool isSetuped;
 
    public void OnPostSetupItems()
    {
        GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Unrestricted;
        isSetuped = true;
    }
 
    public void OnUpdateItem(int itemCount, GameObject obj)
    {
        // isSetuped becomes true in OnPostSetupItems, and after that every later update is
        // ignored.
        if (!isSetuped)
        {
            Item item = obj.GetComponentInChildren<Item>();
            item.UpdateItem(itemCount);
        }
    }
}
