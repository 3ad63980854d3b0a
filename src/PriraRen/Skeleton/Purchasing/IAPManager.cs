using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace PriraRen.Skeleton.Purchasing
{
	/// <summary>
	/// Talks to the platform store: lists the products, reports when their prices arrive, and
	/// runs one purchase at a time, handing back the receipt of a paid one.
	/// </summary>
	public class IAPManager : IStoreListener
	{
		private IStoreController m_storeController;
		private Action m_onProductDataReceived;
		private string m_pendingProductID;
		private Action<string> m_onPurchaseSucceeded;
		private Action m_onPurchaseFailed;

		/// <summary>
		/// a_onProductDataReceived must be non-null; it runs unchecked once the store initialises.
		/// </summary>
		public void Initialise(Dictionary<string, ProductType> a_products, Action a_onProductDataReceived)
		{
			m_onProductDataReceived = a_onProductDataReceived;
			ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			foreach (KeyValuePair<string, ProductType> product in a_products)
			{
				builder.AddProduct(product.Key, product.Value);
			}
			UnityPurchasing.Initialize(this, builder);
		}

		public string GetPriceString(string a_productID)
		{
			Product product = GetProduct(a_productID);
			return product != null ? product.metadata.localizedPriceString : string.Empty;
		}

		public void Purchase(string a_productID, Action<string> a_onSuccess, Action a_onFailure)
		{
			// One purchase at a time: an unknown product, a store not yet initialised or a
			// purchase still pending fails at once, synchronously.
			if (GetProduct(a_productID) == null || m_pendingProductID != null)
			{
				Debug.LogWarning("Purchase() : '" + a_productID + "' can't be bought now");
				a_onFailure();
				return;
			}
			m_pendingProductID = a_productID;
			m_onPurchaseSucceeded = a_onSuccess;
			m_onPurchaseFailed = a_onFailure;
			m_storeController.InitiatePurchase(a_productID);
		}

		private Product GetProduct(string a_productID)
		{
			if (m_storeController == null || a_productID == null)
			{
				return null;
			}
			return m_storeController.products.WithID(a_productID);
		}

		public void OnInitialized(IStoreController a_controller, IExtensionProvider a_extensions)
		{
			Debug.Log("IAPManager : store initialised");
			m_storeController = a_controller;
			// The controller is stored first so the callback can already read prices.
			m_onProductDataReceived();
		}

		/// <summary>
		/// The controller stays null: prices read as empty, purchases fail at once and the
		/// product-data callback never runs.
		/// </summary>
		public void OnInitializeFailed(InitializationFailureReason a_error)
		{
			Debug.LogWarning("IAPManager : store initialisation failed: " + a_error);
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs a_args)
		{
			Debug.Log("IAPManager : purchased '" + a_args.purchasedProduct.definition.id + "'");
			// Callbacks are taken and cleared before invoking, so a callback may start the next
			// purchase. Purchases with nothing pending still complete, silently.
			Action<string> onSuccess = m_onPurchaseSucceeded;
			ClearPendingPurchase();
			if (onSuccess != null)
			{
				onSuccess(a_args.purchasedProduct.receipt);
			}
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed(Product a_product, PurchaseFailureReason a_reason)
		{
			Debug.LogWarning("IAPManager : purchase of '" + a_product.definition.id + "' failed: " + a_reason);
			Action onFailure = m_onPurchaseFailed;
			ClearPendingPurchase();
			if (onFailure != null)
			{
				onFailure();
			}
		}

		private void ClearPendingPurchase()
		{
			m_pendingProductID = null;
			m_onPurchaseSucceeded = null;
			m_onPurchaseFailed = null;
		}
	}
}
