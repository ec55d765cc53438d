// Stand-in for the InfiniteScroll list asset (InfiniteScroll, IInfiniteScrollSetup and its sample Item).
// A small working replacement: on Start it makes the rows from its template, hands each row and its index
// to the IInfiniteScrollSetup components of its object (OnUpdateItem), then calls their OnPostSetupItems.
// Rows are not moved by scrolling; onUpdateItem is the event the asset raises when a row takes a new index.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public interface IInfiniteScrollSetup
{
	void OnPostSetupItems();
	void OnUpdateItem(int itemCount, GameObject obj);
}

public class InfiniteScroll : MonoBehaviour
{
	public enum Direction { Vertical, Horizontal }

	[System.Serializable]
	public class OnItemPositionChange : UnityEvent<int, GameObject> { }

	public RectTransform itemBase;
	public int instantiateItemCount = 9;
	public Direction direction;
	public OnItemPositionChange onUpdateItem = new OnItemPositionChange();

	float itemScale = -1;

	// The row's height (or width, for a horizontal list), taken from the template.
	public float ItemScale
	{
		get
		{
			if (itemScale == -1)
			{
				itemScale = direction == Direction.Vertical ? itemBase.sizeDelta.y : itemBase.sizeDelta.x;
			}
			return itemScale;
		}
	}

	void Start()
	{
		List<IInfiniteScrollSetup> controllers = new List<IInfiniteScrollSetup>();
		foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
		{
			if (behaviour is IInfiniteScrollSetup)
			{
				controllers.Add((IInfiniteScrollSetup)behaviour);
			}
		}
		itemBase.gameObject.SetActive(false);
		for (int i = 0; i < instantiateItemCount; i++)
		{
			GameObject row = (GameObject)Instantiate(itemBase.gameObject);
			row.transform.SetParent(transform, false);
			row.name = i.ToString();
			row.transform.localPosition = direction == Direction.Vertical ? new Vector3(0, -ItemScale * i, 0) : new Vector3(ItemScale * i, 0, 0);
			row.SetActive(true);
			foreach (IInfiniteScrollSetup controller in controllers)
			{
				controller.OnUpdateItem(i, row);
			}
		}
		foreach (IInfiniteScrollSetup controller in controllers)
		{
			controller.OnPostSetupItems();
		}
	}
}

// The asset's sample row: shows its index.
public class Item : MonoBehaviour
{
	[SerializeField] Text uiText;

	public void UpdateItem(int count)
	{
		uiText.text = count.ToString();
	}
}
