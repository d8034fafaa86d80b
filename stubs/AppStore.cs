// Plain stand-in of the platform's app store (billing). No purchase is ever paid here: each one is
// answered unpaid, unless a test has called AnswerNextPurchasePaid just before it.
using System;

public static class AppStore
{
	static bool _answerPaid = false;

	public static void Purchase(string productId, Action<bool> onAnswer)
	{
		bool paid = _answerPaid;
		_answerPaid = false;
		onAnswer(paid);
	}

	// For tests only.
	public static void AnswerNextPurchasePaid() { _answerPaid = true; }
}
