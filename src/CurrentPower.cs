/*
 * Each frame, after Update, copies the stored power-attack and electric-attack counts onto their
 * button labels when that button's flag is set. A positive count shows the number. Zero clears the
 * label. A negative count leaves the label as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrentPower : MonoBehaviour {

	public bool PowerAttack;
	public Button PowerAttackButton;
	public bool ElectricAttack;
	public Button ElectricAttackButton;
	void LateUpdate () {
		if(PowerAttack && UserPrefs.PowerAttack >= 0)
		{
			if(UserPrefs.PowerAttack > 0)
			{
				PowerAttackButton.GetComponentInChildren<Text>().text = UserPrefs.PowerAttack.ToString();
			}
			else
			{
				PowerAttackButton.GetComponentInChildren<Text>().text = string.Empty;
			}
		}
		if(ElectricAttack && UserPrefs.ElectricAttack >= 0)
		{
			if(UserPrefs.ElectricAttack > 0)
			{
				ElectricAttackButton.GetComponentInChildren<Text>().text = UserPrefs.ElectricAttack.ToString();
			}
			else
			{
				ElectricAttackButton.GetComponentInChildren<Text>().text = string.Empty;
			}
		}
	}
}
