/*
 * Pairs an item type with a buff time and a scene effect object, with the effect assigned through
 * its public field.
 */
using UnityEngine;

/// <summary>
/// 物品buffer.方便管理在画面上的替身.
/// </summary>
public class ItemBuffer {
	public Item.ITEM_TYPE BufferType;
	public float BufferTime;
	public GameObject Effect;


	public ItemBuffer(Item.ITEM_TYPE aType, float aTime)
	{
		BufferType = aType;
		BufferTime = aTime;
	}

}
