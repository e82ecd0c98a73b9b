// Stand-in for the in-app review prompt plug-in: showing the prompt prints one "[review]" line.
using UnityEngine;

public class PixRateUs : MonoBehaviour
{
    public void ShowReviewWithPanelRate() => Engine.Write("[review] prompt shown");
}
