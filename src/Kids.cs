/*
 * Each time the object is enabled, fills the container with one NewKid entry per stored kid, or
 * shows deadBg when there are none. Disabling removes the entries and saves UserPrefs. FreeGem
 * asks the ads manager for a rewarded video.
 */
using UnityEngine;

public class Kids : MonoBehaviour {

	public GameObject container;
	public GameObject deadBg;
	void Start () {
	}

	void OnEnable()
	{
        if (UserPrefs.Kids > 0)
        {
            for (int i = 0; i < UserPrefs.Kids; i++)
            {
                GameObject kid = Instantiate(Resources.Load("UI/NewKid")) as GameObject;
                // Stripping "(Clone)" and appending the index gives names such as NewKid0,
                // NewKid1.
                kid.name = kid.name.Replace("(Clone)", string.Empty) + i;
                kid.transform.parent = container.transform;
                kid.transform.localScale = Vector3.one;
                kid.GetComponent<Kid>().kidIndex = i;
                kid.GetComponent<Kid>().OnEnable();
            }
        }
        else
        {
            deadBg.SetActive(true);
        }

	}

	void OnDisable()
	{
		for(int i = 1;i<container.transform.childCount;i++)
		{
			Destroy(container.transform.GetChild(i).gameObject);
		}
        deadBg.SetActive(false);
        UserPrefs.Save();
	}

	public void FreeGem()
	{
        SingletonForScripts<GAManager>.Instance.LogDesignEvent("Kids:FreeGems");
        SingletonForScripts<AdsManager>.Instance.ShowRewardedVideo ();
    }
}
