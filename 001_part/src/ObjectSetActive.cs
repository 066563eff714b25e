/*
 * Shows one of up to sixty GameObjects assigned in the inspector, chosen by the number held in
 * Selected, and hides the rest. Each frame Update walks slots 1 to 60 in order. For each slot it
 * compares Selected with that slot's fixed number and passes the result to SetActive, so the
 * chosen object is turned on and every other slot is turned off again. Selected can be set in the
 * inspector or through AdjustSelected, and a new value takes effect on the next Update. Because
 * the state is rewritten every frame, any other code that toggles these objects is overridden one
 * frame later.
 */
using UnityEngine;

/// <summary>
/// Each object field is paired with its connection value only by the shared suffix, so adding a
/// slot means adding a field, a connection value and another if/else block in Update.
/// </summary>
public class ObjectSetActive : MonoBehaviour {

	// In inspector, c float values for each object
	public float
		Selected;

	// For each object, define a gameobject in inspector
	public GameObject
		object_1,
		object_2,
		object_3,
		object_4,
		object_5,
		object_6,
		object_7,
		object_8,
		object_9,
		object_10,
		object_11,
		object_12,
		object_13,
		object_14,
		object_15,
		object_16,
		object_17,
		object_18,
		object_19,
		object_20,
		object_21,
		object_22,
		object_23,
		object_24,
		object_25,
		object_26,
		object_27,
		object_28,
		object_29,
		object_30,
		object_31,
		object_32,
		object_33,
		object_34,
		object_35,
		object_36,
		object_37,
		object_38,
		object_39,
		object_40,
		object_41,
		object_42,
		object_43,
		object_44,
		object_45,
		object_46,
		object_47,
		object_48,
		object_49,
		object_50,
		object_51,
		object_52,
		object_53,
		object_54,
		object_55,
		object_56,
		object_57,
		object_58,
		object_59,
		object_60;

	// Define the float values for each object
	float 
	connection_1 = 1,
	connection_2 = 2,
	connection_3 = 3,
	connection_4 = 4,
	connection_5 = 5,
	connection_6 = 6,
	connection_7 = 7,
	connection_8 = 8,
	connection_9 = 9,
	connection_10 = 10,
	connection_11 = 11,
	connection_12 = 12,
	connection_13 = 13,
	connection_14 = 14,
	connection_15 = 15,
	connection_16 = 16,
	connection_17 = 17,
	connection_18 = 18,
	connection_19 = 19,
	connection_20 = 20,
	connection_21 = 21,
	connection_22 = 22,
	connection_23 = 23,
	connection_24 = 24,
	connection_25 = 25,
	connection_26 = 26,
	connection_27 = 27,
	connection_28 = 28,
	connection_29 = 29,
	connection_30 = 30,
	connection_31 = 31,
	connection_32 = 32,
	connection_33 = 33,
	connection_34 = 34,
	connection_35 = 35,
	connection_36 = 36,
	connection_37 = 37,
	connection_38 = 38,
	connection_39 = 39,
	connection_40 = 40,
	connection_41 = 41,
	connection_42 = 42,
	connection_43 = 43,
	connection_44 = 44,
	connection_45 = 45,
	connection_46 = 46,
	connection_47 = 47,
	connection_48 = 48,
	connection_49 = 49, 
	connection_50 = 50,
	connection_51 = 51,
	connection_52 = 52,
	connection_53 = 53,
	connection_54 = 54, 
	connection_55 = 55,
	connection_56 = 56,
	connection_57 = 57,
	connection_58 = 58,
	connection_59 = 59, 
	connection_60 = 60;

	// Update is called once per frame
	void Update () {
	
	// For each object, define Selected condition
		if (connection_1 == Selected)
		{
			// Selected is compared with == against whole numbers, so only an exact value selects a
			// slot. For example, 1.0 shows object_1, while 1.5, or the float default of 0 when
			// nothing is set, matches no connection value and leaves all sixty objects hidden.
			object_1.SetActive (true);
		}

		else
		{
			// The else branch runs every frame for every unselected slot, even when the object is
			// already inactive. Both branches use the object field, so all sixty must be assigned;
			// an unassigned one throws and skips the remaining checks for that frame.
			object_1.SetActive (false);
		}
		// Checks run in slot order, and a later SetActive call overrides an earlier one on the
		// same object. If one GameObject is assigned to slots 2 and 5 and Selected is 2, slot 2
		// activates it and slot 5 then deactivates it, so it ends the frame hidden.
		if (connection_2 == Selected)
		{
			object_2.SetActive (true);
		}
		
		else
		{
			object_2.SetActive (false);
		}

		if (connection_3 == Selected)
		{
			object_3.SetActive (true);
		}
		
		else
		{
			object_3.SetActive (false);
		}

		if (connection_4 == Selected)
		{
			object_4.SetActive (true);
		}
		
		else
		{
			object_4.SetActive (false);
		}

		if (connection_5 == Selected)
		{
			object_5.SetActive (true);
		}
		
		else
		{
			object_5.SetActive (false);
		}

		if (connection_6 == Selected)
		{
			object_6.SetActive (true);
		}
		
		else
		{
			object_6.SetActive (false);
		}

		if (connection_7 == Selected)
		{
			object_7.SetActive (true);
		}
		
		else
		{
			object_7.SetActive (false);
		}

		if (connection_8 == Selected)
		{
			object_8.SetActive (true);
		}
		
		else
		{
			object_8.SetActive (false);
		}

		if (connection_9 == Selected)
		{
			object_9.SetActive (true);
		}
		
		else
		{
			object_9.SetActive (false);
		}

		if (connection_10 == Selected)
		{
			object_10.SetActive (true);
		}
		
		else
		{
			object_10.SetActive (false);
		}
		if (connection_11 == Selected)
		{
			object_11.SetActive (true);
		}
		
		else
		{
			object_11.SetActive (false);
		}
		if (connection_12 == Selected)
		{
			object_12.SetActive (true);
		}
		
		else
		{
			object_12.SetActive (false);
		}
		if (connection_13 == Selected)
		{
			object_13.SetActive (true);
		}
		
		else
		{
			object_13.SetActive (false);
		}
		if (connection_14 == Selected)
		{
			object_14.SetActive (true);
		}
		
		else
		{
			object_14.SetActive (false);
		}
		if (connection_15 == Selected)
		{
			object_15.SetActive (true);
		}
		
		else
		{
			object_15.SetActive (false);
		}
		if (connection_16 == Selected)
		{
			object_16.SetActive (true);
		}
		
		else
		{
			object_16.SetActive (false);
		}
		if (connection_17 == Selected)
		{
			object_17.SetActive (true);
		}
		
		else
		{
			object_17.SetActive (false);
		}
		// The connection values are private fields equal to the slot index, so slot 18 is chosen
		// only when Selected is exactly 18, and the inspector cannot remap which number shows
		// which object.
		if (connection_18 == Selected)
		{
		object_18.SetActive (true);
		}	
		else
		{
			object_18.SetActive (false);
		}
		if (connection_19 == Selected)
		{
			object_19.SetActive (true);
		}
		
		else
		{
			object_19.SetActive (false);
		}
		if (connection_20 == Selected)
		{
			object_20.SetActive (true);
		}
		
		else
		{
			object_20.SetActive (false);
		}
		if (connection_21 == Selected)
		{
			object_21.SetActive (true);
		}
		
		else
		{
			object_21.SetActive (false);
		}
		if (connection_22 == Selected)
		{
			object_22.SetActive (true);
		}
		
		else
		{
			object_22.SetActive (false);
		}
		if (connection_23 == Selected)
		{
			object_23.SetActive (true);
		}
		
		else
		{
			object_23.SetActive (false);
		}
		
		if (connection_24 == Selected)
		{
			object_24.SetActive (true);
		}
		
		else
		{
			object_24.SetActive (false);
		}
		if (connection_25 == Selected)
		{
			object_25.SetActive (true);
		}
		
		else
		{
			object_25.SetActive (false);
		}
		if (connection_26 == Selected)
		{
		object_26.SetActive (true);
		}	
		else
		{
			object_26.SetActive (false);
		}
		if (connection_27 == Selected)
		{
			object_27.SetActive (true);
		}
		
		else
		{
			object_27.SetActive (false);
		}
		if (connection_28 == Selected)
		{
			object_28.SetActive (true);
		}
		
		else
		{
			object_28.SetActive (false);
		}
		if (connection_29 == Selected)
		{
			object_29.SetActive (true);
		}
		
		else
		{
			object_29.SetActive (false);
		}
		if (connection_30 == Selected)
		{
			object_30.SetActive (true);
		}
		
		else
		{
			object_30.SetActive (false);
		}
		if (connection_31 == Selected)
		{
			object_31.SetActive (true);
		}
		
		else
		{
			object_31.SetActive (false);
		}
		if (connection_32 == Selected)
		{
			object_32.SetActive (true);
		}
		
		else
		{
			object_32.SetActive (false);
		}
		if (connection_33 == Selected)
		{
			object_33.SetActive (true);
		}
		
		else
		{
			object_33.SetActive (false);
		}
		if (connection_34 == Selected)
		{
			object_34.SetActive (true);
		}
		
		else
		{
			object_34.SetActive (false);
		}
		if (connection_35 == Selected)
		{
			object_35.SetActive (true);
		}
		
		else
		{
			object_35.SetActive (false);
		}
		if (connection_36 == Selected)
		{
			object_36.SetActive (true);
		}
		
		else
		{
			object_36.SetActive (false);
		}
		if (connection_37 == Selected)
		{
			object_37.SetActive (true);
		}
		
		else
		{
			object_37.SetActive (false);
		}
		if (connection_38 == Selected)
		{
			object_38.SetActive (true);
		}
		
		else
		{
			object_38.SetActive (false);
		}
		if (connection_39 == Selected)
		{
			object_39.SetActive (true);
		}
		
		else
		{
			object_39.SetActive (false);
		}
		if (connection_40 == Selected)
		{
			object_40.SetActive (true);
		}
		
		else
		{
			object_40.SetActive (false);
		}
		
		// A Selected value outside 1 to 60, such as 61 or -1, passes through all sixty checks
		// without a match and hides every object.
		if (connection_41 == Selected)
		{
			object_41.SetActive (true);
		}
		
		else
		{
			object_41.SetActive (false);
		}
		if (connection_42 == Selected)
		{
			object_42.SetActive (true);
		}
		
		else
		{
			object_42.SetActive (false);
		}
		if (connection_43 == Selected)
		{
			object_43.SetActive (true);
		}
		
		else
		{
			object_43.SetActive (false);
		}
		if (connection_44 == Selected)
		{
			object_44.SetActive (true);
		}
		
		else
		{
			object_44.SetActive (false);
		}
		if (connection_45 == Selected)
		{
			object_45.SetActive (true);
		}
		
		else
		{
			object_45.SetActive (false);
		}
		if (connection_46 == Selected)
		{
			object_46.SetActive (true);
		}
		
		else
		{
			object_46.SetActive (false);
		}
		if (connection_47 == Selected)
		{
			object_47.SetActive (true);
		}
		
		else
		{
			object_47.SetActive (false);
		}
		if (connection_48 == Selected)
		{
			object_48.SetActive (true);
		}
		
		else
		{
			object_48.SetActive (false);
		}
		if (connection_49 == Selected)
		{
			object_49.SetActive (true);
		}
		
		else
		{
			object_49.SetActive (false);
		}
		if (connection_50 == Selected)
		{
			object_50.SetActive (true);
		}
		
		else
		{
			object_50.SetActive (false);
		}
		if (connection_51 == Selected)
		{
			object_51.SetActive (true);
		}
		
		else
		{
			object_51.SetActive (false);
		}
		if (connection_52 == Selected)
		{
			object_52.SetActive (true);
		}
		
		else
		{
			object_52.SetActive (false);
		}
		if (connection_53 == Selected)
		{
			object_53.SetActive (true);
		}
		
		else
		{
			object_53.SetActive (false);
		}
		if (connection_54 == Selected)
		{
			object_54.SetActive (true);
		}
		
		else
		{
			object_54.SetActive (false);
		}
		// Whole numbers in this range are exactly representable as float, so the comparison works
		// when the caller passes an integral value. A value produced by fractional arithmetic can
		// land slightly off a whole number and then match nothing.
		if (connection_55 == Selected)
		{
			object_55.SetActive(true);
		}

		else
		{
			object_55.SetActive(false);
		}
		if (connection_56 == Selected)
		{
			object_56.SetActive(true);
		}

		else
		{
			object_56.SetActive(false);
		}
		if (connection_57 == Selected)
		{
			object_57.SetActive(true);
		}

		else
		{
			object_57.SetActive(false);
		}
		if (connection_58 == Selected)
		{
			object_58.SetActive(true);
		}

		else
		{
			object_58.SetActive(false);
		}
		if (connection_59 == Selected)
		{
			object_59.SetActive(true);
		}

		else
		{
			object_59.SetActive(false);
		}
		if (connection_60 == Selected)
		{
			object_60.SetActive(true);
		}

		else
		{
			// Nothing is cached between frames, so the full pass of sixty comparisons and
			// SetActive calls repeats every frame even when Selected has not changed.
			object_60.SetActive(false);
		}

	}

	// Function to adjust Selected value
	public void AdjustSelected(float newSelected)
	{
		// The value is stored with no range check or rounding and is only acted on when the next
		// Update runs. For example, AdjustSelected(7) shows object_7 on the following frame, while
		// AdjustSelected(7.2f) hides all objects.
		Selected= newSelected;
	}
}
