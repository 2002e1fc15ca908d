/*
 * Animal whose Inspector speed, health and damage are passed to the inherited setters at Start,
 * which also caches its Animator.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;
using BehaviorDesigner.Runtime;

public class Player1 : Animal
{
	[Range(0f,1000f)]
	public int speed;
	[Range(0.1f,1000f)]
	public int damge;
	[Range(0.1f,1000f)]
	public int Health;
	[Range(0f,1000f)]
	public bool IsDeath;
	public bool isActive;
	public bool isAIActive;

	// Use this for initialization
	void Start () {
		setSpeed (speed);
		setHealth (Health);
		setDamageAmount (damge);
		CharactorAnimator = GetComponent<Animator> ();

	}

}
