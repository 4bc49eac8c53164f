using UnityEngine;

/// <summary> 
///     Lets you test the different iOS haptic feedback methods in this plugin easily. 
///     Use it as a reference for how to use it in your own scripts.
/// </summary>
public class iOSHapticFeedbackExample : MonoBehaviour 
{
	void OnGUI ()
	{
		// Display a button for each available iOS haptic feedback method. Clicking a button will trigger that feedback.

		for ( int i = 0; i < 7; ++i )
		{
			// Buttons are 50 pixels tall and start every 60 pixels, leaving a 10-pixel gap. The
			// label shows the enum name.
			if ( GUI.Button ( new Rect ( 0, i * 60, 300, 50 ), "Trigger " + (iOSHapticFeedback.iOSFeedbackType)i ) )
				iOSHapticFeedback.Instance.Trigger ( (iOSHapticFeedback.iOSFeedbackType)i );
		}
	}
}
