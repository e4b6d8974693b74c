/*
 * Places dragged item icons into ten fixed equipment slots and keeps an EquipmentControl in step
 * with what the slots hold. Initialize must run before any other method, because it caches the
 * slot components that every lookup and comparison uses. AssignEquipment picks a slot from the
 * item's type, its subtype and the drop target, then moves and resizes the icon and registers the
 * item. ReplaceEquipment checks that the dropped item fits an occupied slot, clears that slot
 * through UnassignEquipment, then calls AssignEquipment. CheckOccupiedSlot and CheckFreeSlot
 * report where an item sits or could go, trying weapon and ring slots in a fixed order.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EquipmentUI : MonoBehaviour
{
	public EquipmentControl equipment;
	public GameObject head, torso, hand;
	public GameObject trouser, legs;
	public GameObject leftRing;
	public GameObject rightRing;
	public GameObject amulet;
	public GameObject mainWeapon;
	public GameObject secondWeapon;
	private EquipmentSlotInfo headSlotInfo, torsoSlotInfo, handSlotInfo;
	private EquipmentSlotInfo trouserSlotInfo, legsSlotInfo;
	private EquipmentSlotInfo leftRingSlotInfo, rightRingSlotInfo;
	private EquipmentSlotInfo amuletSlotInfo;
	private EquipmentSlotInfo mainWeaponSlotInfo, secondWeaponSlotInfo;

	void Awake() {

	}

	public bool AssignEquipment(ItemSlotInfo slotInfo, EquipmentSlotInfo pointEquipmentSlotInfo) // Item info should be the p1 and the drag slot should be p2.
	{
		// The dragged icon's own slot component supplies the type data and also acts as a
		// sentinel: if no case below replaces currentSlotInfo, the check after the switch returns
		// false.
		EquipmentSlotInfo currentSlotInfo = slotInfo.GetComponent<EquipmentSlotInfo>();
		switch (currentSlotInfo.itemType)
		{
			case ItemProperties.ItemType.Weapon:
				// A weapon dropped on the second slot always goes there as the left side, even if
				// that slot is occupied. Otherwise the main slot is used only when it has no icon.
				// With the main slot full and the drop elsewhere, nothing changes and the method
				// returns false.
				if (pointEquipmentSlotInfo == secondWeaponSlotInfo)
				{
					(slotInfo.item as WeaponProperties).weaponSide = WeaponProperties.WeaponSide.Left;
					currentSlotInfo = secondWeaponSlotInfo;
				}
				else if (mainWeaponSlotInfo.itemUI == null)
                {
					(slotInfo.item as WeaponProperties).weaponSide = WeaponProperties.WeaponSide.Right;
					currentSlotInfo = mainWeaponSlotInfo;
				}
				break;

			case ItemProperties.ItemType.Armor:
				// Armor ignores the drop target and takes the one slot for its subtype, with Boot
				// mapping to the legs slot. A subtype without a case leaves currentSlotInfo
				// unchanged, so the method returns false.
				switch (currentSlotInfo.armorType)
				{
					case ItemProperties.ArmorType.Head:
						currentSlotInfo = headSlotInfo;
						break;

					case ItemProperties.ArmorType.Torso:
						currentSlotInfo = torsoSlotInfo;
						break;

					case ItemProperties.ArmorType.Boot:
						currentSlotInfo = legsSlotInfo;
						break;

					case ItemProperties.ArmorType.Hand:
						currentSlotInfo = handSlotInfo;
						break;
					case ItemProperties.ArmorType.Trouser:
						currentSlotInfo = trouserSlotInfo;
						break;
				}
				break;

			case ItemProperties.ItemType.Accessory:
				switch (currentSlotInfo.accessoryType)
				{
					case ItemProperties.AccessoryType.Necklace:
						currentSlotInfo = amuletSlotInfo;
						break;
					// Rings follow the weapon rule: left only when dropped on the left slot, right
					// only when the right slot has no icon.
					case ItemProperties.AccessoryType.Ring:
						if (pointEquipmentSlotInfo == leftRingSlotInfo)
						{
							currentSlotInfo = leftRingSlotInfo;
							(slotInfo.item as AccessoryProperties).ringSide = AccessoryProperties.RingSide.Left;
						}
						else if (rightRingSlotInfo.itemUI == null)
						{
							currentSlotInfo = rightRingSlotInfo;
							(slotInfo.item as AccessoryProperties).ringSide = AccessoryProperties.RingSide.Right;
						}
						break;
				}
				break;
		}
		// Any reassignment above makes this differ from the source component, which is what marks
		// a target as found.
		if (currentSlotInfo != slotInfo.GetComponent<EquipmentSlotInfo>())
		{
			equipment.AddEquipment(slotInfo.item);
			currentSlotInfo.item = slotInfo.item;
			RectTransform imageSizeRef = pointEquipmentSlotInfo.GetComponent<RectTransform>();
			currentSlotInfo.itemUI = slotInfo.itemUI;
			currentSlotInfo.itemUI.transform.SetParent(currentSlotInfo.transform);
			RectTransform rect = currentSlotInfo.itemUI.GetComponent<RectTransform>();
			// SetParent keeps the world position by default, so localPosition is zeroed afterwards
			// to snap the icon onto the slot's origin.
			currentSlotInfo.itemUI.GetComponent<RectTransform>().localPosition = Vector3.zero;
			// Size comes from the slot the icon is placed in, which may differ from the drop target.
			rect.sizeDelta = new Vector2(currentSlotInfo.sizeX, currentSlotInfo.sizeY); // Assign the image size that the originator has to this one.
			return true; // It is an internal move
		}
		else
			return false; // The item is not found, external calling required
	}

	/// <summary>
	/// Reparents equipmentSlotInfo.itemUI under the root transform of mainWeapon's hierarchy,
	/// removes the point slot's item from EquipmentControl, and clears both slot fields. Unlike
	/// RemoveEquipment, the icon object is kept, so ReplaceEquipment can hand it back as the moving
	/// icon.
	/// </summary>
	public void UnassignEquipment(EquipmentSlotInfo equipmentSlotInfo, EquipmentSlotInfo pointEquipmentSlotInfo) // p1 is the one being removed
	{
		equipmentSlotInfo.itemUI.transform.SetParent(mainWeapon.transform.root);
		equipment.RemoveEquipment(pointEquipmentSlotInfo.item);
		pointEquipmentSlotInfo.itemUI = null;
		pointEquipmentSlotInfo.item = null;
	}

	/// <summary>
	/// Does nothing unless the target slot already holds an icon and the item's type equals the
	/// slot's type.
	/// </summary>
	public void ReplaceEquipment(ItemSlotInfo slotInfo, EquipmentSlotInfo pointEquipmentSlotInfo) // p1 is being placed on another slot(P2, the new slot)
	{
		if (pointEquipmentSlotInfo.itemUI != null)
		{
			if (slotInfo.item.itemType == pointEquipmentSlotInfo.itemType)
			{
				bool replaceable = false;
				EquipmentSlotInfo currentSlotInfo = slotInfo.GetComponent<EquipmentSlotInfo>();
				// Weapons are always swappable, while armor and accessories also need the dragged
				// icon's subtype to match the slot's. For example, a Head item dropped on an
				// occupied Head slot sets replaceable, but the same item on the Torso slot leaves
				// it false and nothing moves.
				switch (slotInfo.item.itemType)
				{
					case ItemProperties.ItemType.Weapon:
						replaceable = true;
						break;

					case ItemProperties.ItemType.Armor:
						switch (pointEquipmentSlotInfo.armorType)
						{
							case ItemProperties.ArmorType.Boot:
								if (currentSlotInfo.armorType == ItemProperties.ArmorType.Boot)
									replaceable = true;
								break;

							case ItemProperties.ArmorType.Head:
								if (currentSlotInfo.armorType == ItemProperties.ArmorType.Head)
									replaceable = true;
								break;

							case ItemProperties.ArmorType.Hand:
								if (currentSlotInfo.armorType == ItemProperties.ArmorType.Hand)
									replaceable = true;
								break;

							case ItemProperties.ArmorType.Torso:
								if (currentSlotInfo.armorType == ItemProperties.ArmorType.Torso)
									replaceable = true;
								break;

							case ItemProperties.ArmorType.Trouser:
								if (currentSlotInfo.armorType == ItemProperties.ArmorType.Trouser)
									replaceable = true;
								break;
						}
						break;

					case ItemProperties.ItemType.Accessory:
						switch (pointEquipmentSlotInfo.accessoryType)
						{
							case ItemProperties.AccessoryType.Necklace:
								if (currentSlotInfo.accessoryType == ItemProperties.AccessoryType.Necklace)
									replaceable = true;
								break;
							case ItemProperties.AccessoryType.Ring:
								if (currentSlotInfo.accessoryType == ItemProperties.AccessoryType.Ring)
									replaceable = true;
								break;
						}
						break;
				}
				if (replaceable)
				{
					// The flags swap, so the displaced icon becomes the one being dragged and the
					// dropped one stops moving.
					pointEquipmentSlotInfo.itemUI.GetComponent<ItemIconClick>().IsMoving = true;
					slotInfo.GetComponent<ItemIconClick>().IsMoving = false;
					// Unassigning first clears the slot's itemUI, which lets AssignEquipment's
					// empty-slot check pass for the main weapon slot. AssignEquipment's return
					// value is not used here.
					UnassignEquipment(pointEquipmentSlotInfo.itemUI.GetComponent<EquipmentSlotInfo>(), pointEquipmentSlotInfo);
					// This AssignEquipment will replace the movingSlot's ui with the pointSlot's item
					AssignEquipment(slotInfo, pointEquipmentSlotInfo);
				}
			}
		}
	}

	/// <summary>
	/// Finds where an item is already equipped. For weapons and rings, occupied means a slot holds
	/// this exact icon, checked main before second and right before left. For armor and necklaces,
	/// it means the subtype's slot holds any item. slotInfo.item must not be null.
	/// </summary>
	public bool CheckOccupiedSlot(EquipmentSlotInfo slotInfo, out EquipmentSlotInfo result)
	{
		bool isOccupied = false;
		result = null;
		switch (slotInfo.item.itemType)
		{
			case ItemProperties.ItemType.Weapon:
				// When no weapon slot holds this icon, result still points at the main slot while
				// the method returns false. Rings do the same with the right slot, and armor and
				// necklace results are set whether or not the slot is occupied.
				result = mainWeaponSlotInfo;
				if (mainWeaponSlotInfo.item != null && mainWeaponSlotInfo.itemUI == slotInfo.itemUI)
				{
					isOccupied = true;
					result = mainWeaponSlotInfo;
				}
				else if (secondWeaponSlotInfo.item != null && secondWeaponSlotInfo.itemUI == slotInfo.itemUI)
				{
					isOccupied = true;
					result = secondWeaponSlotInfo;
				}
				break;

			case ItemProperties.ItemType.Armor:
				switch (slotInfo.armorType)
				{
					case ItemProperties.ArmorType.Boot:
						if (legsSlotInfo.item != null)
							isOccupied = true;
						result = legsSlotInfo;
						break;
					case ItemProperties.ArmorType.Head:
						if (headSlotInfo.item != null)
							isOccupied = true;
						result = headSlotInfo;
						break;
					case ItemProperties.ArmorType.Hand:
						if (handSlotInfo.item != null)
							isOccupied = true;
						result = handSlotInfo;
						break;
					case ItemProperties.ArmorType.Torso:
						if (torsoSlotInfo.item != null)
							isOccupied = true;
						result = torsoSlotInfo;
						break;
					case ItemProperties.ArmorType.Trouser:
						if (trouserSlotInfo.item != null)
							isOccupied = true;
						result = trouserSlotInfo;
						break;
				}
				break;

			case ItemProperties.ItemType.Accessory:
				switch (slotInfo.accessoryType)
				{
					case ItemProperties.AccessoryType.Necklace:
						if (amuletSlotInfo.item != null)
							isOccupied = true;
						result = amuletSlotInfo;
						break;
					case ItemProperties.AccessoryType.Ring:
						result = rightRingSlotInfo;
						if (rightRingSlotInfo.item != null && rightRingSlotInfo.itemUI == slotInfo.itemUI)
						{
							isOccupied = true;
							result = rightRingSlotInfo;
						}
						else if (leftRingSlotInfo.item != null && leftRingSlotInfo.itemUI == slotInfo.itemUI)
						{
							isOccupied = true;
							result = leftRingSlotInfo;
						}
						break;
				}
				break;
		}
		return isOccupied;
	}

	/// <summary>
	/// True means a free slot was found and put in result.
	/// </summary>
	public bool CheckFreeSlot(EquipmentSlotInfo slotInfo, out EquipmentSlotInfo result)
	{
		// Weapons try main then second and rings try right then left, so with both rings worn the
		// method returns false. On false, result stays null, except for rings, where it keeps the
		// right slot set below.
		bool isFree = false;
		result = null;
		switch (slotInfo.item.itemType)
		{
			case ItemProperties.ItemType.Weapon:
				if (mainWeaponSlotInfo.item == null)
				{
					isFree = true;
					result = mainWeaponSlotInfo;
				}
				else if (secondWeaponSlotInfo.item == null)
				{
					isFree = true;
					result = secondWeaponSlotInfo;
				}
				break;

			case ItemProperties.ItemType.Armor:
				switch (slotInfo.armorType)
				{
					case ItemProperties.ArmorType.Boot:
						if (legsSlotInfo.item == null)
						{
							isFree = true;
							result = legsSlotInfo;
						}
						break;
					case ItemProperties.ArmorType.Head:
						if (headSlotInfo.item == null)
						{
							isFree = true;
							result = headSlotInfo;
						}
						break;
					case ItemProperties.ArmorType.Hand:
						if (handSlotInfo.item == null)
						{
							isFree = true;
							result = handSlotInfo;
						}
						break;
					case ItemProperties.ArmorType.Torso:
						if (torsoSlotInfo.item == null)
						{
							isFree = true;
							result = torsoSlotInfo;
						}
						break;
					case ItemProperties.ArmorType.Trouser:
						if (trouserSlotInfo.item == null)
						{
							isFree = true;
							result = trouserSlotInfo;
						}
						break;
				}
				break;

			case ItemProperties.ItemType.Accessory:
				switch (slotInfo.accessoryType)
				{
					case ItemProperties.AccessoryType.Necklace:
						if (amuletSlotInfo.item == null)
						{
							isFree = true;
							result = amuletSlotInfo;
						}
						break;
					case ItemProperties.AccessoryType.Ring:
						result = rightRingSlotInfo;
						if (rightRingSlotInfo.item == null)
						{
							isFree = true;
							result = rightRingSlotInfo;
						}
						else if (leftRingSlotInfo.item == null)
						{
							isFree = true;
							result = leftRingSlotInfo;
						}
						break;
				}
				break;
		}
		return isFree;
	}

	// Remove the item and its component; turns it to default background
	public void RemoveEquipment(EquipmentSlotInfo equipmentSlotInfo, EquipmentSlotInfo pointEquipmentSlotInfo) // Point equipment is what we need to edit, equipment slot is the current one.
	{
		// Clears the point slot and removes its item from EquipmentControl, then destroys
		// equipmentSlotInfo's whole game object instead of detaching the icon.
		equipment.RemoveEquipment(pointEquipmentSlotInfo.item);
		pointEquipmentSlotInfo.itemUI = null;
		pointEquipmentSlotInfo.item = null;
		Destroy(equipmentSlotInfo.gameObject);
	}

	/// <summary>
	/// Every slot field stays null until this caches the EquipmentSlotInfo from each assigned
	/// GameObject.
	/// </summary>
	public void Initialize()
	{
		headSlotInfo = head.GetComponent<EquipmentSlotInfo>();
		torsoSlotInfo = torso.GetComponent<EquipmentSlotInfo>();
		handSlotInfo = hand.GetComponent<EquipmentSlotInfo>();
		trouserSlotInfo = trouser.GetComponent<EquipmentSlotInfo>();
		legsSlotInfo = legs.GetComponent<EquipmentSlotInfo>();
		leftRingSlotInfo = leftRing.GetComponent<EquipmentSlotInfo>();
		rightRingSlotInfo = rightRing.GetComponent<EquipmentSlotInfo>();
		amuletSlotInfo = amulet.GetComponent<EquipmentSlotInfo>();
		mainWeaponSlotInfo = mainWeapon.GetComponent<EquipmentSlotInfo>();
		secondWeaponSlotInfo = secondWeapon.GetComponent<EquipmentSlotInfo>();
	}
}
