// Stand-in for 2D Toolkit (tk2dSprite, tk2dSlicedSprite, tk2dButton, tk2dSpriteCollectionData), with the
// project's own patch GetTextureName(). Plain: a collection is a list of sprite names, a sprite holds its
// collection, sprite id, colour and scale; nothing is drawn. A button's click sends its message to its target.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string[] spriteNames = new string[0];

	public int GetSpriteIdByName(string name, int defaultValue)
	{
		int id = System.Array.IndexOf(spriteNames, name);
		return id < 0 ? defaultValue : id;
	}

	public int GetSpriteIdByName(string name) { return GetSpriteIdByName(name, 0); }
}

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] tk2dSpriteCollectionData collection;
	[SerializeField] int _spriteId;
	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;

	public tk2dSpriteCollectionData Collection { get { return collection; } set { collection = value; } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public Color color { get { return _color; } set { _color = value; } }
	public Vector3 scale { get { return _scale; } set { _scale = value; } }

	public bool FlipX
	{
		get { return _scale.x < 0; }
		set { _scale.x = value ? -MathF.Abs(_scale.x) : MathF.Abs(_scale.x); }
	}

	public bool FlipY
	{
		get { return _scale.y < 0; }
		set { _scale.y = value ? -MathF.Abs(_scale.y) : MathF.Abs(_scale.y); }
	}

	// An unknown name gives sprite 0, the collection's first.
	public int GetSpriteIdByName(string name)
	{
		return collection == null ? 0 : collection.GetSpriteIdByName(name);
	}

	public bool SetSprite(string spriteName)
	{
		int id = collection == null ? -1 : collection.GetSpriteIdByName(spriteName, -1);
		if (id < 0)
		{
			Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
			return false;
		}
		_spriteId = id;
		return true;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		_spriteId = newSpriteId;
	}

	public bool SetSprite(tk2dSpriteCollectionData newCollection, string spriteName)
	{
		collection = newCollection;
		return SetSprite(spriteName);
	}

	// The project's patch: the name of the sprite shown (null when the collection has no such sprite).
	public string GetTextureName()
	{
		if (collection == null || _spriteId < 0 || _spriteId >= collection.spriteNames.Length)
		{
			return null;
		}
		return collection.spriteNames[_spriteId];
	}

	// A unit quad under the sprite's scale, centred on the sprite.
	public virtual Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(MathF.Abs(_scale.x), MathF.Abs(_scale.y), 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions { get { return _dimensions; } set { _dimensions = value; } }

	public override Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(MathF.Abs(_dimensions.x * scale.x), MathF.Abs(_dimensions.y * scale.y), 0f));
	}
}

public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	public string buttonDownSprite = "button_down";
	public string buttonUpSprite = "button_up";
	public string buttonPressedSprite = "button_up";

	int buttonDownSpriteId = -1, buttonUpSpriteId = -1, buttonPressedSpriteId = -1;

	public void UpdateSpriteIds()
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite == null)
		{
			return;
		}
		buttonDownSpriteId = buttonDownSprite.Length > 0 ? sprite.GetSpriteIdByName(buttonDownSprite) : -1;
		buttonUpSpriteId = buttonUpSprite.Length > 0 ? sprite.GetSpriteIdByName(buttonUpSprite) : -1;
		buttonPressedSpriteId = buttonPressedSprite.Length > 0 ? sprite.GetSpriteIdByName(buttonPressedSprite) : -1;
	}

	// A press and release on the button: a disabled or inactive button does nothing.
	public void Click()
	{
		if (!enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		if (targetObject != null && messageName.Length > 0)
		{
			targetObject.SendMessage(messageName);
		}
	}
}
