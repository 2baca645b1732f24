/*
 * Shows the purchase screen for the next gold multiplier upgrade, based on the profile's current
 * multiplier. A multiplier of 1 offers the 2x item, 2 offers the 4x item, and 4 makes the popup
 * close itself. Start registers the singleton, marks the screen state as Store, and runs Setup.
 * Setup picks the state, wires the back and buy buttons, fills the price labels and plays the open
 * animation. A buy press fades in the blackout and calls Prime31Manager.PurchaseItem. The public
 * TransactionFailed and TransactionSuccessfull methods then either fade the blackout back out and
 * re-enable presses, or spawn a confirmation popup and destroy this screen.
 */
using UnityEngine;
using Core.Sound;
using System.Collections;

/// <summary>
/// Class for the Store Menu Pop up
/// </summary>
public class StorePopup : PopupHelper
{
    //Helpers
    private enum StoreScreenState { Unknown, DoubleCoinsAvailable, QuadrupleCoinsAvailable, NoPurchaseAvailable }
    /// <summary>
    /// Set by the first accepted Quit or BuyMultiplier press, and it then blocks both. Only
    /// TransactionFailedCoroutine clears it, so after a quit or a successful purchase the buttons
    /// stay inert.
    /// </summary>
    bool clicked ;

    /// <summary> Animator node for play animations. </summary>
    [SerializeField] GameObject AnimatorNode;

    /// <summary> Labels 2x. </summary>
    [SerializeField]GameObject Labels2x;

    /// <summary> Labels 4x. </summary>
    [SerializeField] GameObject Labels4x;

    /// <summary>
    /// Faded to 0.95 alpha when a purchase starts and back to 0 when a transaction fails.
    /// </summary>
    [SerializeField] GameObject Blackout;

    /// <summary> Buy button. </summary>
    [SerializeField] UIButton BuyButton;

    /// <summary> Back button. </summary>
    [SerializeField] UIButton BackButton;

    /// <summary>
    /// Every label in this array gets the same price string from UpdatePriceLabel.
    /// </summary>
    [SerializeField] UILabel[] PriceLabel;

    /// <summary> Current State of the Pop up </summary>
    StoreScreenState currentState;
    /// <summary>
    /// Gets or sets the instance.
    /// </summary>
    /// <value>The instance.</value>
    public static StorePopup Instance { get; private set; }

    #region INITIAL SETUP
    /// <summary>
    /// Use this for initialization.
    /// </summary>
    void Start()
    {
        // Each newly started popup replaces the static handle, and nothing here clears it when the
        // popup is destroyed.
        Instance = this;
        Setup();
        ScreenState.Instance.CurrentScreenState = ScreenState.CurrentScreen.Store;

    }

    void OnDisable()
    {
        // Disabling covers destruction too, so the screen state returns to Main however the popup
        // goes away.
        ScreenState.Instance.CurrentScreenState = ScreenState.CurrentScreen.Main;
    }

    /// <summary>
    /// Initial settings.
    /// </summary>
    protected void Setup()
    {
        //Checking the current Gold Multipliere acquired
        SetScreenStage();

        //Hook up the events
        EventDelegate.Set(BackButton.onClick, Quit);
        EventDelegate.Set(BuyButton.onClick, BuyMultiplier);

        //Populate price label
        UpdatePriceLabel();

        StartCoroutine(AnimatePopUp(true, AnimatorNode, BackButton.transform.parent.gameObject, true));

    }

    /// <summary>
    /// Maps the profile multiplier to a state and shows the matching label set. Any value other
    /// than 1, 2 or 4 leaves currentState at Unknown and both label sets untouched; BuyMultiplier
    /// then only logs a warning.
    /// </summary>
    void SetScreenStage()
    {
        int multiplier = GameHub.Instance.UserProfile.GoldMultiplier;

        switch (multiplier)
        {
            case 1:
                currentState = StoreScreenState.DoubleCoinsAvailable;
                Labels2x.SetActive(true);
                Labels4x.SetActive(false);
                break;

            case 2:
                currentState = StoreScreenState.QuadrupleCoinsAvailable;
                Labels4x.SetActive(true);
                Labels2x.SetActive(false);
                break;

            // Nothing is left to buy, so the popup starts closing from inside Setup. The button
            // hookups and price fill that follow in Setup still run.
            case 4:
                currentState = StoreScreenState.NoPurchaseAvailable;
                Debug.LogWarning("QUADRUPLE");
				Quit();
                break;
        }

    }

    /// <summary>
    /// Asks Prime31Manager for the prices of both multiplier item IDs. It takes index 0 when the
    /// multiplier is 1 and index 1 for any other value, or falls back to the text "BUY" when the
    /// lookup returns null.
    /// </summary>
    void UpdatePriceLabel()
    {
        string[] multipliers = new string[2];
        multipliers[0] = Prime31Manager.Instance.GoldMultiplierItemIDS[0];
        multipliers[1] = Prime31Manager.Instance.GoldMultiplierItemIDS[1];


        string[] prices = Prime31Manager.Instance.ProductPrices(multipliers);
        string price;
        if(prices != null)
        { 
            
            if (GameHub.Instance.UserProfile.GoldMultiplier == 1)
            {
                price = prices[0];
            }
            else
            {
                price = prices[1];
            }
        }
        else
        {
            price = "BUY";
        }


        for(int i = 0; i < PriceLabel.Length; i++)
        {
            PriceLabel[i].text = price;
        }
    }
    #endregion

    #region QUIT
    /// <summary>
    /// Quit this instance.
    /// </summary>
    public void Quit()
    {
        // Because this shares the clicked flag with BuyMultiplier, a back press during a pending
        // purchase is ignored.
        if (!clicked)
        {
            SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal);
            clicked = !clicked;

            // The characters screen is loaded before the closing animation starts, so both run
            // together.
            MainScreen.Instance.LoadCharactersScreen(false);
            StartCoroutine(AnimatePopUp(false, AnimatorNode, BackButton.transform.parent.gameObject, true));
        }
    }
    #endregion

    #region BUY MULTIPLIER
    /// <summary>
    /// Uses the state fixed at setup to choose the item. For example, multiplier 2 gives
    /// QuadrupleCoinsAvailable, which buys item ID index 1 with quantity 1.
    /// </summary>
    void BuyMultiplier()
    {
		if (!clicked)
		{
			clicked = !clicked;
			SoundManager.Instance.PlaySfx(SoundManager.Clips.ButtonNormal);
			
			//Buyin animation
			TweenAlpha.Begin(Blackout, 0.3f, 0.95f);

			if (currentState == StoreScreenState.DoubleCoinsAvailable)
			{
				Prime31Manager.Instance.PurchaseItem(Prime31Manager.Instance.GoldMultiplierItemIDS[0], 1);
			}
			else if (currentState == StoreScreenState.QuadrupleCoinsAvailable)
			{
				Prime31Manager.Instance.PurchaseItem(Prime31Manager.Instance.GoldMultiplierItemIDS[1], 1);
			}
			else
			{
				Core.Debug.LogWarning("TRYING TO BUY BUT NO COIN MULTIPLIER IS AVAILABLE"); 
			}
		}
    }

    /// <summary>
    /// Helper method for transaction failed
    /// </summary>
    /// <param name="waitfor">Waitfor.</param>
    public void TransactionFailed(float waitfor = 0)
    {
        StartCoroutine(TransactionFailedCoroutine(waitfor));
    }

    /// <summary>
    /// Waits the requested delay, then fades the blackout out over 0.3 s. It waits those same 0.3 s
    /// before clearing clicked, so a new press cannot start while the fade is still running.
    /// </summary>
    IEnumerator TransactionFailedCoroutine(float waitfor)
    {
        yield return new WaitForSeconds(waitfor);
        TweenAlpha.Begin(Blackout, 0.3f, 0f);
		yield return new WaitForSeconds(0.3f);
		clicked = false;
    }

    /// <summary>
    /// Transaction successfull
    /// </summary>
    public void TransactionSuccessfull()
    {
        // Branches on the state captured at setup rather than re-reading the multiplier. The
        // "storeCliked" preference is cleared in every branch.
        if (currentState == StoreScreenState.DoubleCoinsAvailable)
        {
            LoadConfirmationPopup(ConfirmationPopup.ConfirmationTypes.Multiplier2x);
            Labels4x.SetActive(false);
            Labels2x.SetActive(true);
        }
        else if (currentState == StoreScreenState.QuadrupleCoinsAvailable)
        {
            Labels4x.SetActive(true);
            Labels2x.SetActive(false);
            LoadConfirmationPopup(ConfirmationPopup.ConfirmationTypes.Multiplier4x);
            
        }
        else
        {
            Debug.LogWarning("QUADRUPLE");
        }
        PlayerPrefsX.SetBool("storeCliked", false);
    }

    /// <summary>
    /// Loads the confirmation popup.
    /// </summary>
    /// <param name="confirmation">Confirmation.</param>
    /// <param name="cacID">Cac I.</param>
    void LoadConfirmationPopup(ConfirmationPopup.ConfirmationTypes confirmation, string cacID = "")
    {

        // The confirmation popup is parented to this popup's parent, so it survives the Destroy
        // scheduled below.
        GameObject confirmationPopup = LoadPopupPrefabAndReturnIt("ConfirmationPopup", transform.parent);
        ConfirmationPopup component = confirmationPopup.GetComponent<ConfirmationPopup>();
        component.ConfirmationType = confirmation;

        // Invoke finds the method by its string name, so renaming DestroyScreen would silently
        // stop the destruction.
        Invoke("DestroyScreen", 0.5f);
    }

    void DestroyScreen()
    {
        Destroy(gameObject);
    }
    #endregion

}
