// Stand-in for the app store's billing service: it answers unpaid; only a test's own call makes it answer paid.
using UnityEngine;

public static class BillingStore
{
    static bool answerPaid;

    /// Asks the store to buy a product; true means paid.
    public static bool Purchase(string productId)
    {
        Player.Out.WriteLine("billing purchase " + productId + ": " + (answerPaid ? "paid" : "unpaid"));
        return answerPaid;
    }

    /// For tests only: makes every later Purchase answer paid (true) or unpaid (false).
    public static void AnswerPaidForTests(bool paid)
    {
        answerPaid = paid;
    }
}
