/*
 * Sends UI button presses to the Controller on the current player object, which is looked up again
 * before each press: by the "Player" tag in offline mode, otherwise from Constants.CurrentPlayer.
 * Lock buttons open a buy popup through a coroutine that first waits until no "PopUp"-tagged
 * object is left, and isClicked makes repeated taps start only one coroutine.
 */
using UnityEngine;
using System.Collections;

public class ControllerUi : MonoBehaviour
{
    public GameObject ActivePlayerGameObject;
    /// <summary>
    /// Set when a buy-popup coroutine starts and cleared once the popup exists, so lock presses
    /// made in between are ignored.
    /// </summary>
    private bool isClicked;

    void Start()
    {
        if (GameManager.currentMode == GameManager.GameMode.OFFLINE)
            ActivePlayerGameObject = GameObject.FindWithTag("Player");
        else
            ActivePlayerGameObject = Constants.CurrentPlayer;
    }

    public void setActivePlayer()
    {
        if (GameManager.currentMode == GameManager.GameMode.OFFLINE)
            ActivePlayerGameObject = GameObject.FindWithTag("Player");
        else
            ActivePlayerGameObject = Constants.CurrentPlayer;
    }

    public void onButtonPress(string source)
    {
        // The player is looked up on every press rather than kept from Start, so an object that
        // was set or replaced after Start is still the one reached.
        setActivePlayer();
        if (ActivePlayerGameObject != null)
            ActivePlayerGameObject.GetComponent<Controller>().UIButtonPress(source);
        else
            setActivePlayer();

    }
    public void AttackButton()
    {
        Debug.Log("Attack button pressed");
        setActivePlayer();
        if (ActivePlayerGameObject != null)
            ActivePlayerGameObject.GetComponent<Controller>().AttackButtonPress();
        else
            setActivePlayer();
    }

    public void OnLockButtonPress(string ID)
    {
        // check click only once
        if (!isClicked)
        {
            isClicked = true;
            StartCoroutine(ShowBuypopup(ID));
        }
    }

    /// <summary>
    /// Polls once a second until no popup is left. The ID is matched by substring, so an ID
    /// containing both words sets both flags, and one containing neither still shows the popup with
    /// no flag set.
    /// </summary>
    IEnumerator ShowBuypopup(string ID)
    {
        // pass pop up type parameter
        while (GameObject.FindWithTag("PopUp"))
        {
            Debug.Log("there is popup");
            yield return new WaitForSeconds(1f);
        }

        GameObject popup = (GameObject)Instantiate(Resources.Load("UI/Buy"));

        if (ID.Contains("Power"))
            popup.GetComponent<PopUp>().BuyPowerAttack = true;
        if (ID.Contains("Electric"))
            popup.GetComponent<PopUp>().BuyElectricAttack = true;

        isClicked = false;
    }

}
