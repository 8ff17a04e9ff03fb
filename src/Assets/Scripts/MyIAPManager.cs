/*
 * Sells gold and funds through Unity IAP: Start registers each productIDs entry as a consumable
 * and starts initialization, OnInitialized keeps the controller that PurchaseProduct needs, and
 * ProcessPurchase credits the purchase to GameData.gameSave, saves, and informs the menu.
 * productIDs, productKind, productGold and productFunds are read with one shared index, so they
 * must keep the same order and length. The menu is reached through the JSInterface component on
 * this same object.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

// the store of gold and funds through Unity IAP; on the JSInterface object
[Serializable]
public class MyIAPManager : MonoBehaviour, IStoreListener
{
	public IStoreController m_StoreController;
	public string[] productIDs = {"gold_50", "gold_300", "funds_50000", "funds_300000", "pack"};
	public int[] productKind = {1, 1, 2, 2, 3}; // as MenuControl.ProductSuccess: 1 gold, 2 funds, 3 a pack of both
	public long[] productGold = {50, 300, 0, 0, 100};
	public long[] productFunds = {0, 0, 50000, 300000, 100000};
	
	public virtual void Start ()
	{
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (string id in productIDs)
			builder.AddProduct(id, ProductType.Consumable);
		UnityPurchasing.Initialize(this, builder);
	}
	
	public virtual void PurchaseProduct (int i)
	{
		// Until OnInitialized has run, or after a failed initialization, the request is dropped.
		if (m_StoreController != null)
			m_StoreController.InitiatePurchase(m_StoreController.products.WithID(productIDs[i]));
	}
	
	public virtual void OnInitialized (IStoreController controller, IExtensionProvider extensions)
	{
		m_StoreController = controller;
	}
	
	public virtual void OnInitializeFailed (InitializationFailureReason error)
	{
	}
	
	public virtual PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e)
	{
		int i = Array.IndexOf(productIDs, e.purchasedProduct.definition.id);
		// Buying "pack", index 4, adds 100 to diamonds and totalGoldEarned and 100000 to funds.
		GameData.gameSave.diamonds += productGold[i];
		GameData.gameSave.funds += productFunds[i];
		GameData.gameSave.totalGoldEarned += productGold[i];
		GameData.SaveGame();
		MenuControl menuControl = GetComponent<JSInterface>().menuControl;
		if (menuControl)
			menuControl.ProductSuccess(productKind[i], productGold[i], productFunds[i]);
		return PurchaseProcessingResult.Complete;
	}
	
	public virtual void OnPurchaseFailed (Product product, PurchaseFailureReason reason)
	{
		MenuControl menuControl = GetComponent<JSInterface>().menuControl;
		if (!menuControl)
			return;
		menuControl.dialogTitle.text = menuControl.menuText.tarrDynamic[42];
		menuControl.dialogDesc.text = string.Empty;
		menuControl.dialog.gameObject.SetActive(true);
		menuControl.DialogButton(6);
	}
}
