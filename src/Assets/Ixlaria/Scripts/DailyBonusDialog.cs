/*
 * Runs the daily bonus popup: the spin button starts the wheel once, and a coroutine asks it to
 * stop three seconds later. SpinComplete is handed to the wheel as its completion callback. It
 * adds a friend-count bonus and a streak bonus to the spin value. It also picks the collect
 * buttons to show, depending on whether a rewarded ad can double the payout, and then animates the
 * counters one after another. Either collect path marks the bonus as taken in DailyBonusManager,
 * adds coins to the currency inventory, saves the profile and closes the dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Ixlaria;

public class DailyBonusDialog : MonoBehaviour {

	public GameObject resultWindow;
	public GameObject totalWindow;
	public TextMeshProUGUI spinValue;
	public TextMeshProUGUI friendValue;
	public TextMeshProUGUI loyaltyValue;
	public TextMeshProUGUI totalValue;
	public DailyBonusWheel wheel;
	public Button collectButton;
	public Button normalCollectButton;

	public Button doubleButton;

	/// <summary>
	/// Guards against a second spin; it is never reset, so each dialog instance spins at most once.
	/// </summary>
	private bool spun = false;

	/// <summary>
	/// Set in SpinComplete and read by both collect handlers; it stays 0 until a spin has
	/// completed.
	/// </summary>
	private long resultTotal;


	// Use this for initialization
	void Start () {
		collectButton.interactable = false;
		normalCollectButton.interactable = false;
		doubleButton.interactable = false;	
		// Starts the total window at zero scale so the DOScale step in SpinComplete can grow it to
		// full size.
		totalWindow.transform.localScale = new Vector3(0, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OnSpin() {

		if ( !spun ) {
			spun = true;
			StartCoroutine("SpinAndStop");
		}
	}

	public IEnumerator SpinAndStop() {
		// Make the wheel spin for 3 seconds.
		wheel.Spin(SpinComplete);
		// The wheel keeps spinning for this delay; Stop then picks the wedge it lands on.
		yield return new WaitForSeconds(3f);
		// Stop the spin at a random position.
		wheel.Stop();
	}

	// use this spinButton if we want to use it as stop button
	public void OnStop() {
		wheel.Stop();
	}
	
	public void SpinComplete(long spinResult) {

		// Doubling is offered only when the ad manager allows it and a rewarded ad for that
		// placement is ready; otherwise only the single collect button is shown.
		if(AdManager.Instance.CanDoubleDailyBonus() && AdManager.Instance.IsRewardedAdAvailable("DoubleDailyBonus") ) {
			collectButton.gameObject.SetActive(false);
			normalCollectButton.gameObject.SetActive(true);
			doubleButton.gameObject.SetActive(true);		
		} else {
			collectButton.gameObject.SetActive(true);
			normalCollectButton.gameObject.SetActive(false);
			doubleButton.gameObject.SetActive(false);	
		}

		resultWindow.SetActive (true);
		
		long firendsValue = (PSFacebookManager.Instance.GetFriendCount() * PSConstants.DailyBonusFriendMultiplier);
		long bonusLoyalty = (DailyBonusManager.Instance.getBonusStreak () * PSConstants.DailyBonusLoyaltyMultiplier);
		
		// For example, a spin of 5000 plus a friend bonus of 600 and a loyalty bonus of 300 gives
		// a total of 5900.
		resultTotal = firendsValue + bonusLoyalty + spinResult;

		Debug.Log("Result total "+resultTotal);
		Sequence sequence = DOTween.Sequence();
		sequence.AppendInterval(0.5f);
		// Each tween reads the label's current text with long.Parse, so every counter label must
		// start out holding a number or the parse throws.
		sequence.Append(DOTween.To(()=> long.Parse(friendValue.text), x=> friendValue.text = x.ToString(), firendsValue, 1));
		sequence.Append(DOTween.To(()=> long.Parse(loyaltyValue.text), x=> loyaltyValue.text = x.ToString(), bonusLoyalty, 1));
		sequence.Append(DOTween.To(()=> long.Parse(spinValue.text), x=> spinValue.text = x.ToString(), spinResult, 1));
		sequence.AppendInterval(0.5f);
		sequence.AppendCallback(()=>
		                        {
			totalWindow.SetActive(true);});
		sequence.Append( totalWindow.transform.DOScale(1,0.5f));
		sequence.AppendInterval(0.5f);
		sequence.Append(DOTween.To(()=> long.Parse(totalValue.text), x=> totalValue.text = x.ToString(), resultTotal, 1));
		// The buttons become clickable only after the total has finished counting, so nothing can
		// be collected mid-animation.
		sequence.AppendCallback(()=>{Debug.Log("enable the button"); collectButton.interactable = true;
			normalCollectButton.interactable = true;
			doubleButton.interactable = true;}
		);
	
		sequence.Play();
	}

	public void OnCollect() {

		DailyBonusManager.Instance.CollectBonus ();
		PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory( "currency" );
		inventory.Add ("coin", resultTotal);
		PSApplication.SaveProfileToPrefs ();
		PSUIManager.Instance.CloseDialog (this.gameObject);
	}

	public void OnDoubleBonus() {
		
		AdManager.Instance.ShowRewarded ("Double_Daily_Bonus", OnDoubleBonusComplete);
	}
	
	
	private void OnDoubleBonusComplete() {
		DailyBonusManager.Instance.CollectBonus ();
		PSInventory inventory = PSGlobals.GetManager<PSPlayer>().GetInventory( "currency" );
		// Pays twice the total, so a total of 5900 pays 11800 coins.
		inventory.Add ("coin", resultTotal*2);
		PSApplication.SaveProfileToPrefs ();
		PSUIManager.Instance.CloseDialog (this.gameObject);
	}
}
