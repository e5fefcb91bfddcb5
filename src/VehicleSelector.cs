/*
 * A vehicle selection screen that shows one vehicle model and its detail panel at a time, chosen
 * by an index saved through ManagingScript. Left and right buttons move the index within the array
 * bounds. The select button opens a buy popup if the vehicle is locked, or the level selector if
 * it is unlocked. Buying subtracts the price from ManagingScript.Amount and unlocks the vehicle.
 * When the screen is enabled, it triggers a camera animation, shows an interstitial ad, and
 * reveals the saved vehicle after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VehicleSelector : MonoBehaviour {

    /// <summary>
    /// vehicles and vehiclesDetails share the same index, so vehiclesDetails needs at least as many
    /// entries as vehicles, in the same order.
    /// </summary>
    public GameObject[] vehicles;
    public GameObject[] vehiclesDetails;
    public GameObject BuyVehiclePopup;
    public GameObject NotEnoughMoneyPop;
    public Text Amount;

    private int selectedvehicleNo;
    public GameObject LevelSelector;
    public GameObject MainMenu;
    public GameObject Camera;
    // Use this for initialization
    void Start ()
    {
        Amount.text = ManagingScript.Amount+string.Empty;
        selectedvehicleNo = ManagingScript.VehicleNo;
	}
	
	// Update is called once per frame
	void Update () {
        // This runs every frame, so balance changes made elsewhere show up on screen.
        Amount.text = ManagingScript.Amount+string.Empty;
    }
    private void OnEnable()
    {
        StartCoroutine(waitforStart());
        Camera.GetComponent<Animator>().SetTrigger("CharacterSelector");
        FindObjectOfType<AdsShower>().ShowInterstitial();

    }
    IEnumerator waitforStart()
    {
        // OnEnable runs before Start, and this wait gives Start time to load the saved index
        // before it is used.
        yield return new WaitForSeconds(1f);
        vehicles[selectedvehicleNo].SetActive(true);
        vehiclesDetails[selectedvehicleNo].SetActive(true);
    }
    public void OnRight()
    {
        // Movement stops at the ends instead of wrapping: with three vehicles, index 2 stays at 2.
        if (selectedvehicleNo < vehicles.Length - 1)
        {
            vehicles[selectedvehicleNo].SetActive(false);
            vehiclesDetails[selectedvehicleNo].SetActive(false);
            selectedvehicleNo++;
            vehicles[selectedvehicleNo].SetActive(true);
            vehiclesDetails[selectedvehicleNo].SetActive(true);
            ManagingScript.SetVehicleNo(selectedvehicleNo);
        }
    }
    public void OnLeft()
    {
        if (selectedvehicleNo > 0)
        {
            vehicles[selectedvehicleNo].SetActive(false);
            vehiclesDetails[selectedvehicleNo].SetActive(false);
            selectedvehicleNo--;
            vehicles[selectedvehicleNo].SetActive(true);
            vehiclesDetails[selectedvehicleNo].SetActive(true);
            ManagingScript.SetVehicleNo(selectedvehicleNo);
        }
    }
    public void OnSelect()
    {
        VehicleDetails details = vehiclesDetails[selectedvehicleNo].GetComponent<VehicleDetails>();
        // The buy popup opens only when isUnlocked is 0; any other value counts as unlocked.
        if (details.isUnlocked == 0)
        {
            BuyVehiclePopup.SetActive(true);
        }
        else
        {
            LevelSelector.SetActive(true);
            vehicles[selectedvehicleNo].SetActive(false);
            vehiclesDetails[selectedvehicleNo].SetActive(false);
            this.gameObject.SetActive(false);
        }
    }

    public void OnBack()
    {
        MainMenu.SetActive(true);
        vehicles[selectedvehicleNo].SetActive(false);
        vehiclesDetails[selectedvehicleNo].SetActive(false);
        this.gameObject.SetActive(false);
    }
    public void OnBuyClick()
    {
        VehicleDetails details = vehiclesDetails[selectedvehicleNo].GetComponent<VehicleDetails>();
        // A price equal to the balance is accepted and leaves the balance at 0.
        if (details.price <= ManagingScript.Amount)
        {
            int amt = ManagingScript.Amount - details.price;
            ManagingScript.SetAmount(amt);
            Amount.text = ManagingScript.Amount + string.Empty;
            details.Unlock();
        }
        else
        {
            NotEnoughMoneyPop.SetActive(true);
        }
    }
    public void OnCloseClick(GameObject obj)
    {
        obj.SetActive(false);
    }
}
