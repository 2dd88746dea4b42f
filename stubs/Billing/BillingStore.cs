// Stand-in for the platform store behind the game's IAP processor: it knows every product it is asked
// about and answers each purchase "not paid"; only a test's own call (AnswerNextPurchase) gives the
// next purchase another answer.
using System.Collections.Generic;
using UnityEngine;

public static class BillingStore
{
	public enum Answer
	{
		NotPaid,
		Paid,
		Canceled,
		Deferred
	}

	private static Answer s_NextAnswer = Answer.NotPaid;

	public static void AnswerNextPurchase(Answer answer)
	{
		s_NextAnswer = answer;
	}

	/// <summary>
	/// The products the store sells, of those asked about.
	/// </summary>
	public static List<string> ValidateProducts(IEnumerable<string> productIds)
	{
		return new List<string>(productIds);
	}

	public static Answer Purchase(string productId)
	{
		Answer answer = s_NextAnswer;
		s_NextAnswer = Answer.NotPaid;
		Debug.Log("Billing: " + productId + " " + answer);
		return answer;
	}
}
