/*
 * Caps an InfiniteScroll at max rows. It sizes the content height to max items and clamps the
 * parent ScrollRect to it. Reused rows whose index is outside 0 to max-1 are hidden instead of
 * filled.
 */
using UnityEngine;

[RequireComponent(typeof(InfiniteScroll))]
public class ItemControllerLimited 
	: UnityEngine.EventSystems.UIBehaviour, IInfiniteScrollSetup 
{
	[SerializeField] [Range(1, 999)]
	private int max = 30;

	public void OnPostSetupItems()
	{
		var scroll = GetComponent<InfiniteScroll>();
		scroll.onUpdateItem.AddListener(OnUpdateItem);
		GetComponentInParent<UnityEngine.UI.ScrollRect>().movementType = UnityEngine.UI.ScrollRect.MovementType.Clamped;

		var rectTransform = GetComponent<RectTransform>();
		var size = rectTransform.sizeDelta;
		// With an ItemScale of 100 and max of 30, the content becomes 3000 units tall, so clamped
		// scrolling stops at the last row.
		size.y = scroll.ItemScale * this.max;
		rectTransform.sizeDelta = size;
	}

	public void OnUpdateItem(int itemCount, GameObject obj)
	{
		if (itemCount < 0 || itemCount >= this.max)
		{
			obj.SetActive(false);
		}
		else
		{
			// A row hidden earlier is switched back on when it is reused for an index in range.
			obj.SetActive(true);
			Item item = obj.GetComponentInChildren<Item>();
			item.UpdateItem(itemCount);
		}
	}
}
