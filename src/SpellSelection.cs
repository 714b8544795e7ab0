/*
 * Keeps a static spell ID for each of six slots, which the slot buttons read when they are
 * pressed. On levels up to 5, Start maps slot N to spell N. Update writes allPossibilitiesForSlot
 * into the slot named by pickSpellForThisSlotNum; the three picker methods set that ID and move
 * the pointer forward.
 */
using UnityEngine;

public class SpellSelection : MonoBehaviour 
{
	public static int slot01Selection;
	public static int slot02Selection;
	public static int slot03Selection;
	public static int slot04Selection;
	public static int slot05Selection;
	public static int slot06Selection;
	
	private int allPossibilitiesForSlot;
	/// <summary>
	/// Points at the slot filled last. The three private pickers set a spell ID and move to the
	/// next slot, which Update then fills.
	/// </summary>
	private int pickSpellForThisSlotNum = 0;
	
	
	void Start() 
	{
		
		// On higher levels the statics keep whatever they already hold, or 0 if never set.
		if (FightModeScript.level <= 5)
		{
			slot01Selection = 1;
			slot02Selection = 2;
			slot03Selection = 3;
			slot04Selection = 4;
			slot05Selection = 5;
			slot06Selection = 6;
		}
	}
	
	void Update()
	{		
		// A pointer of 0 or 4, or any larger value, writes nothing. Because this runs every frame,
		// the pointed slot is written again until the pointer moves.
		switch(pickSpellForThisSlotNum)
		{
			case 1:
				
				// Slot 1 accepts IDs 1 to 4, while slots 2 and 3 accept 1 to 3. Any other ID
				// leaves the slot unchanged.
				switch(allPossibilitiesForSlot)
				{
					case 1:
					slot01Selection = 1;
					break;
					
					case 2:
					slot01Selection = 2;
					break;
					
					case 3:
					slot01Selection = 3;
					break;
					
					case 4:
					slot01Selection = 4;
					break;
				}
			break;
				
			case 2:
				
				switch(allPossibilitiesForSlot)
				{
					case 1:
					slot02Selection = 1;
					break;
					
					case 2:
					slot02Selection = 2;
					break;
					
					case 3:
					slot02Selection = 3;
					break;
				}
			break;
				
			case 3:
				
				switch(allPossibilitiesForSlot)
				{
					case 1:
					slot03Selection = 1;
					break;
					
					case 2:
					slot03Selection = 2;
					break;
					
					case 3:
					slot03Selection = 3;
					break;
				}
			break;
				
			case 4:
			break;
		}

	}
	
	void PowerCrystalSpell()
	{
		allPossibilitiesForSlot = 1;

		pickSpellForThisSlotNum++;
	}
	
	/// <summary>
	/// For example, with the pointer at 1 this sets ID 2 and moves the pointer to 2, so the next
	/// Update writes 2 into slot02Selection.
	/// </summary>
	void Knight()
	{
		allPossibilitiesForSlot = 2;
		
		pickSpellForThisSlotNum++;
	}
	
	void Archer()
	{
		allPossibilitiesForSlot = 3;

		pickSpellForThisSlotNum++;
	}
}
