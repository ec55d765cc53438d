/*
 * Shows one slot of the eraser picker: the thumbnail for an eraser index, taken from one of two
 * sprite collections, plus an icon when its second colour is unlocked.
 */
using UnityEngine;

public class OnlineSelectList : MonoBehaviour
{
	public int index;
	
	[SerializeField]
	private tk2dSprite	sprite		= null;
	
	[SerializeField]
	private GameObject	colorIcon	= null;
	
	[SerializeField]
	public tk2dSpriteCollectionData	thumbnailSpriteCollection_0;
	[SerializeField]
	public tk2dSpriteCollectionData	thumbnailSpriteCollection_1;
	
	public void SetImage(int _index){
		index = _index;
		// index is stored even when out of range, so GetIndex still returns it while the sprite
		// stays unchanged.
		if( OnlineEraserSetting.EraserTable.Length <= _index )return;
		// Indices up to 160 use the first collection, higher ones the second.
		if(index <= 160){
			sprite.SetSprite(thumbnailSpriteCollection_0, OnlineEraserSetting.EraserTable[index].image_name[0]);
		}else{
			sprite.SetSprite(thumbnailSpriteCollection_1, OnlineEraserSetting.EraserTable[index].image_name[0]);
		}
		
		if(GameSaveData.IsEraserUnlock(_index, GameSaveData.ERASER_COLOR_TYPE.COLOR1))
		{
			colorIcon.SetActive(true);
		}
		else
		{
			colorIcon.SetActive(false);
		}
	}
	
	public int GetIndex(){
		return index;
	}
}
