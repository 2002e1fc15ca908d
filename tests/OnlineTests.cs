using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 30, the online room, and job 31, the small behaviours in their scenes.</summary>
public class OnlineTests : GameTest
{
	static GameObject[] Deer(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag).Where(o => o.name == "DeerPhoton(Clone)").ToArray();
	}

	[Fact]
	public void Job30_OnlineRoom()
	{
		UserPrefs.ElectricAttack = 1;
		UserPrefs.PowerAttack = 6;
		UserPrefs.Save();
		Run("click Online", "type NameField Bob", "click Submit", "wait 1.2", "goto DeerArea", "click Attack");
		Charactor deer = Deer("Enemy").Single().GetComponent<Charactor>();
		Assert.Equal(13f, deer.getHealth());
		Assert.InRange(UserPrefs.CurrentLevelXP, 3, 6);

		Run("wait 1.1", "click ElectricAttack", "wait 0.1");
		Assert.Equal("Dead", deer.tag);
		Assert.Contains("Text KillMessage: Bob killed DeerPhoton(Clone)", Run("look"));
		Run("click Eat", "click Eat", "click Eat", "wait 2.1");
		Assert.True(deer == null);
		Assert.Single(Deer("Enemy"));

		// Stored: hidden at once, gone 4 s later, and one deer comes back.
		Run("goto DeerPhoton(Clone)");
		Hit(4);
		deer = Deer("Dead").Single().GetComponent<Charactor>();
		Run("click Store");
		Assert.Equal(1, UserPrefs.StoredFood);
		Assert.False(deer.GetComponent<Collider>().enabled || deer.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
		Run("wait 4.1");
		Assert.True(deer == null);
		Assert.Single(Deer("Enemy"));

		PhotonStream stream = new PhotonStream(true);
		Player.GetComponent<PhotonView>().SerializeView(stream, new PhotonMessageInfo());
		Assert.Equal(new object[] { Player.transform.position, Player.transform.rotation }, stream.ToArray());
		GameObject live = Deer("Enemy")[0];
		stream = new PhotonStream(true);
		live.GetComponent<PhotonView>().SerializeView(stream, new PhotonMessageInfo());
		Assert.Equal(new object[] { live.transform.position }, stream.ToArray());

		// A power hit gives the kill's XP only when it kills; a wolf killed online does not join.
		float xp = UserPrefs.CurrentLevelXP;
		Run("goto DeerPhoton(Clone)", "click PowerAttack");
		Assert.InRange(UserPrefs.CurrentLevelXP - xp, 3, 6);
		Run("click PowerAttack");
		Assert.InRange(UserPrefs.CurrentLevelXP - xp, 3 * 2 + 10, 6 * 2 + 10);
		Run("goto WolfPhoton(Clone)", "click PowerAttack", "click PowerAttack", "click PowerAttack", "click PowerAttack", "wait 0.1");
		Assert.Equal("JoinClan", GameObject.Find("WolfPhoton(Clone)").tag);
		Assert.DoesNotContain("JoinClan", Buttons());

		// A pack member's panel: no renaming and no Clan online.
		Run("click Open");
		Assert.Contains("Clan (locked)", Buttons());
		Assert.False(Get<UnityEngine.UI.InputField>("WolfNameField").interactable);

		Run("click Menu", "wait 0.1");
		string[] buttons = Buttons();
		Assert.Contains("Pride (locked)", buttons);
		Assert.Contains("Customization (locked)", buttons);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Job31_SmallBehaviours()
	{
		StartWorld();
		// Direction: the water arrow turns to the water, and goes once there.
		Transform arrow = GameObject.Find("WaterArrow").transform;
		Assert.True(Vector3.Dot(arrow.forward, Vector3.right) > 0.999f && arrow.GetComponentInChildren<MeshRenderer>().enabled);
		Run("goto Water");
		Assert.Null(GameObject.Find("WaterArrow"));

		// HealthSystem's bar faces the camera (CameraFacingBillboard) and goes 2 s after the hit.
		Camera.main.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Run("goto Deer", "click Attack", "wait 0.1");
		Assert.True(Camera.main.transform.rotation == GameObject.Find("EnemyHealthBar(Clone)").transform.rotation);
		Run("wait 2");
		Assert.Null(GameObject.Find("EnemyHealthBar(Clone)"));

		// DeactiveWithTime: the deer's hit effect shows for 1 s.
		GameObject effect = Get<Charactor>("Deer").HitEffect;
		Run("send Deer Attack");
		Assert.True(effect.activeSelf);
		Run("wait 1");
		Assert.False(effect.activeSelf);

		// DestroyWithTime: the blood under a kill stays 3 s.
		Hit(3);
		Assert.NotNull(GameObject.Find("bloodSpread(Clone)"));
		Run("wait 2");
		Assert.Null(GameObject.Find("bloodSpread(Clone)"));

		// QuestPopup: the quest list pauses the world.
		Run("click Quests");
		Assert.Equal(0f, Time.timeScale);
		Run("click CloseQuests");
		Assert.Equal(1f, Time.timeScale);
	}
}
