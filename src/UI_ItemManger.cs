/*
 * Keeps the inventory as a row of sprite slots filled from the left and tells PlayManager which
 * slot is selected. AddItem writes into the first empty slot, UseItem removes a slot and closes
 * the gap, and each slot button calls SelectSlot with its fixed index.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Inventory slots: each slot's spriteName is the item's name, "" when empty.
/// </summary>
public class UI_ItemManger : MonoBehaviour {

	public PlayManager playManager;
	public UI_Manager uiManager;
	public UISprite[] slots;

	public void AddItem(string itemName) {
		if(string.IsNullOrEmpty(itemName))
			return;

		for(int i = 0; i < slots.Length; i++) {
			// When every slot is full, the new item is not stored.
			if(string.IsNullOrEmpty(slots[i].spriteName)) {
				slots[i].spriteName = itemName;
				return;
			}
		}
	}

	// the used item goes, the ones to its right move left
	public void UseItem(int index) {
		// With slots A, B, C and empty, UseItem(1) leaves A, C, empty, empty. An index out of
		// range changes no slot but still disables the detail button.
		if(index >= 0 && index < slots.Length) {
			for(int i = index; i < slots.Length - 1; i++) {
				slots[i].spriteName = slots[i + 1].spriteName;
			}
			slots[slots.Length - 1].spriteName = string.Empty;
		}
		uiManager.ItemDetailButton_Disable();
	}

	void SelectSlot(int index) {
		SoundManager.Instance.Sfx_BtnNomal();

		string itemName = slots[index].spriteName;
		if(string.IsNullOrEmpty(itemName)) {
			playManager.inven_selectItemName = string.Empty;
			// An empty slot clears the selection and uses -1 as the index.
			playManager.inven_selectItemCount = -1;
			uiManager.ItemDetailButton_Disable();
			return;
		}

		playManager.inven_selectItemName = itemName;
		playManager.inven_selectItemCount = index;
		uiManager.ItemDetailButton_Enable();
	}

	public void Btn_Slot0() { SelectSlot(0); }
	public void Btn_Slot1() { SelectSlot(1); }
	public void Btn_Slot2() { SelectSlot(2); }
	public void Btn_Slot3() { SelectSlot(3); }
	public void Btn_Slot4() { SelectSlot(4); }
	public void Btn_Slot5() { SelectSlot(5); }
}
