/*
 * Turns the player's trigger contacts into game state and on-screen buttons. Each Unity trigger
 * callback runs only on the owning client when a PhotonView exists, and otherwise on every
 * instance. It then hands off to an Enter, Exit or Stay handler that branches on the other
 * collider's tag. Enter records targets for attacking, eating, mating, the den and the clan, and
 * shows buttons; Exit clears the same fields and hides them; Stay re-shows buttons and re-sets
 * targets while contact lasts. All of this needs an active Controller; otherwise the only effect
 * is that water changes the NavMeshAgent's base offset.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;
using BehaviorDesigner.Runtime;

public class PlayerCollisionSystem : Photon.MonoBehaviour {

	/// <summary>
	/// Flags written by the trigger handlers; isSprint is only read here, where it blocks the Sneak
	/// button.
	/// </summary>
	public bool inDenArea,isSwim,canEat,canDrink,isSprint,isSneak,ishitRagdoll,canAttack;
	/// <summary>
	/// Current contact targets; each is set back to null when its trigger is left, so any reader
	/// must allow for null.
	/// </summary>
	public GameObject TargetObject, DenObject, MateObject, TargetEatObject, ClanObject;

	//Components
	private Controller _controller;

	public GameObject RaddollBones;

	/// <summary>
	/// Caches the Controller in Awake so Start and the trigger callbacks, which run later, can use
	/// it; without a Controller every handler throws on _controller.
	/// </summary>
	void Awake() {
		_controller = GetComponent<Controller>();
		isSwim = false;
		isSneak = false;
	}


	// Use this for initialization
	void Start () { 

		// Only an active Controller hides these action buttons at start; trigger contacts show
		// them again.
		if(_controller.isActive)
		{
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Drink");
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Mate");
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");
		}

	}

	//Photon
	void OnTriggerEnter(Collider other) {

		// With networking, only the locally owned copy reacts to contacts, so remote copies do not
		// drive this client's UI; without a PhotonView every instance reacts.
		if(photonView != null){

			if (photonView.isMine) {
			
				EnterCollision (other);
			}
		}
		else{
			EnterCollision (other);
		}
	}

	void EnterCollision(Collider other)
	{
		// Inactive controllers skip every tag check below and reach only the water branch at the
		// end.
		if(_controller.isActive)
		{
			if (other.gameObject.CompareTag ("Ground"))
			{
				_controller.m_IsGrounded = true;
			}

			if (other.gameObject.tag == "DenArea") {
				inDenArea = true;
				DenObject = other.gameObject;

                // Den stats appear only with the QuestTutorial flag set and the tutorial finished
                // or the game online.
                if (UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
                {
                    if (UserPrefs.QuestTutorial)
                    {
                        SingletonForScripts<UIReferenceManager>.Instance.ShowButton("DenStats");
                        other.GetComponent<DenScript>().DisplayStats();
                    }
                }
			}

			// Pee is offered only in a den the player does not own; Sleep, below, only in its own
			// den.
			if (other.gameObject.tag == "DenArea" && !other.gameObject.GetComponent<DenScript>().OwnDen) {

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Pee");

				// Offline tutorial step 5 also turns on the Pee button's first child.
				if (!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 5 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance ("Pee").transform.GetChild (0).gameObject.SetActive (true);
				}

			}
			if (other.gameObject.tag == "DenArea"  && other.gameObject.GetComponent<DenScript>().OwnDen) {

                if (GameManager.currentMode == GameManager.GameMode.ONLINE || UserPrefs.IsTutorialFinished)
                {
                    SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sleep");
                }

				if (!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 6 && GameManager.currentMode == GameManager.GameMode.OFFLINE) {
					// The tutorial's sleep step needs the button, as its eat step does.
					SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sleep");
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance ("Sleep").transform.GetChild (0).gameObject.SetActive (true);
				}

			}

			// For a body, offline tutorial step 4 shows Eat and Store with the Eat button's first
			// child on; otherwise that child is turned off and the buttons appear only after the
			// tutorial or when online.
			if (other.gameObject.tag == "Dead") {

                if (!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 4 && GameManager.currentMode == GameManager.GameMode.OFFLINE)
                {
                    SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance ("Eat").transform.GetChild (0).gameObject.SetActive (true);
					SingletonForScripts<UIReferenceManager>.Instance.ShowButton ("Eat");
					SingletonForScripts<UIReferenceManager>.Instance.ShowButton ("Store");
                }
				else{
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance ("Eat").transform.GetChild (0).gameObject.SetActive (false);
				}

                if (UserPrefs.IsTutorialFinished  || GameManager.currentMode == GameManager.GameMode.ONLINE)
                {
                    SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");
                    SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Store");
                }

				canEat = true;
				TargetEatObject = other.gameObject;

			}

			// Eatable sets the target without showing Eat here; StayCollision shows it on the next
			// contact step.
			if (other.gameObject.tag == "Eatable") {

				canEat = true;
				TargetEatObject = other.gameObject;

			}

			// An animal in reach becomes the attack target; ExitCollision clears it.
			if (other.gameObject.tag == "Enemy" || other.gameObject.tag == "EnemyBoss") {
				canAttack = true;
				TargetObject = other.gameObject;
			}

			if (other.gameObject.tag == "Meat") {

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");

				canEat = true;
				TargetEatObject = other.gameObject;

			}
		
			// A Cub becomes TargetEatObject, but Grab shows only when it has a GrabObject marked
			// isDragAble.
			if (other.gameObject.tag == "Cub") {

				if (other.gameObject.GetComponent<GrabObject> () && other.gameObject.GetComponent<GrabObject> ().isDragAble) {

					SingletonForScripts<UIReferenceManager>.Instance.ShowButton ("Grab");

				}

				TargetEatObject = other.gameObject;

			}

		// The clan offer needs fewer PlayerPartner objects than Constants.MaxPartnerCount; e.g. if
		// the max were 3, a third partner would stop the button. JoinClan counts only offline,
		// while the unjoined-partner case below works in both modes.
		if (other.gameObject.tag == "JoinClan" && GameManager.currentMode == GameManager.GameMode.OFFLINE && getPartnerCount() < Constants.MaxPartnerCount)
		{

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("JoinClan");
				ClanObject = other.gameObject;
			}
		if (other.gameObject.tag == "PlayerPartnerUnJoined" && getPartnerCount() < Constants.MaxPartnerCount)
		{

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("JoinClan");
				ClanObject = other.gameObject;
			}

			// Entering water resets stamina, raises and pushes forward the first capsule's center,
			// and hides Sprint and the special attacks; ExitCollision reverses each of these.
			if (other.gameObject.tag == "Water") {

				SingletonForScripts<UIReferenceManager>.Instance.HideWaterArrow ();
				SingletonForScripts<SoundManager>.Instance.playAnimalSound("Water");

				isSwim = true;
				_controller.ResetStamina();

				// Index 0 takes the first CapsuleCollider on this object; with none the array is
				// empty and this throws.
				GetComponents<CapsuleCollider> ()[0].center = new Vector3 (0, 1, 0.5f);
				
				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Drink");

				SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Sprint");

				SingletonForScripts<UIReferenceManager>.Instance.HideButton ("ElectricAttack");
				SingletonForScripts<UIReferenceManager>.Instance.HideButton ("PowerAttack");


				canDrink = true;

				if (!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 2  && GameManager.currentMode == GameManager.GameMode.OFFLINE ) {
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance ("Drink").transform.GetChild (0).gameObject.SetActive (true);
				}
					
				// Partners stop their behavior tree and walk animation while the player swims;
				// exit turns them back on with Walk at 0.3.
				foreach(GameObject partner in GameObject.FindGameObjectsWithTag("PlayerPartner"))
				{
					partner.GetComponent<BehaviorTree>().enabled = false;
					partner.GetComponent<Animator>().SetFloat("Walk", 0.0f);
				}

				// Dims the stats panel to 30% and stops it taking input while swimming.
				if (GameManager.currentMode == GameManager.GameMode.ONLINE || UserPrefs.IsTutorialFinished)
				{
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().alpha = 0.3f;
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().interactable = false;
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().blocksRaycasts = false;
				}

			}

			// Mate needs the player in its own den and a living female partner at level 1 or
			// above; inDenArea is checked first, so DenObject is read only after a DenArea entry
			// has set it.
			if (inDenArea && DenObject.GetComponent<DenScript>().OwnDen && other.gameObject.tag == "PlayerPartner" && !other.GetComponent<Controller>().IsDeath && other.GetComponent<Controller>().isFemale && UserPrefs.CurrentLevel >= 1) {

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Mate");

				MateObject = other.gameObject;

			}
			// Sneak is offered only while not sprinting.
			if (other.gameObject.tag == "SneakArea" && !isSprint) {

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sneak");

			}

			if (other.gameObject.tag == "Graveyard") {

				SingletonForScripts<EffectReferance>.Instance.ShowEffect("DustStorm");

			}

			// Pickups raise and save the stored attack count, then are destroyed so they count
			// once, before quests and attack buttons update.
			if (other.gameObject.tag == "ElectricAttack") {

				UserPrefs.ElectricAttack ++;
				UserPrefs.Save ();
				Destroy (other.gameObject);
				SingletonForScripts<QuestManager>.Instance.TaskQuestCheck ("FindElectricAtack");
				SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("PowerUp");
				SingletonForScripts<GameManager>.Instance.SpecialAttackButtons ();

			}
			if (other.gameObject.tag == "PowerAttack") {

				UserPrefs.PowerAttack ++;
				UserPrefs.Save ();
				Destroy (other.gameObject);
				SingletonForScripts<QuestManager>.Instance.TaskQuestCheck ("FindPowerAtack");
				SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("PowerUp");
				SingletonForScripts<GameManager>.Instance.SpecialAttackButtons ();

			}
		}
		else
		{
			// Inactive animals get a negative base offset in water, which lowers their model; exit
			// sets it to 0.03.
			if (other.gameObject.tag == "Water") {

				gameObject.GetComponent<NavMeshAgent> ().baseOffset = -0.45f;
			}
		}
	}
	void OnTriggerExit(Collider other) {

		if(photonView != null){

			if (photonView.isMine) {

				ExitCollision (other);

			}
		}
		else{
			ExitCollision (other);
		}
	}

	void ExitCollision(Collider other)
	{
		if(_controller.isActive)
{	

			// Leaving a JumpPosition trigger plays the jump attack animation.
			if (other.gameObject.tag == "JumpPosition") {
				_controller.PlayAnimation ("JumpAttack");
				
			}

			// Clearing DenObject here matters because the Mate check in EnterCollision reads it
			// whenever inDenArea is true.
			if (other.gameObject.tag == "DenArea" ) {
				inDenArea = false;
				DenObject = null;

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sleep");
				SingletonForScripts<UIReferenceManager>.Instance.HideButton("DenStats");
			}
			// Leaving any enemy clears the attack target, even if it pointed at a different enemy
			// still in range; the same holds for EnemyBoss below.
			if (other.gameObject.tag == "Enemy") {
				canAttack = false;
				TargetObject = null;
			}

			if (other.gameObject.tag == "EnemyBoss") {
				canAttack = false;
				TargetObject = null;
			}

			if (other.gameObject.tag == "Dead") {
				SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Eat").transform.FindChild("Indication").gameObject.SetActive(false);

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Store");


				// Clears the eat target whichever object it held; StayCollision sets it again from
				// any food still touched.
				canEat = false;
				TargetEatObject = null;
			}
			if (other.gameObject.tag == "Eatable") {

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");

				canEat = false;
				TargetEatObject = null;
			}

			if (other.gameObject.tag == "Meat") {

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");

				canEat = false;
				TargetEatObject = null;
			}
			if (other.gameObject.tag == "JoinClan") {

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
				ClanObject = null;
			}
			if (other.gameObject.tag == "PlayerPartnerUnJoined") {

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
				ClanObject = null;
			}

			if (other.gameObject.tag == "Water") {
				isSwim = false;

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Drink");

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sprint");
				// Moves the first capsule's center to (0, 0.6, 0.6), the on-land value used after
				// swimming.
				GetComponents<CapsuleCollider> ()[0].center = new Vector3 (0, 0.6f, 0.6f); 

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton ("ElectricAttack");
				SingletonForScripts<UIReferenceManager>.Instance.ShowButton ("PowerAttack");

				canDrink = false;

				foreach(GameObject partner in GameObject.FindGameObjectsWithTag("PlayerPartner"))
				{
					partner.GetComponent<BehaviorTree>().enabled = true;
					partner.GetComponent<Animator>().SetFloat("Walk", 0.3f);
				}

				if (GameManager.currentMode == GameManager.GameMode.ONLINE || UserPrefs.IsTutorialFinished)
				{
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().alpha = 1.0f;
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().interactable = true;
					SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("PlayerStatsArea").GetComponent<CanvasGroup>().blocksRaycasts = true;
				}

			}

			if (other.gameObject.tag == "SneakArea") {

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sneak");
				isSneak = false;
			}

			// Mate hides on leaving any female partner, in the den or not; PlayerPartner objects
			// need a Controller or this throws.
			if (other.gameObject.tag == "PlayerPartner" && other.GetComponent<Controller>().isFemale) {

				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Mate");

				MateObject = null;

			}

			// The graveyard quest is checked on leaving the area, not on entering it.
			if (other.gameObject.tag == "Graveyard") {

				SingletonForScripts<EffectReferance>.Instance.HideEffect ("DustStorm");
					SingletonForScripts<QuestManager>.Instance.TaskQuestCheck ("ElephantGraveyard");

			}

			// Leaving a Cub clears TargetEatObject, even if it held food.
			if (other.gameObject.tag == "Cub") {

				SingletonForScripts<UIReferenceManager>.Instance.HideButton ("Grab");
				TargetEatObject = null;

			}
		}
		else
		{
			if (other.gameObject.tag == "Water") {

				gameObject.GetComponent<NavMeshAgent> ().baseOffset = 0.03f;

			}	
		}
	}


	//Photon
	void OnTriggerStay(Collider other) {

		if(photonView != null){

			if (photonView.isMine) {
				
				StayCollision (other);

			}
		}
		else{
			StayCollision (other);
		}
	}

	/// <summary>
	/// Runs for each touching trigger on each physics step, so buttons that another contact's Exit
	/// hid come back and targets are re-set.
	/// </summary>
	void StayCollision(Collider other)
	{
		if(_controller.isActive)
		{


			if (other.gameObject.tag == "DenArea" && !other.gameObject.GetComponent<DenScript>().OwnDen) {

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Pee");

			}

			// Offline only, as in the enter handler; it only claims a clan target while none is held.
			if (other.gameObject.tag == "JoinClan" && GameManager.currentMode == GameManager.GameMode.OFFLINE && getPartnerCount() < Constants.MaxPartnerCount && ClanObject == null)
			{

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("JoinClan");
				ClanObject = other.gameObject;
			}

			// Unlike Enter, this shows Eat and Store for bodies with no tutorial or mode check.
			if (other.gameObject.tag == "Dead") {
				
				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");
				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Store");

				canEat = true;
				TargetEatObject = other.gameObject;
			}

			if (other.gameObject.tag == "Eatable") {

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");

				canEat = true;
				TargetEatObject = other.gameObject;

			}

			if (other.gameObject.tag == "Meat") {

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Eat");

				canEat = true;
				TargetEatObject = other.gameObject;

			}

			// Only canDrink is set again here; the Drink button and swim state change only on
			// enter and exit.
			if (other.gameObject.tag == "Water") {

				canDrink = true;

			}

			if (other.gameObject.tag == "SneakArea" && !isSprint) {

				SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sneak");

			}
		}

	}

	public void RagdollEffect(){

	}

	void changeCam()
	{
		transform.position = new Vector3(transform.position.x,transform.position.y ,transform.position.z-5);
	}

	/// <summary>
	/// Gives control back to the Animator, hides the ragdoll bones and clears ishitRagdoll.
	/// </summary>
	void ResetEffect(){
		gameObject.GetComponent<Animator> ().enabled = true;
		RaddollBones.SetActive (false);
		ishitRagdoll = false;
	}

	/// <summary>
	/// Counts the active objects tagged PlayerPartner in the scene on each call, since
	/// FindGameObjectsWithTag skips inactive ones.
	/// </summary>
	int getPartnerCount()
	{
		return GameObject.FindGameObjectsWithTag("PlayerPartner").Length;
	}
}
