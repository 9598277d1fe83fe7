// Stand-in for the ads service that the panels reach through the object named "UnityShowAds".
// It shows no ad: it only counts how often one was asked for.
using UnityEngine;

public class UnityShowAds : MonoBehaviour
{
	public int asked;

	public void showAds() => asked++;
}
