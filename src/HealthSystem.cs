/*
 * Draws a health bar and point icons from the values passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthSystem : MonoBehaviour {

	public Image HealthBarFillImage;
	public Image[] Points;
	

	// Use this for initialization
	void Start () {
	
	}
	
	public void SetReferanceHealth( float TotalHealth, float CurrentHealth, int TotalPoints, int CurrentPoints)
	{
		// E.g. 30 of 120 health fills a quarter of the bar.
		HealthBarFillImage.fillAmount = CurrentHealth / TotalHealth;

		for(int i=0; i<Points.Length; i++)
		{
			// Icons below CurrentPoints fade in over a second; the rest vanish almost at once.
			if(i < CurrentPoints)
				Points [i].CrossFadeAlpha (1.0f, 1.0f, true);
			else
				Points [i].CrossFadeAlpha (0.0f, 0.01f, true);
		}
	}


}
