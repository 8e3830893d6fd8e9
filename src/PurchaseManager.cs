/*
 * Sets up Unity IAP with two products and passes the store's answers on through static events. The
 * controller from OnInitialized goes into a static field shared by every instance; until it
 * arrives, BuyProduct only logs, and CheckBuyState needs it to be set. ProcessPurchase chooses the
 * event by product type, so "gold" purchases reach OnPurchaseConsumable and "noads" ones reach
 * OnPurchaseNonConsumable.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Покупки: "gold" - расходуемая, "noads" - нерасходуемая
/// </summary>
public class PurchaseManager : MonoBehaviour, IStoreListener
{
    private static IStoreController storeController;

    public static event Action<PurchaseEventArgs> OnPurchaseConsumable;
    public static event Action<PurchaseEventArgs> OnPurchaseNonConsumable;
    public static event Action<Product, PurchaseFailureReason> PurchaseFailed;

    private void Awake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        builder.AddProduct("gold", ProductType.Consumable);
        builder.AddProduct("noads", ProductType.NonConsumable);
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Кнопка покупки
    /// </summary>
    public void BuyProduct(string id)
    {
        if (storeController == null)
        {
            Debug.Log("Магазин не готов");
            return;
        }
        storeController.InitiatePurchase(id);
    }

    public static bool CheckBuyState(string id)
    {
        // The id must be one of those registered in Awake, because hasReceipt is read straight off
        // what WithID returns.
        return storeController.products.WithID(id).hasReceipt;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Магазин не подключён: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        if (args.purchasedProduct.definition.type == ProductType.Consumable)
            OnPurchaseConsumable?.Invoke(args);
        else
            OnPurchaseNonConsumable?.Invoke(args);
        // Complete ends the purchase at once, so the store does not hand it back again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        PurchaseFailed?.Invoke(product, failureReason);
    }
}
