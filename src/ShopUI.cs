/*
 * Shows a shop panel for one Shop at a time. Open(Shop) fills the labels and builds one button per
 * purchasable item and per unlocked item, and it blocks player input and interaction until Close.
 * A click marks the item as seen in the save data and shows a warning popup if the static token
 * balance is below the cost. Otherwise it opens a confirm panel and makes all shop buttons ignore
 * raycasts until either answer restores them. Confirming buys the item and deducts its cost, and
 * the token label is refreshed every frame.
 */
using System;
using System.Collections.Generic;
using ralriro.belterio.db;
using ralriro.belterio.main;
using ralriro.belterio.managers;
using ralriro.belterio.player;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopUI : BaseHUDElement {
    
    [SerializeField] private GameObject                 basePanel;
    [SerializeField] private ConfirmPanelUI             confirmPanel;
    [SerializeField] private RectTransform              buttonsParent;
    [SerializeField] private TextMeshProUGUI            label;
    [SerializeField] private Image                      shopImage;
    [SerializeField] private TextMeshProUGUI            playerToken;

    
    [Space]
    [SerializeField] ShopButtonUI buttonPrefab;

    

    public static ShopUI instance { get; private set; }
    public override bool     isOpen => basePanel.activeInHierarchy;

    public Action<string> OnConfirmPurchase;
    public Action         OnClose;

    List<ShopButtonUI> shopButtons = new List<ShopButtonUI>();

    private                  Shop         currentShop;

    /// <summary>
    /// This is a live reference into SaveLoadManager.data, so adding to it changes that list
    /// directly.
    /// </summary>
    private          List<string> seenItemIDs => SaveLoadManager.data.characterData.miscData.seenItemIDs;
    
    void Awake() => instance = this;

    void Update() => UpdatePlayerTokens();

    /// <summary>
    /// The parameterless Open from the base class does nothing; the shop opens only through
    /// Open(Shop).
    /// </summary>
    public override void Open() { }

    public void Open(Shop shop)
    {
        SoundManager.instance.PlaySound(SoundType.Shop);
        GameManager.instance.mainUI.CloseAll();
        currentShop = shop;
        label.text = currentShop.shopName;
        shopImage.sprite = currentShop.shopIcon;
        basePanel.SetActive(true);
        UpdateItemsPanel();
        UpdatePlayerTokens();
        
        PlayerController.instance.disableInput = true;
        InteractionManager.instance.CanInteract = false;
    }

    public override void Close()
    {
        currentShop = null;
        basePanel.SetActive(false);
        confirmPanel.Close();
        // Only the tracking list is cleared; the button objects stay under buttonsParent until the
        // next UpdateItemsPanel destroys them.
        shopButtons.Clear();
        
        OnClose?.Invoke();
        
        PlayerController.instance.disableInput = false;
        InteractionManager.instance.CanInteract = true;
    }

    void UpdateItemsPanel()
    {
        // Destroy existing buttons
        foreach (Transform child in buttonsParent)
            Destroy(child.gameObject);

        // Populate buttons for purchasable items
        foreach (ShopItem item in currentShop.items)
        {
            ShopButtonUI newButton = Instantiate(buttonPrefab, buttonsParent);

            newButton.Initialize(item, false);
            // The lambda captures this iteration's item and button, so each listener acts on its
            // own item.
            newButton.button.onClick.AddListener(() => OnButtonClicked(item, newButton));

            shopButtons.Add(newButton);
        }

        // Populate buttons for unlocked items
        if (currentShop.GetUnlockedItems() == null) return;
        
        // Unlocked items pass true as the second argument while their ID is absent from
        // seenItemIDs, whereas purchasable items always pass false.
        foreach (ShopItem item in currentShop.GetUnlockedItems())
        {
            ShopButtonUI newButton = Instantiate(buttonPrefab, buttonsParent);

            newButton.Initialize(item, !seenItemIDs.Contains(item.ID));
            newButton.button.onClick.AddListener(() => OnButtonClicked(item, newButton));

            shopButtons.Add(newButton);
        }
    }

    void OnButtonClicked(ShopItem item, ShopButtonUI button)
    {
        // Marking happens on any click, even one then rejected for lack of tokens.
        if (!seenItemIDs.Contains(item.ID))
        {
            seenItemIDs.Add(item.ID);
        }
        // The static balance is checked here on click and deducted only in the confirm callback.
        if (ServerSimulator.tokenAmount < item.cost)
        {
            GameManager.instance.mainUI.SpawnNew(
                "", 
                "You do not have enough tokens. \n Play an exercise to win more tokens.", 
                PopupType.Warning
            );
            return;
        }
        
        confirmPanel.Initialize(
            "Are you sure you want to purchase " + button.name + "?", 
            () =>
            {
                confirmPanel.Close();
                currentShop.PurchaseItem(item);
                button.OnPurchaseItem();
                ServerSimulator.tokenAmount -= item.cost;
                UpdatePlayerTokens();

                foreach (var shopButton in shopButtons)
                    shopButton.button.image.raycastTarget = true;
            }, 
            () =>
            {
                foreach (var shopButton in shopButtons)
                    shopButton.button.image.raycastTarget = true;
                
                confirmPanel.Close();
            });

        // This runs after Initialize, so the buttons stay unclickable until one of the two
        // callbacks sets raycastTarget back.
        foreach (var shopButton in shopButtons)
            shopButton.button.image.raycastTarget = false;
    }

    void UpdatePlayerTokens()
    {
        playerToken.text = ServerSimulator.tokenAmount.ToString();

    }
}
