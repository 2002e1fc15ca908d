using UnityEngine;

/// <summary>
/// What every creature has: speed, current health, damage, health packs and its animator. The
/// subclasses' Health fields hold the maximum; getHealth() is the current health.
/// </summary>
public class Animal : MonoBehaviour
{
	public Animator CharactorAnimator;

	private float speed;
	private float health;
	private float damageAmount;
	private int healthPack;

	public void setSpeed(float value) { speed = value; }

	public void setHealth(float value) { health = value; }
	public float getHealth() { return health; }

	public void setDamageAmount(float value) { damageAmount = value; }
	public float getDamageAmount() { return damageAmount; }

	public void setHealthPack(int value) { healthPack = value; }
	public int getHealthPack() { return healthPack; }

	public void PlayAnimation(string state)
	{
		CharactorAnimator.Play(state);
	}
}
