using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// General powerUp script.
/// </summary>
public class PowerUp : MonoBehaviour
{
  /// <summary>
  /// Each member's integer value indexes the ';'-separated store discount string, and its name
  /// builds the icon path and analytics label. Reordering or renaming changes which discount and
  /// sprite a type gets.
  /// </summary>
  public enum PowerUpType
  {
    time,
    letterHint,
    shuffle,
    ghostbuster,
    freeze,
    catchem,
    showup

  }

  /// <summary>
  /// The type of the power up.
  /// </summary>
  public PowerUpType powerupUpType;

  private int action;
  private int price;

  /// <summary>
  /// The buttonGlow.
  /// </summary>
  public Image buttonGlow;

  /// <summary>
  /// The powerUpIcon.
  /// </summary>
  public Image powerUpIcon;

  /// <summary>
  /// The  panelPriceAndIcon.
  /// </summary>
  public GameObject panelPriceAndIcon;

  /// <summary>
  /// The powerUpPriceLabel.
  /// </summary>
  public TextMeshProUGUI powerUpPriceLabel;

  /// <summary>
  /// The price container when there is an offer.
  /// </summary>
  public GameObject offerRibbon;

  /// <summary>
  /// The ribbonDiscountLabel.
  /// </summary>
  public TextMeshProUGUI ribbonDiscountLabel;

  /// <summary>
  /// The oldPriceLabel.
  /// </summary>
  public TextMeshProUGUI oldPriceLabel;

  /// <summary>
  /// The price new label. 
  /// </summary>
  public TextMeshProUGUI newPriceLabel;

  /// <summary>
  /// The adsPowerUp.
  /// </summary>
  public GameObject adsPowerUp;

  /// <summary>
  /// The powerUpAdsPrefab.
  /// </summary>
  public GameObject powerUpAdsPrefab;

  /// <summary>
  /// The powerUpAdsPanel.
  /// </summary>
  private GameObject powerUpAdsPanel;

  /// <summary>
  /// The ui man.
  /// </summary>
  private UIManager uiMan;

  /// <summary>
  /// The board controller puzzle.
  /// </summary>
  private BoardControllerPuzzle boardControllerPuzzle;

  /// <summary>
  /// Private variable of the active state.
  /// </summary>
  private bool active;

  /// <summary>
  /// Private variable of the glow state.
  /// </summary>
  private bool isGlow;

  /// <summary>
  /// Initialize parameters.
  /// </summary>
  void Start()
  {

    // The action is read once, for the type set when Start runs. setUpPowerUpType does not refresh
    // it.
    action = GameManager.instance.settingGetPowerUpAction(powerupUpType);

    active = false;

    isGlow = false;
  }

  /// <summary>
  /// Sets up power up.
  /// </summary>
  public void setUp() {


    string storePowerUp = GameManager.instance.storeGetPowerUpStore();

    buttonGlow.gameObject.SetActive(false);
  
    int realPrice = GameManager.instance.settingGetPowerUpPrice(powerupUpType);

    // "default" means there is no store offer. Otherwise the entry at this type's index is a
    // whole-number percent, and zero or below means no offer. int.Parse throws on a non-numeric
    // entry or a missing index.
    if (storePowerUp == "default" || int.Parse(storePowerUp.Split(';')[(int)powerupUpType]) <= 0)
    {
      panelPriceAndIcon.SetActive(true);

      offerRibbon.SetActive(false);
      
      price = realPrice;

      powerUpPriceLabel.text = price.ToString();
    }
    else
    {

      // With realPrice 100 and a 25% discount, the price is 75. The cast truncates, so 99 at 25%
      // (74.25) gives 74.
      price = (int)(realPrice * 1.0f * (1 - (int.Parse(storePowerUp.Split(';')[(int)powerupUpType]) * 1.0f) / 100));

      offerRibbon.SetActive(true);

      panelPriceAndIcon.SetActive(false);

      ribbonDiscountLabel.text = storePowerUp.Split(';')[(int)powerupUpType] + "%";

      newPriceLabel.text = price.ToString();

      oldPriceLabel.text = realPrice.ToString();

    }

    // Needs a sprite under Resources whose name ends with the enum member's name.
    powerUpIcon.sprite = Resources.Load<Sprite>("Sprites/Icons/img_powerup_50_" + powerupUpType.ToString());

    adsPowerUp.SetActive(false);

  }

  /// <summary>
  /// Sets up power up type.
  /// </summary>
/// <param name="type">Type.</param>
  public void setUpPowerUpType(PowerUpType type) {
    
    powerupUpType = type;

    setUp();
  }

  /// <summary>
  /// Gets the up power up type.
  /// </summary>
  /// <returns>The up power up type.</returns>
  public PowerUpType getUpPowerUpType() { return powerupUpType; }

  /// <summary>
  /// Sets up the board offer.
  /// </summary>
  /// <param name="discount">Discount.</param>
  public void setUpBoardOffer(int discount) {

    // A zero discount leaves the price and labels untouched.
    if (discount == 0)
      return;

    int realPrice = GameManager.instance.settingGetPowerUpPrice(powerupUpType);

    if (offerRibbon.activeSelf)
    {
      // Discounts compound on the already reduced price. With a store 20% and a board 10%, 100
      // becomes 80 and then 72.
      price = (int)(price * 1.0f * (1 - (discount * 1.0f) / 100));

      newPriceLabel.text = price.ToString();

      // Reads the shown percent back from the label, so the label must hold a number followed by
      // "%". With 20% and 10%, the label shows 1 − 0.8 × 0.9, about 28%.
      int discountTotal = (int)((1 - (1 - int.Parse(ribbonDiscountLabel.text.Replace("%", string.Empty)) * 1.0f / 100.0f) * (1 - (discount * 1.0f) / 100)) * 100);

      ribbonDiscountLabel.text = discountTotal.ToString() + "%";
      
      oldPriceLabel.text = realPrice.ToString();
    }
    else
    {

      offerRibbon.SetActive(true);

      panelPriceAndIcon.SetActive(false);
      
      price = (int)(realPrice * 1.0f * (1 - (discount * 1.0f) / 100));

      newPriceLabel.text = price.ToString();

      ribbonDiscountLabel.text = discount.ToString() + "%";

      oldPriceLabel.text = realPrice.ToString();
    }
  }

  /// <summary>
  /// Gets the power up action code.
  /// </summary>
  /// <returns>The action.</returns>
  public int getAction() { return action; }

  /// <summary>
  /// Gets the price.
  /// </summary>
  /// <returns>The price.</returns>
  public int getPrice() { return price; }

  /// <summary>
  /// Activates the power up.
  /// </summary>
  public void activatePowerUp()
  {

    active = true;

    // ColorBlock is a struct, so the edited copy must be assigned back to the Button to take
    // effect. Alpha 1 marks active and 0.5 marks inactive.
    ColorBlock colorBlock = GetComponent<Button>().colors;

    colorBlock.normalColor = new Color(colorBlock.normalColor.r,
                                         colorBlock.normalColor.g,
                                         colorBlock.normalColor.b,1f);
    
    GetComponent<Button>().colors = colorBlock; 

  }

  /// <summary>
  /// Deactivates the power up to be acted.
  /// </summary>
  public void deactivatePowerUp() {

    active = false;

    ColorBlock colorBlock = GetComponent<Button>().colors;

    colorBlock.normalColor = new Color(colorBlock.normalColor.r,
                                        colorBlock.normalColor.g,
                                        colorBlock.normalColor.b, 0.5f);

    GetComponent<Button>().colors = colorBlock;

  }

  /// <summary>
  /// Enable glow.
  /// </summary>
  public void enableGlow() {
    buttonGlow.gameObject.SetActive(true);
    buttonGlow.color = GameManager.COLOR_BLUE;
    isGlow = true;
  }

  /// <summary>
  /// Disable glow.
  /// </summary>
  public void disableGlow() {
    buttonGlow.gameObject.SetActive(false);
    isGlow = false;

    // A free power-up returns to its store price once the glow ends.
    if (price == 0) {
      deactivateFreePowerUp();
    }
  }

  /// <summary>
  /// Activates the free power up.
  /// </summary>
  public void activateFreePowerUp() {

    // A price of 0 marks a free use. disableGlow, clickOnPowerUp and activateAdsPowerUp all check
    // for it.
    price = 0;

    int realPrice = GameManager.instance.settingGetPowerUpPrice(powerupUpType);

    if (offerRibbon.activeSelf)
    {
      newPriceLabel.text = "0";

      ribbonDiscountLabel.text = GameManager.instance.localeGetTextByKey("txt_free_title");

      oldPriceLabel.text = realPrice.ToString();
    }
    else
    {

      offerRibbon.SetActive(true);

      panelPriceAndIcon.SetActive(false);

      newPriceLabel.text = "0";

      ribbonDiscountLabel.text = GameManager.instance.localeGetTextByKey("txt_free_title");

      oldPriceLabel.text = realPrice.ToString();
    }

  }

  public void deactivateFreePowerUp() {
    // Restores store pricing only, so any board offer applied earlier is dropped.
    setUp();
  }

  /// <summary>
  /// Activates the ads power up.
  /// </summary>
  public void activateAdsPowerUp() {

    // No ad option is offered while glowing, while free, or when no video is ready.
    if (!GameManager.instance.adsIsVideoForPowerUpReady() || isGlow || price == 0)
      return;

    adsPowerUp.SetActive(true);

    buttonGlow.gameObject.SetActive(true);

    buttonGlow.color = GameManager.COLOR_ORANGE;
    
    // The ribbon is hidden while the ad button shows. deactivateAdsPowerUp brings it back only
    // when the store string has a positive discount for this type.
    if (offerRibbon.activeSelf)
    {
      offerRibbon.SetActive(false);
    }

  }

  /// <summary>
  /// Deactivates the ads power up.
  /// </summary>
  public void deactivateAdsPowerUp() {

    adsPowerUp.SetActive(false);

    buttonGlow.gameObject.SetActive(false);

    string storePowerUp = GameManager.instance.storeGetPowerUpStore();

    if (storePowerUp == "default" || int.Parse(storePowerUp.Split(';')[(int)powerupUpType]) <= 0)
      return;

    offerRibbon.SetActive(true);
  }

  /// <summary>
  /// Determines whether this instance is ads power up active.
  /// </summary>
  /// <returns><c>true</c> if this instance is ads power up active; otherwise, <c>false</c>.</returns>
  public bool isAdsPowerUpActive() { return adsPowerUp.activeSelf; }

  /// <summary>
  /// Ons the power up with ads open.
  /// </summary>
  public void onPowerUpPanelWithAdsOpen() {

    // Logged before the readiness check, so an open is counted even when no video is available.
    GameManager.instance.submitGoogleAnalytics(false, "PowerUpPanel", "Open", powerupUpType.ToString(), 1);

    if (!GameManager.instance.adsIsVideoForPowerUpReady())
    {
      adsPowerUp.SetActive(false);
      return;
    }

    // Requires an object tagged BoardControllerPuzzle in the scene.
    if (boardControllerPuzzle == null)
    {
      GameObject bcp = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
      boardControllerPuzzle = (BoardControllerPuzzle)bcp.GetComponent(typeof(BoardControllerPuzzle));
    }

    // Pauses the level before the ad panel is created.
    boardControllerPuzzle.onBeforeLevelPaused();

    powerUpAdsPanel = Instantiate(powerUpAdsPrefab);

    // Passing false keeps the prefab's local layout rather than its world position.
    powerUpAdsPanel.transform.SetParent(boardControllerPuzzle.transform.parent.transform, false);

    powerUpAdsPanel.GetComponent<BoardPowerUpAdsPanel>().setUp(price.ToString(), this);
  }

  /// <summary>
  /// Ons the power up with ads closed.
  /// </summary>
  public void onPowerUpPanelWithAdsClosed() {
    Destroy(powerUpAdsPanel);
  }

  /// <summary>
  /// Verifies is the power up can be purchased.
  /// </summary>
  /// <returns><c>true</c>, if be purchased was caned, otherwise, <c>false</c>.</returns>
  public bool canBePurchased()
  {
    // This debits the currency when the balance covers the price, so it is a purchase and not only
    // a check.
    if (price <= GameManager.instance.playerGetHardCurrencyBalance())
    {

      GameManager.instance.transactionPerformPowerUpPurchase(powerupUpType, price);

      return true;
    }
    else
    {
      return false;
    }
    
  }

  /// <summary>
  /// Clicks the on power up.
  /// </summary>
  public void clickOnPowerUp() {

    // Taps are ignored while inactive or glowing.
    if (!active || isGlow)
      return;

    // When the ad button is shown, the tap opens the ad panel instead of buying.
    if (isAdsPowerUpActive())
    {
      onPowerUpPanelWithAdsOpen();
      return;
    }

    if (uiMan == null)
    {
      GameObject uim = GameObject.FindGameObjectWithTag("UIManager");
      uiMan = (UIManager)uim.GetComponent(typeof(UIManager));
    }

    if (boardControllerPuzzle == null)
    {
      GameObject bcp = GameObject.FindGameObjectWithTag("BoardControllerPuzzle");
      boardControllerPuzzle = (BoardControllerPuzzle)bcp.GetComponent(typeof(BoardControllerPuzzle));
    }

    switch (powerupUpType)
    {

      case PowerUpType.letterHint:
        {

          // Letter hint and time are not charged while their effect is already running. The other
          // types charge on every tap.
          if (!boardControllerPuzzle.isLetterHintPowerUpActive())
          {
            if (canBePurchased())
            {
              uiMan.OnTapOnLetterHintPowerUp();
            }
            else
            {

              uiMan.onTapOnLaunchShopPopUp();

            }
          }

          break;
        }
      case PowerUpType.time:
        {

          if (!boardControllerPuzzle.isTimePowerUpActive())
          {
            if (canBePurchased())
            {
              uiMan.OnTapOnTimePowerUp();
            }
            else
            {

              uiMan.onTapOnLaunchShopPopUp();
            }

          }

          break;
        }
      case PowerUpType.shuffle:
        {

          if (canBePurchased())
          {
            uiMan.OnTapOnShufflePowerUp();

            // Shuffle and ghostbuster end a free use after one tap. For the other types the zero
            // price lasts until disableGlow or setUp.
            if (price == 0)
            {
              deactivateFreePowerUp();
            }
            
          }
          else
          {

            uiMan.onTapOnLaunchShopPopUp();
          }

          break;
        }
      case PowerUpType.ghostbuster:
        {
          
          if (canBePurchased())
          {
            uiMan.OnTapOnGhostbusterPowerUp();

            if (price == 0)
            {
              deactivateFreePowerUp();
            }
          }
          else
          {
            
            uiMan.onTapOnLaunchShopPopUp();
          }
          
          break;
        }
      case PowerUpType.freeze:
        {

          if (canBePurchased())
          {
            uiMan.OnTapOnFreezePowerUp();
          }
          else
          {

            uiMan.onTapOnLaunchShopPopUp();
          }

          break;
        }
      case PowerUpType.catchem:
        {

          if (canBePurchased())
          {
            uiMan.OnTapOnCatchemPowerUp();
          }
          else
          {

            uiMan.onTapOnLaunchShopPopUp();
          }

          break;
        }

      case PowerUpType.showup:
        {

          if (canBePurchased())
          {
            uiMan.OnTapOnShowupPowerUp();
          }
          else
          {

            uiMan.onTapOnLaunchShopPopUp();
          }

          break;
        }
      default:

        break;
    }

  }

  /// <summary>
  /// Clicks the on power up with ads.
  /// </summary>
  public void clickOnPowerUpWithAds()
  {

    // Clears the ad state before the active check, so it is cleared even when nothing is applied.
    // This path charges nothing and skips the already-running checks for letter hint and time.
    deactivateAdsPowerUp();

    if (!active)
      return;

    if (uiMan == null)
    {
      GameObject uim = GameObject.FindGameObjectWithTag("UIManager");
      uiMan = (UIManager)uim.GetComponent(typeof(UIManager));
    }

    switch (powerupUpType)
    {

      case PowerUpType.letterHint:
        {

          uiMan.OnTapOnLetterHintPowerUp();

          break;
        }
      case PowerUpType.time:
        {

          uiMan.OnTapOnTimePowerUp();

          break;
        }
      case PowerUpType.shuffle:
        {

       
          uiMan.OnTapOnShufflePowerUp();

          break;

        }
      case PowerUpType.ghostbuster:
        {


            uiMan.OnTapOnGhostbusterPowerUp();

          break;

        }
      case PowerUpType.freeze:
        {

        
            uiMan.OnTapOnFreezePowerUp();

          break;

        }
      case PowerUpType.catchem:
        {

        
            uiMan.OnTapOnCatchemPowerUp();

          break;

        }

      case PowerUpType.showup:
        {

          uiMan.OnTapOnShowupPowerUp();

          break;

        }
      default:

        break;
    }

  }


}
