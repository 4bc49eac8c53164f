// Stand-in for the iOS haptic feedback plugin: there is no device here, so a trigger is logged.
using UnityEngine;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType
    {
        SelectionChange,
        ImpactLight,
        ImpactMedium,
        ImpactHeavy,
        Success,
        Warning,
        Failure
    }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType feedbackType)
    {
        Debug.Log("Haptic feedback: " + feedbackType);
    }
}
