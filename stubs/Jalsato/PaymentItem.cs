// Stands in for the Jalsato SDK's payment item: the item a payment asks for, held by the Android plug-in's item object.
using UnityEngine;

namespace Jalsato
{
	public class PaymentItem
	{
		public AndroidJavaObject jo;

		public PaymentItem(string itemId, string itemName, int unitPrice, int quantity, string imageUrl, string description)
		{
			jo = new AndroidJavaObject("net.jalsato.asdk.unity.PaymentItem", itemId, itemName, unitPrice, quantity, imageUrl, description);
		}
	}
}
