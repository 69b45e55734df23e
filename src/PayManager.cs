/*
 * Tracks which payment products the player has already bought. Server lists of pay ids and
 * purchase counts are mapped through PayTemplate to product ids and stored in mFirstPayed and
 * mPurchasePayed. PaySuccess adds Crystal products to the first-paid set when a payment goes
 * through. CanFirstPayed reports false once any of these paths has recorded the product.
 */
using System.Collections.Generic;
using SprotoType;
using UnityEngine;

public class PayManager
{
	List<IntPair> mPayments;

	/// <summary>
	/// Product ids with a first payment recorded; the Add calls below check Contains first, so each
	/// id appears once.
	/// </summary>
	public List<string> mFirstPayed = new List<string>();
	/// <summary>
	/// Product id mapped to the purchase count the server reported.
	/// </summary>
	public Dictionary<string, int> mPurchasePayed = new Dictionary<string, int> ();

	public void InitFirstPayed(List<short> firstPayed)
	{
		foreach(int pid in firstPayed)
		{
			// Ids with no template are skipped silently.
			PayTemplate template = PayTemplate.GetTemplate (pid);
			if (template != null) 
			{
				if (!mFirstPayed.Contains (template.ProductId)) 
				{
					mFirstPayed.Add (template.ProductId);
					Debug.Log("已经首次充值:"+template.ProductId);
				}
			}
		}
	}

	public void InitPurchasePayed(Dictionary<long, SprotoType.town.Item> purchasePayedStr)
	{
		if (purchasePayedStr == null)
			return;
		foreach (SprotoType.town.Item item in purchasePayedStr.Values) 
		{
			PayTemplate template = PayTemplate.GetTemplate ((int)item.id);
			if (template != null) 
			{
				if (!mPurchasePayed.ContainsKey (template.ProductId)) 
				{
					mPurchasePayed.Add (template.ProductId, 0);
				}
				// The count is overwritten, not added to, so a repeated item keeps the last count
				// seen.
				mPurchasePayed [template.ProductId] = (int)item.count;
				Debug.Log("支付奖励:"+template.ProductId+" 已经支付"+(int)item.count+ "次");
				// Any purchase with a count also counts as the first payment for that product.
				if (!mFirstPayed.Contains (template.ProductId)) {
					mFirstPayed.Add (template.ProductId);
					Debug.Log ("已经首次充值:" + template.ProductId);
				}
			}
		}
	}

	public void InitUnhandlePayment(List<IntPair>payments)
	{
		mPayments = payments;
	}

	public void CheckUnhandlePayment()
	{
		if(mPayments!=null)
		{
			foreach(IntPair payment in mPayments)
			{
			}
		}
	}

	public bool CanFirstPayed(string productId)
	{
		return !mFirstPayed.Contains (productId);
	}

	public bool CanPurchasePayed(string productId)
	{
		PayTemplate template =PayTemplate.ProductIdDic [productId];
		if (template == null)
		{
			return false;
		}	
		return false; 
	}

	public void PaySuccess(string productId)
	{
		PayTemplate template =PayTemplate.ProductIdDic [productId];
		if (template == null)
		{
			return;
		}
		// Only Crystal products mark a first payment here; other types leave both collections
		// unchanged.
		if (template.PayProductType == EPayProductType.Crystal) 
		{
			if (CanFirstPayed (productId)) {
				mFirstPayed.Add (productId);
                // The Build panel's mEvent is raised only on the first payment, so it can react to
                // the change.
                GuiController gui = GameApp.GameGui.GetUI(EUiPanel.Build);
                if (gui != null && gui.mEvent != null) gui.mEvent();
			}
		}
	}
}
